using Firebase.Messaging;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Util;
using Java.Lang;
using System;
using AndroidX.Core.App;
using Android.Webkit;
using Xamarin.Essentials;


namespace Torlefen.Mobile.Container.Android
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]

    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";
        public const string PRIMARY_CHANNEL = "default";
        public override void OnMessageReceived(RemoteMessage message)
        {
            var messageBody = "";
            var messageTitle = "";

            if (message.GetNotification()?.Body != null)
            {
                messageBody = message.GetNotification()?.Body;
            }
            else if (message.Data?.ContainsKey("text") ?? false)
            {
                message.Data.TryGetValue("text", out messageBody);
            }
            if (message.GetNotification()?.Title != null)
            {
                messageTitle = message.GetNotification()?.Title;
            }
            else if (message.Data?.ContainsKey("title") ?? false)
            {
                message.Data.TryGetValue("title", out messageTitle);
            }

            SendNotification(messageBody, messageTitle, message.Data);


            Log.Debug(TAG, "From: " + message.From);
        }

        public override void HandleIntent(Intent intent)
        {
            try
            {
                if (intent.Extras != null)
                {
                    var builder = new RemoteMessage.Builder("MyFirebaseMessagingService");
                    foreach (var key in intent.Extras.KeySet())
                    {
                        builder.AddData(key, intent.Extras.Get(key).ToString());
                    }
                    this.OnMessageReceived(builder.Build());
                }
                else
                {
                    base.HandleIntent(intent);
                }
            }
            catch (System.Exception)
            {
                base.HandleIntent(intent);
            }
        }

        void SendNotification(string messageBody, string messageTitle, System.Collections.Generic.IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);

            foreach (var key in data.Keys)
                {
                intent.PutExtra(key, data[key]);
            }
            PendingIntent pendingIntent = PendingIntent.GetActivity(this,
                    MainActivity.NOTIFICATION_ID /* Request code */, intent,
                   PendingIntentFlags.OneShot);
            

            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            var notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.ic_launcher)
                .SetContentTitle(messageTitle)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetVibrate(new long[] { 1000, 1000 })
                .SetSound(defaultSoundUri)
                .SetContentIntent(pendingIntent);

            var notificationManager = NotificationManagerCompat.From(this);

           
            notificationManager.Notify(MainActivity.NOTIFICATION_ID, notificationBuilder.Build());

        }
    }
}
