/*
 * Reports network connectivity to shared code through the Forms dependency service. The state is
 * read from ConnectivityManager in the constructor and again on every read of IsNetworkConnected.
 */
using System;
using Android.Net;
using Android.Util;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZenreNex.Droid.DSNetworkConnectionAndroid))]
namespace ZenreNex.Droid
{
    public class DSNetworkConnectionAndroid : INetworkConnection
    {
        bool _isNetworkConnected;

        public bool IsNetworkConnected
        {
            get
            {
                CheckNetworkConnection();
                return _isNetworkConnected;
            }
            // Writes are ignored, and the value comes only from CheckNetworkConnection.
            set { }
        }

        public DSNetworkConnectionAndroid()
        {
            CheckNetworkConnection();
        }

        public void CheckNetworkConnection()
        {
            try
            {
                var context = Forms.Context as MainActivity;
                var connectivityManager = (ConnectivityManager)context.GetSystemService(Android.Content.Context.ConnectivityService);
                var activeConnection = connectivityManager.ActiveNetworkInfo;
                // A connection that is still being set up counts as connected.
                if ((activeConnection != null) && activeConnection.IsConnectedOrConnecting)
                {
                    _isNetworkConnected = true;
                }
                else
                {
                    _isNetworkConnected = false;
                }
            }
            catch (Exception ex)
            {
                // On failure the previous value is kept. That value is false if no check has
                // succeeded yet.
                Log.Error("ZenreNex", ex.Message);
            }
        }


    }
}
