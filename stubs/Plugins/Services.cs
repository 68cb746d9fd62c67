// Stand-ins for the device plug-ins: GoogleMobileAd (the ad service: prints what it shows, and reports a
// rewarded video as watched), GoogleCloudMessageService and UM_NotificationController (local push:
// keeps and prints the scheduled notifications) and UnbiasedTime (the device clock).
using System;
using System.Collections.Generic;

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
	internal readonly List<string> scheduled = new List<string>();

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("Push: " + scheduled.Count + " notification(s) cancelled");
		scheduled.Clear();
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		scheduled.Add(title + ": " + message + " in " + seconds + " s");
		Console.WriteLine("Push: scheduled " + scheduled[scheduled.Count - 1]);
		return scheduled.Count;
	}
}

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();
	public DateTime Now() { return DateTime.Now; }
}
