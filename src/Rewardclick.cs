/*
 * Gates a rewarded-video button on a cooldown whose end time is stored as an invariant-culture
 * string in PlayerPrefs under playerPrefs_name. With EnableTimeLeft the button is dimmed and made
 * non-interactive while an mm:ss countdown runs; with Enable_dis it is hidden until the stored
 * time passes. Both modes re-read the stored time on enable and whenever the app resumes from
 * pause. ShowRewardedAd moves the end time time_reset minutes ahead when an ad is ready, then asks
 * CC_Interface to show it.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;

public class Rewardclick : MonoBehaviour
{
    public bool EnableTimeLeft;
    public bool Enable_dis;

    public GameObject btn_video;
    public GameObject time_text;
    public string playerPrefs_name;
    public int time_reset;

    private int hour = 0, minutes = 0, seconds = 0;
    private TimeSpan steptime;
    private double CountdowTime;
    /// <summary>
    /// Keeps Update from re-enabling the button every frame after the countdown ends; Init clears
    /// it.
    /// </summary>
    bool flag_On;
    private void OnEnable()
    {
        if (EnableTimeLeft)
        {
            Init();
        }
        if (Enable_dis)
        {
            Initdisable();
        }
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (EnableTimeLeft)
            {
                Init();
            }
            if (Enable_dis)
            {
                Initdisable();
            }
        }
    }
    void Init()
    {
        flag_On = false;
        string savedTime = PlayerPrefs.GetString(playerPrefs_name);

        // A missing key is seeded two days in the past, so the first check finds the cooldown over
        // and the button usable.
        if (savedTime == string.Empty)
        {
            //store the first launch timestamp
            PlayerPrefs.SetString(playerPrefs_name, UnbiasedTime.Instance.Now().AddDays(-2).ToString(CultureInfo.InvariantCulture));
        }
        //get the normal time span right now!
        steptime = DateTime.Parse(PlayerPrefs.GetString(playerPrefs_name), CultureInfo.InvariantCulture) - UnbiasedTime.Instance.Now();

        // steptime is the stored end time minus now: positive while the cooldown runs, negative
        // once it is over.
        CountdowTime = steptime.TotalSeconds;
        if (CountdowTime < 0)
        {
            btn_video.GetComponent<CanvasGroup>().alpha = 1;
            btn_video.GetComponent<CanvasGroup>().interactable = true;
            time_text.SetActive(false);

        }
        else
        {

            time_text.SetActive(true);

            btn_video.GetComponent<CanvasGroup>().alpha = 0.5f;
            btn_video.GetComponent<CanvasGroup>().interactable = false;
        }

    }
    void Initdisable()
    {
        string savedTime = PlayerPrefs.GetString(playerPrefs_name);

        // Same seeding as Init, but this mode only shows or hides btn_video and has no countdown
        // in Update, so a hidden button reappears only on the next enable or resume.
        if (savedTime == "")
        {
            //store the first launch timestamp
            PlayerPrefs.SetString(playerPrefs_name, UnbiasedTime.Instance.Now().AddDays(-2).ToString(CultureInfo.InvariantCulture));
        }
        //get the normal time span right now!
        steptime = DateTime.Parse(PlayerPrefs.GetString(playerPrefs_name), CultureInfo.InvariantCulture) - UnbiasedTime.Instance.Now();

        CountdowTime = steptime.TotalSeconds;
        if (CountdowTime < 0)
        {
            btn_video.SetActive(true);

        }
        else
        {
            btn_video.SetActive(false);
        }

    }
    void Update()
    {
        if (EnableTimeLeft)
        {
            // Counts down in scaled time while the component runs; Init re-syncs from the stored
            // end time on enable and on resume.
            if (CountdowTime > 0)
            {

                CountdowTime -= Time.deltaTime;
                // Example: 125.4 s left gives minutes 2 and seconds 5, shown as 02:05.
                minutes = (int)(CountdowTime / 60) % 60;
                seconds = (int)CountdowTime % 60;
                time_text.GetComponentInChildren<TextMeshProUGUI>().text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
            }
            else
            {
                if (!flag_On)
                {
                    time_text.SetActive(false);
                    btn_video.GetComponent<CanvasGroup>().alpha = 1;
                    btn_video.GetComponent<CanvasGroup>().interactable = true;

                    flag_On = true;
                }

            }
        }
    }
    public void ShowRewardedAd(int idReward)
    {
        // The cooldown restarts only when a rewarded video is ready; the ad request at the end is
        // made either way.
        if (EnableTimeLeft&& GoogleMobileAd.IsRewardedVideoReady)
        {
            // The new end time is time_reset minutes from now; Init then dims the button and
            // starts the countdown.
            PlayerPrefs.SetString(playerPrefs_name, UnbiasedTime.Instance.Now().AddMinutes(time_reset).ToString(CultureInfo.InvariantCulture));
            Init();
        }

        if (Enable_dis && GoogleMobileAd.IsRewardedVideoReady)
        {
            PlayerPrefs.SetString(playerPrefs_name, UnbiasedTime.Instance.Now().AddMinutes(time_reset).ToString(CultureInfo.InvariantCulture));
            Initdisable();
        }
        CC_Interface.Current.ShowVideoAd(idReward);
    }

}
