using Android.Content;
using Android.Net;
using Android.Webkit;

namespace Torlefen.Mobile.Container.Android
{
    public class HelloWebViewClient : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {


            if (url.Contains("tg://resolve?domain=")||url.ToString().ToLower().Contains("nasim")||url.Contains("tel:") || url.Contains($"/rd/adver/"))
            {
                view.StopLoading();
              

            }

            if (url.Contains($"/rd/adver/"))
            {
                Uri sendlink3;
                Intent sendlinkInt3;


                sendlink3 = Uri.Parse(url);
                sendlinkInt3 = new Intent(Intent.ActionView, sendlink3);
                sendlinkInt3.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(sendlinkInt3);
            }

            if (url.ToString().Contains("t.me") || url.ToString().ToLower().Contains("bot")
              )
            {
                if (!url.ToString().ToLower().Contains("nasim"))
                {
                    Uri sendlink2;
                    Intent sendlinkInt2;



                    sendlink2 = Uri.Parse(url);
                    sendlinkInt2 = new Intent(Intent.ActionView, sendlink2);
                    sendlinkInt2.AddFlags(ActivityFlags.NewTask);
                    global::Android.App.Application.Context.StartActivity(sendlinkInt2);
                }
               
            }



            if (url.Contains("tel:"))
            {
                Uri sendlink;
                Intent sendlinkInt;


                sendlink = Uri.Parse(url);
                sendlinkInt = new Intent(Intent.ActionCall, sendlink);
                sendlinkInt.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(sendlinkInt);
                return false;
            }
            else if (url.Contains("/dl/"))
            {
                Uri sendlink;
                Intent sendlinkInt;

              
                sendlink = Uri.Parse(url);
                sendlinkInt = new Intent(Intent.ActionView, sendlink);
                sendlinkInt.AddFlags(ActivityFlags.NewTask);
                global::Android.App.Application.Context.StartActivity(sendlinkInt);
                return false;
            }

            return false;
        }

    }
}
