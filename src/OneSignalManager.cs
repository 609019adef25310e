/*
 * Starts OneSignal push with the Inspector's app ID, registering a handler for opened
 * notifications, and makes notifications that arrive while the app is in focus show as
 * notifications.
 */
using OneSignalPush.MiniJSON;
using UnityEngine;

public class OneSignalManager : MonoBehaviour {
    public string appID;

    void Start()
    {
        OneSignal.StartInit(appID)
          .HandleNotificationOpened(HandleNotificationOpened)
          .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    // Gets called when the player opens the notification.
    private static OneSignal.NotificationOpened dg;
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
