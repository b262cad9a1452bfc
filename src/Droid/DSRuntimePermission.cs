/*
 * Android implementation of IRuntimePermission, registered with the Xamarin.Forms
 * DependencyService through the assembly attribute. Each check casts the current Forms context to
 * MainActivity, builds a new RuntimePermissionUtil around it, and turns its AskRuntimePermission
 * result into a bool. True means the permission was missing and a request or rationale dialog was
 * started. False means it is already granted, the OS is below Marshmallow, or an exception escaped
 * to the catch here.
 */
using System;
using Xamarin.Forms;
using ZenreNex.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(DSRuntimePermission))]
namespace ZenreNex.Droid
{
    public class DSRuntimePermission : IRuntimePermission
    {
        public bool CheckPhonePermission()
        {
            bool bisPermission = false;

            // Check for permission
            try
            {
                MainActivity mMainActivity = Xamarin.Forms.Forms.Context as MainActivity; ;
                RuntimePermissionUtil runtimePermissionUtil = new RuntimePermissionUtil(mMainActivity);
                // The helper also returns permissionAsking when it caught its own error, for
                // example a null activity when the context is not a MainActivity, so that case
                // returns true as well.
                if (runtimePermissionUtil.RequestPhonePermissions() == AskRuntimePermission.permissionAsking)
                {
                    bisPermission = true;
                }
                else
                {
                    bisPermission = false;
                }
            }
            catch (Exception e)
            {

            }
            return bisPermission;
        }

        public bool CheckStoragePermission()
        {
            bool bisPermission = false;

            // Check for permission
            try
            {
                MainActivity mMainActivity = Xamarin.Forms.Forms.Context as MainActivity; ;
                RuntimePermissionUtil runtimePermissionUtil = new RuntimePermissionUtil(mMainActivity);
                if (runtimePermissionUtil.RequestStoragePermissions() == AskRuntimePermission.permissionAsking)
                {
                    bisPermission = true;
                }
                else
                {
                    bisPermission = false;
                }
            }
            catch (Exception e)
            {


            }
            return bisPermission;
        }


    }
}
