/*
 * Registered IDeviceID implementation. GetUniqueID returns the same fixed string "vrf_droid_" on
 * every device and reads no device property.
 */
using System;
using Xamarin.Forms;
using ZenreNex.Droid;
using ZenreNex;
using Android.Provider;
using Android.Content;
using Android.Telephony;
using Android.Net.Wifi;

[assembly: Dependency(typeof(DSDeviceID))]
namespace ZenreNex.Droid
{
    public class DSDeviceID : IDeviceID
    {
		public string GetUniqueID()
        {
            string deviceUniqueId = string.Empty;
            try
            {
                deviceUniqueId = "vrf_droid_";
            }
            catch (Exception e)
            {
            }
            return deviceUniqueId;
        }
    }
}
