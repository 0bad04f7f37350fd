// Stand-in for Plugin.FirebasePushNotification, for running on the stand-in phone:
// the phone hands a push message in through RaiseNotificationReceived.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) => Data = data;
        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; }
    }

    public class CrossFirebasePushNotification
    {
        public static CrossFirebasePushNotification Current { get; } = new CrossFirebasePushNotification();

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        /// <summary>The phone hands in a push message that arrived while the app runs.</summary>
        public void RaiseNotificationReceived(IDictionary<string, object> data) =>
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
    }
}
