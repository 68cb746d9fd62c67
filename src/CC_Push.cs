/*
 * At start it initialises cloud messaging, clears local notifications and schedules one using
 * Inspector-set name, message and delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CC_Push : MonoBehaviour {
	public string GameName;
	public string Messenger;
	public int Timedelay;
	void Start () {
		GoogleCloudMessageService.Instance.Init();
		UM_NotificationController.Instance.CancelAllLocalNotifications();
		UM_NotificationController.Instance.ScheduleLocalNotification(GameName, Messenger 	, Timedelay);
	}
	void Update () {}
}
