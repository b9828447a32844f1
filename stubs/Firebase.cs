// Stand-in for Firebase Cloud Messaging and Instance ID. There is no Firebase server: the host
// hands out the token and delivers the message intents.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();
        public List<string> Topics { get; } = new List<string>();

        public void SubscribeToTopic(string topic)
        {
            Console.WriteLine($"SubscribeToTopic {topic}");
            Topics.Add(topic);
        }
    }

    public class RemoteMessage
    {
        public class Notification
        {
            public string Title { get; set; }
            public string Body { get; set; }
        }

        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
        public string From { get; }
        // Only data messages reach the app here.
        public Notification GetNotification() => null;

        public class Builder
        {
            readonly RemoteMessage message = new RemoteMessage();
            public Builder(string to) { }
            public Builder AddData(string key, string value) { message.Data[key] = value; return this; }
            public RemoteMessage Build() => message;
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        public virtual void HandleIntent(Intent intent)
        {
            var builder = new RemoteMessage.Builder(intent.Action);
            if (intent.Extras != null)
                foreach (var key in intent.Extras.KeySet())
                    builder.AddData(key, intent.Extras.GetString(key));
            OnMessageReceived(builder.Build());
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        // Handed out by the host.
        public string Token { get; set; }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}
