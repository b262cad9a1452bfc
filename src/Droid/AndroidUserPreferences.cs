/*
 * Stores strings, booleans and dates in one private SharedPreferences file named "VRF_PERSIST",
 * and is registered with the Xamarin.Forms DependencyService as the IUserPreferences
 * implementation. Every accessor first rewrites the key when appId equals
 * VRFConstants.MSApplicationId, so that application's values are kept apart from same-named keys
 * of other ids. A value can only be read back with the same key and the same appId it was written
 * with. Writes use Apply, while removal uses Commit.
 */
using System;
using System.Globalization;

using Xamarin.Forms;
using ZenreNex.Droid;
using ZenreNex;
using Android.App;
using Android.Content;

[assembly: Dependency(typeof(AndroidUserPreferences))]
namespace ZenreNex.Droid
{
    public class AndroidUserPreferences : IUserPreferences
    {
        /// <summary>
        /// Opened once per instance from the application context. Private mode restricts the file
        /// to this app.
        /// </summary>
        ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("VRF_PERSIST", FileCreationMode.Private); 

        public void SetString(string key, string value, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                // Appends the suffix to the key, not a prefix. For example, key "token" with an id
                // of 7 equal to the constant becomes "tokenMS_7". Any other id leaves "token"
                // unchanged.
                key = key + "MS_" + appId;
             }
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutString(key, value);
            // Apply updates the in-memory map at once and writes to disk in the background, so a
            // following Get already sees the value.
            editor.Apply();
        }

        public string GetString(string key, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
            // A missing key reads as an empty string, so an absent value and a stored empty value
            // look the same.
            string value = prefs.GetString(key, String.Empty);
            return value;
        }

        public void SetBool(string key, bool value, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutBoolean(key, value);
            editor.Apply();
        }

        public bool GetBool(string key, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
            // A missing key reads as false, the same as a stored false.
            bool value = prefs.GetBoolean(key, false);
            return value;
        }

        /// <summary>
        /// Stored as text in the invariant culture's format and parsed back the same way, so a
        /// change of device language or region does not change how it reads. A missing key reads
        /// as DateTime.MinValue.
        /// </summary>
        public void SetDateTime(string key, DateTime value, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
            ISharedPreferencesEditor editor = prefs.Edit();
            editor.PutString(key, value.ToString(CultureInfo.InvariantCulture));
            editor.Apply();
        }

        public DateTime GetDateTime(string key, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
            string value = prefs.GetString(key, DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
            // Convert.ToDateTime throws a FormatException if the stored text is not a date, for
            // example text written with SetString under the same key.
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public void RemovePersist(string key, int appId)
        {
            if (appId == VRFConstants.MSApplicationId)
            {
                key = key + "MS_" + appId;
            }
           
            ISharedPreferencesEditor editor = prefs.Edit();
            // Commit writes synchronously. Its success flag is ignored, and removing a key that is
            // not there changes nothing.
            editor.Remove(key).Commit();
        }
    }
}
