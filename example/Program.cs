// The stand-in device: one event a line on standard input, carried out on the app's own classes.
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;
using Firebase.Iid;
using Torlefen.Mobile.Container.Android;

var launcher = typeof(MainActivity).Assembly.GetTypes().First(t =>
    t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var arg = words.ElementAtOrDefault(1);
    switch (words[0])
    {
        case "sdk":
            Build.VERSION.SdkInt = (BuildVersionCodes)int.Parse(arg);
            break;
        case "launch":
            var intent = new Intent(Application.Context, launcher);
            if (arg != null) intent.PutExtra("url", arg);
            Application.Context.StartActivity(intent);
            break;
        case "tap":
            var web = MainActivity.web_view;
            if (!web.WebViewClient.ShouldOverrideUrlLoading(web, arg)) web.LoadUrl(arg);
            break;
        case "back":
            if (!Activity.Current.OnKeyDown(Keycode.Back, new KeyEvent())) Console.WriteLine("closed");
            break;
        case "token":
            FirebaseInstanceId.Instance.Token = arg;
            new MyFirebaseIIDService().OnTokenRefresh();
            break;
        case "push":
            var message = new Intent("com.google.firebase.MESSAGING_EVENT");
            foreach (var pair in words.Skip(1).Select(w => w.Split('=', 2)))
                message.PutExtra(pair[0], pair[1]);
            new MyFirebaseMessagingService().HandleIntent(message);
            break;
        case "open":
            NotificationManagerCompat.Posted.Last().Notification.ContentIntent.Send();
            break;
        default:
            Console.WriteLine($"unknown event: {words[0]}");
            continue;
    }
    Console.WriteLine($"page: {MainActivity.web_view?.Url}");
}
