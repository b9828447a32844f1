using System;
using Android.Webkit;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Iid;
using Android.Media;
using Android.Util;
using Java.Lang;
using Xamarin.Essentials;

namespace Torlefen.Mobile.Container.Android
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]


    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {

        const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;

            Log.Debug(TAG, "Refreshed token received");

            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
            string getCookieFirebase = "javascript:window.fToken='" + token + "' ";
            string mesgFirebase = "javascript:setFirebaseToken('" + token + "' );";
            string mesgFirebase2 = "javascript:window.fToken=undefined ";

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                string setTokenResponse = string.Empty;
                MainThread.BeginInvokeOnMainThread(async () =>
                {

                    if (MainActivity.web_view != null)
                    {
                        string getCookie = "javascript:localStorage.setItem('mobileFirebase', '" + FirebaseInstanceId.Instance.Token + "'); ";


                        MainActivity.web_view.EvaluateJavascript(getCookie, new JavascriptResult(r =>
                        {

                            if (FirebaseInstanceId.Instance.Token == null)
                            {
                                global::Android.Widget.Toast.MakeText(global::Android.App.Application.Context, "Hello toast!", global::Android.Widget.ToastLength.Long).Show();
                            }
                            setTokenResponse = r;
                        }

                        ));
                    }

                    MainActivity.web_view?.EvaluateJavascript("javascript:localStorage.getItem('mobileFirebase');", new JavascriptResult(r =>
                    {

                    }));

                });
              
                
            }
            else
            {
                MainActivity.web_view.LoadUrl(getCookieFirebase);
                MainActivity.web_view.LoadUrl(mesgFirebase);
                MainActivity.web_view.LoadUrl(mesgFirebase2);
            }


        }


        public class JavascriptResult : Java.Lang.Object, IValueCallback
        {
            public string Result;
            private readonly System.Action<string> _callback;

            public JavascriptResult(System.Action<string> callback)
            {
                _callback = callback;
            }

            public void OnReceiveValue(Java.Lang.Object result)
            {
                _callback?.Invoke(System.Convert.ToString(result));
            }
        }
    }
}
