using System;
using AndroidX.AppCompat.App;
using Android.Webkit;
using Android.Content;
using Android.Views;
using Android.OS;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Content.PM;
using Android.App;
using Android.Widget;
using Firebase.Messaging;

namespace Torlefen.Mobile.Container.Android
{
    [Activity(Icon = "@drawable/ic_launcher", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection, Theme = "@android:style/Theme.NoTitleBar")]
    public class MainActivity : Activity
    {
        internal static readonly String CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;

        const string TAG = "MainActivity";

        public static WebView web_view;
        public static TextView txtViw;
        public static TextView txtViw2;
        public static TextView txtViw3;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            CreateNotificationChannel();

            var webAppUrl = GetWebAppUrl();
            if (Intent.Extras != null)
            {
                foreach (var key in Intent.Extras.KeySet())
                {
                    if (key == "url")
                    {
                        var val = Intent.Extras.GetString(key);
                        if (IsSameOrigin(val, webAppUrl))
                        {
                            webAppUrl = val;
                        }
                    }
                }
            }

            if (GetHasFirebase())
            {
                FirebaseMessaging.Instance.SubscribeToTopic("news");
                
            }

            SetContentView(Resource.Layout.activity_main);
            web_view = FindViewById<WebView>(Resource.Id.webView1);
            web_view.Settings.JavaScriptEnabled = true;
            web_view.Settings.DomStorageEnabled = true;
            web_view.Settings.LightTouchEnabled = true;
            web_view.Settings.PluginsEnabled = true;
            web_view.Settings.DatabaseEnabled = true;

            web_view.SetWebViewClient(new HelloWebViewClient());
            web_view.LoadUrl(webAppUrl);
            
        }
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                if (web_view.CanGoBack())
                {
                    web_view.GoBack();
                    return true;
                }
            }
           
            return base.OnKeyDown(keyCode, e);
        }
        private static bool IsSameOrigin(string url, string baseUrl)
        {
            if (!System.Uri.TryCreate(baseUrl, UriKind.Absolute, out var baseUri) ||
                !System.Uri.TryCreate(url, UriKind.Absolute, out var target))
            {
                return false;
            }
            return string.Equals(baseUri.Scheme, target.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(baseUri.Authority, target.Authority, StringComparison.OrdinalIgnoreCase);
        }
        public string GetWebAppUrl()
        {
            using (var sr = new StreamReader(Assets.Open("Configuration.json")))
            using (var reader = new JsonTextReader(sr))
            {
                var json = JToken.Load(reader);
                var webAppUrl = json.Value<string>("WebAppUrl");
                return webAppUrl;
            }
        }
        public bool GetHasFirebase()
        {
            using (var sr = new StreamReader(Assets.Open("Configuration.json")))
            using (var reader = new JsonTextReader(sr))
            {
                var json = JToken.Load(reader);
                var hasFirebase = json.Value<bool>("HasFirebase");
                return hasFirebase;
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            web_view.SaveState(outState);
            base.OnSaveInstanceState(outState);
        }
        void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }

            var channel = new NotificationChannel(CHANNEL_ID,
                                  "FCM Notifications",
                                  NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };

            var notificationManager = (NotificationManager)GetSystemService(global::Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }


    }

}
