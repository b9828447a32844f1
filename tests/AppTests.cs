using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Core.App;
using Firebase.Iid;
using Firebase.Messaging;
using Torlefen.Mobile.Container.Android;
using Xunit;

// The app keeps static state: one class, its tests one after another.
public class AppTests
{
    const string WebAppUrl = "http://localhost:8080/";
    static readonly NotificationManager Manager =
        (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

    public AppTests()
    {
        Build.VERSION.SdkInt = BuildVersionCodes.O;
        Manager.NotificationChannels.Clear();
        FirebaseMessaging.Instance.Topics.Clear();
        Context.Started.Clear();
        NotificationManagerCompat.Posted.Clear();
    }

    // As the host starts the app: the launcher's intent through Application.Context.
    static void Launch(string url = null)
    {
        var launcher = typeof(MainActivity).Assembly.GetTypes().Single(t =>
            t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
        var intent = new Intent(Application.Context, launcher);
        if (url != null) intent.PutExtra("url", url);
        Application.Context.StartActivity(intent);
    }

    static void Tap(string url)
    {
        var web = MainActivity.web_view;
        if (!web.WebViewClient.ShouldOverrideUrlLoading(web, url)) web.LoadUrl(url);
    }

    static string Output(Action action)
    {
        var writer = new StringWriter();
        var console = Console.Out;
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(console); }
        return writer.ToString();
    }

    [Fact]
    public void LaunchOpensWebAppUrlMakesChannelAndSubscribes()
    {
        Launch();
        Assert.Equal(WebAppUrl, MainActivity.web_view.Url);
        Assert.True(MainActivity.web_view.Settings.JavaScriptEnabled && MainActivity.web_view.Settings.DomStorageEnabled);
        Assert.Equal("my_notification_channel", Manager.NotificationChannels.Single().Id);
        Assert.Equal(new[] { "news" }, FirebaseMessaging.Instance.Topics);
    }

    [Fact]
    public void NoChannelBelowApi26()
    {
        Build.VERSION.SdkInt = (BuildVersionCodes)25;
        Launch();
        Assert.Empty(Manager.NotificationChannels);
    }

    [Fact]
    public void DeepLinkOfTheSameOriginOpens()
    {
        Launch("http://localhost:8080/news/7");
        Assert.Equal("http://localhost:8080/news/7", MainActivity.web_view.Url);
    }

    [Fact]
    public void DeepLinkOfAnotherHostOrNotAbsoluteIsIgnored()
    {
        Launch("http://other.example/news/7");
        Assert.Equal(WebAppUrl, MainActivity.web_view.Url);
        Launch("/news/7");
        Assert.Equal(WebAppUrl, MainActivity.web_view.Url);
    }

    [Fact]
    public void BackGoesBackInHistoryThenIsNotTaken()
    {
        Launch();
        Tap("http://localhost:8080/page2");
        Assert.True(Activity.Current.OnKeyDown(Keycode.Back, new KeyEvent()));
        Assert.Equal(WebAppUrl, MainActivity.web_view.Url);
        Assert.False(Activity.Current.OnKeyDown(Keycode.Back, new KeyEvent()));
    }

    [Fact]
    public void TelLinkStartsACall()
    {
        Launch();
        Tap("tel:+15551234");
        var call = Context.Started.Single();
        Assert.Equal(Intent.ActionCall, call.Action);
        Assert.Equal("tel:+15551234", call.Data.ToString());
        Assert.Equal(ActivityFlags.NewTask, call.Flags);
    }

    [Fact]
    public void LinksForOtherAppsOpenThereAndOthersStay()
    {
        Launch();
        foreach (var url in new[] { "https://t.me/somechannel", "https://example.com/mybot", "http://localhost:8080/rd/adver/5", "http://localhost:8080/dl/report.pdf" })
        {
            Context.Started.Clear();
            Tap(url);
            Assert.Equal(Intent.ActionView, Context.Started.Single().Action);
            Assert.Equal(url, Context.Started.Single().Data.ToString());
        }
        Context.Started.Clear();
        Tap("https://nasim.bot/x");
        Tap("http://localhost:8080/page2");
        Assert.Empty(Context.Started);
        Assert.Equal("http://localhost:8080/page2", MainActivity.web_view.Url);
    }

    [Fact]
    public void TokenRefreshPutsTokenInLocalStorage()
    {
        Launch();
        FirebaseInstanceId.Instance.Token = "T";
        new MyFirebaseIIDService().OnTokenRefresh();
        Assert.Contains("javascript:localStorage.setItem('mobileFirebase', 'T'); ", MainActivity.web_view.Scripts);
    }

    [Fact]
    public void TokenBelowApi19LoadsScriptsAndNoTokenShowsToast()
    {
        Launch();
        Build.VERSION.SdkInt = (BuildVersionCodes)18;
        FirebaseInstanceId.Instance.Token = "T";
        new MyFirebaseIIDService().OnTokenRefresh();
        Assert.Equal(new[] { "javascript:window.fToken='T' ", "javascript:setFirebaseToken('T' );", "javascript:window.fToken=undefined " },
            MainActivity.web_view.Scripts);
        Build.VERSION.SdkInt = BuildVersionCodes.O;
        FirebaseInstanceId.Instance.Token = null;
        Assert.Contains("Toast Hello toast!", Output(() => new MyFirebaseIIDService().OnTokenRefresh()));
    }

    [Fact]
    public void PushPostsNotificationThatOpensTheAppAtItsUrl()
    {
        Launch();
        var intent = new Intent("com.google.firebase.MESSAGING_EVENT");
        intent.PutExtra("title", "Hello").PutExtra("text", "News").PutExtra("url", "http://localhost:8080/news/3");
        new MyFirebaseMessagingService().HandleIntent(intent);
        var (id, notification) = NotificationManagerCompat.Posted.Single();
        Assert.Equal((100, "my_notification_channel", Resource.Drawable.ic_launcher, "Hello", "News"),
            (id, notification.ChannelId, notification.SmallIcon, notification.Title, notification.Text));
        notification.ContentIntent.Send();
        Assert.IsType<MainActivity>(Activity.Current);
        Assert.Equal("http://localhost:8080/news/3", MainActivity.web_view.Url);
    }

    [Fact]
    public void PushWithoutTitleAndTextPostsAnEmptyOne()
    {
        var intent = new Intent("com.google.firebase.MESSAGING_EVENT");
        intent.PutExtra("url", "http://localhost:8080/news/3");
        new MyFirebaseMessagingService().HandleIntent(intent);
        var notification = NotificationManagerCompat.Posted.Single().Notification;
        Assert.Equal(("", ""), (notification.Title, notification.Text));
    }
}
