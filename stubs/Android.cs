// Stand-in for the Android host with AndroidX and Java.Lang: only what the app calls, plus the
// entry points the host (example/, tests/) uses to deliver events. No device, no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Java.Lang
{
    public class Object { }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Debug(string tag, string msg) => Console.WriteLine($"D/{tag}: {msg}");
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public static class RingtoneManager
    {
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/notification_sound");
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Kitkat = 19, O = 26 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.O;
        }
    }

    public class Bundle
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public ICollection<string> KeySet() => values.Keys;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v : null;
        public object Get(string key) => GetString(key);
        public void PutString(string key, string value) => values[key] = value;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400, LayoutDirection = 0x2000 }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionCall = "android.intent.action.CALL";
        public string Action { get; }
        public Net.Uri Data { get; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action, Net.Uri uri = null) { Action = action; Data = uri; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { (Extras ??= new Bundle()).PutString(name, value); return this; }
    }

    public class Context
    {
        public const string NotificationService = "notification";
        static readonly App.NotificationManager notificationManager = new App.NotificationManager();
        // The implicit intents that other apps on the device took.
        public static readonly List<Intent> Started = new List<Intent>();

        public void StartActivity(Intent intent)
        {
            if (intent.Component == null)
            {
                Console.WriteLine($"StartActivity {intent.Action} {intent.Data}");
                Started.Add(intent);
                return;
            }
            var activity = (App.Activity)Activator.CreateInstance(intent.Component);
            activity.Create(intent);
        }

        public object GetSystemService(string name) => name == NotificationService ? notificationManager : null;
    }
}

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public string Theme { get; set; }
    }

    public class ServiceAttribute : Attribute { }

    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Service : Context { }

    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }

    public class Activity : Context
    {
        readonly Dictionary<int, View> views = new Dictionary<int, View>();
        // The activity on the screen, for the host's keys.
        public static Activity Current { get; private set; }
        public Intent Intent { get; private set; }
        public AssetManager Assets { get; } = new AssetManager();

        internal void Create(Intent intent)
        {
            Intent = intent;
            Current = this;
            OnCreate(null);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;

        // Inflates Resources/layout/<name>.xml, name and ids taken from the app's Resource class.
        public void SetContentView(int layoutResID)
        {
            var ids = GetType().Assembly.GetTypes().Where(t => t.DeclaringType?.Name == "Resource")
                .ToDictionary(t => t.Name, t => t.GetFields());
            var name = ids["Layout"].First(f => (int)f.GetValue(null) == layoutResID).Name;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var element in XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml")).Descendants())
            {
                var id = (string)element.Attribute(android + "id");
                if (id == null) continue;
                var type = typeof(View).Assembly.GetTypes().First(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t));
                var field = ids["Id"].First(f => f.Name == id.Substring(id.IndexOf('/') + 1));
                views[(int)field.GetValue(null)] = (View)Activator.CreateInstance(type);
            }
        }

        public T FindViewById<T>(int id) where T : View => views.TryGetValue(id, out var view) ? (T)view : null;
    }

    public enum NotificationImportance { Default = 3 }

    public class NotificationChannel
    {
        public string Id { get; }
        public string Description { get; set; }
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }
    }

    public class NotificationManager
    {
        public List<NotificationChannel> NotificationChannels { get; } = new List<NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            Console.WriteLine($"CreateNotificationChannel {channel.Id}");
            NotificationChannels.Add(channel);
        }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000 }

    public class PendingIntent
    {
        readonly Context context;
        readonly Intent intent;
        PendingIntent(Context context, Intent intent) { this.context = context; this.intent = intent; }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);
        // A tap on the notification.
        public void Send() => context.StartActivity(intent);
    }

    public class Notification
    {
        public string ChannelId { get; set; }
        public int SmallIcon { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }
}

namespace Android.Views
{
    public enum Keycode { Back = 4 }
    public class KeyEvent { }
    public class View { }
}

namespace Android.Widget
{
    public class TextView : View { }

    public enum ToastLength { Long = 1 }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Console.WriteLine($"Toast {text}");
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LightTouchEnabled { get; set; }
        public bool PluginsEnabled { get; set; }
        public bool DatabaseEnabled { get; set; }
    }

    public class WebView : View
    {
        readonly List<string> history = new List<string>();
        // The scripts run in the page: javascript: URLs and EvaluateJavascript.
        public List<string> Scripts { get; } = new List<string>();
        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public string Url => history.LastOrDefault();

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public void LoadUrl(string url)
        {
            if (!url.StartsWith("javascript:")) { history.Add(url); return; }
            Console.WriteLine($"LoadUrl {url}");
            Scripts.Add(url);
        }

        public bool CanGoBack() => history.Count > 1;
        public void GoBack() => history.RemoveAt(history.Count - 1);
        // Loads finish at once here: there is nothing in progress to stop.
        public void StopLoading() { }
        public void SaveState(Bundle outState) => outState.PutString("url", Url);

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Console.WriteLine($"EvaluateJavascript {script}");
            Scripts.Add(script);
            resultCallback?.OnReceiveValue(null);
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Android.App.Notification notification = new Android.App.Notification();
            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetContentIntent(Android.App.PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Android.App.Notification Build() => notification;
        }
    }

    public class NotificationManagerCompat
    {
        // The notifications posted, in order.
        public static readonly List<(int Id, Android.App.Notification Notification)> Posted = new List<(int, Android.App.Notification)>();
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public void Notify(int id, Android.App.Notification notification)
        {
            Console.WriteLine($"Notify {id} {notification.Title}: {notification.Text}");
            Posted.Add((id, notification));
        }
    }
}
