/*
 * Lets shared code hand text to other apps. ShareMail sends a subject and an HTML body through
 * ACTION_SEND, and ShareMsg opens the SMS app with the body filled in. Both start their intents
 * from Forms.Context taken as MainActivity.
 */
using System;

using Android.Net;
using Android.Content;
using Xamarin.Forms;
using ZenreNex;
using ZenreNex.Droid;
using Android.Text;


[assembly: Dependency(typeof(DSShareAndroid))]
namespace ZenreNex.Droid
{
    public class DSShareAndroid : IShare
    {

        public void ShareMail(string sub, string body)
        {
            MainActivity context = Forms.Context as MainActivity;
            Intent intent = new Intent(Intent.ActionSend);
            intent.SetType("text/html");
            intent.PutExtra(Intent.ExtraSubject, sub);
            // FromHtml turns the markup into styled text, so the receiving app gets formatting
            // rather than raw tags.
            intent.PutExtra(Intent.ExtraText, Html.FromHtml(body));
            context.StartActivity(intent);
        }

        public void ShareMsg(string msg)
        {
            Intent sendIntent = new Intent(Intent.ActionView);
            // An "sms:" URI with no number leaves the recipient for the user to choose.
            sendIntent.SetData(Android.Net.Uri.Parse("sms:"));
            sendIntent.PutExtra("sms_body", msg);
            MainActivity context = Forms.Context as MainActivity;
            context.StartActivity(sendIntent); 
        }
    }
}
