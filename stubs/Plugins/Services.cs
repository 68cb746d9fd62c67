// Stand-ins for the device plug-ins: GoogleMobileAd (the ad service: prints what it shows, and reports a
// rewarded video as watched), GoogleCloudMessageService and UM_NotificationController (local push:
// keeps the scheduled notifications in a file beside the PlayerPrefs file, as the device keeps them
// between starts, and prints them) and UnbiasedTime (the device clock).
using System;

public static class GoogleMobileAd
{
	public static bool IsRewardedVideoReady { get { return true; } }

	public static void ShowInterstitialAd() { Console.WriteLine("Ad: interstitial shown"); }

	public static void ShowRewardedVideo(Action onWatched)
	{
		Console.WriteLine("Ad: rewarded video shown");
		onWatched();
	}
}

public class GoogleCloudMessageService
{
	public static readonly GoogleCloudMessageService Instance = new GoogleCloudMessageService();
	public void Init() { }
}

public class UM_NotificationController
{
	public static readonly UM_NotificationController Instance = new UM_NotificationController();
	internal static string File { get { return UnityEngine.PlayerPrefs.File + ".push"; } }
	internal string[] scheduled { get { return System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File) : new string[0]; } }

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("Push: " + scheduled.Length + " notification(s) cancelled");
		System.IO.File.Delete(File);
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		string notification = title + ": " + message + " in " + seconds + " s";
		System.IO.File.AppendAllLines(File, new[] { notification });
		Console.WriteLine("Push: scheduled " + notification);
		return scheduled.Length;
	}
}

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();
	public DateTime Now() { return DateTime.Now; }
}
