/*
 * Handles Android runtime permission requests for one activity: location, storage and call-phone.
 * Each Request method returns notrequired below Marshmallow or when the permission is already
 * granted. Otherwise it queues work on the UI thread and returns permissionAsking at once, before
 * the user answers. That queued work either asks the OS directly or, when Android says a rationale
 * is due, opens ShowRequestPermissionDialog, whose Continue button then asks the OS. The user's
 * answer arrives in the activity's permission-result callback under the request code used.
 */
using System;
using Android;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Content;
using Android.Provider;
using Android.Database;
using Android.Net;

namespace ZenreNex.Droid
{
    public class RuntimePermissionUtil
    {
        //Identifier for the permission request
        public static int LocationRequestCode = 1;
        /// <summary>
        /// These codes are public and static, so the activity's result handler can compare incoming
        /// request codes against them.
        /// </summary>
        public static int ContactsRequestCode = 2;
        public static int StorageRequestCode = 3;
        public static int CameraRequestCode = 4;

        /// <summary>
        /// Set by ShowRequestPermissionDialog and read only later, when Continue is pressed. A
        /// permission type with no matching case leaves the previous value in place, which is 0
        /// before anything sets it.
        /// </summary>
        private int permissionRequestCode;

        /// <summary>
        /// Kept so a later call can see that a dialog is already on screen and return without
        /// stacking a second one.
        /// </summary>
        private Android.App.AlertDialog PermissionRequestDialog;

        /// <summary>
        /// Single-permission arrays, passed unchanged both to RequestPermissions and to the dialog.
        /// </summary>
        private string[] LocationPermission = { Manifest.Permission.AccessCoarseLocation };
        private string[] ContactPermission = { Manifest.Permission.ReadContacts };
        private string[] FilePermission = { Manifest.Permission.WriteExternalStorage };
        private string[] PhonePermission = { Manifest.Permission.CallPhone };
        private Activity currentActivity;

        public RuntimePermissionUtil(Activity activity)
        {
			currentActivity = activity;
        }

		void RedirectToAppSetting()
		{
			// Opens the system details page for this app, addressed by a package URI built from
			// the activity's package name.
			Intent intentSettings = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
			Android.Net.Uri packageUri = Android.Net.Uri.FromParts("package", currentActivity.PackageName, null);
			intentSettings.SetData(packageUri); 
            currentActivity.StartActivityForResult(intentSettings, 233);
		}

		public AskRuntimePermission RequestLocationPermissions()
		{
			//Below Marshmallow no runtime is required
			if ((int)Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
			{
				return AskRuntimePermission.notrequired;
			}

			try
			{
				// The null check throws into the catch below, so a missing activity is logged and
				// reported as permissionAsking.
				if (currentActivity == null)
					throw new Exception("Activity is null");

				// Only the coarse location permission is checked and requested.
				if (ContextCompat.CheckSelfPermission(
					currentActivity,
					Manifest.Permission.AccessCoarseLocation) != Android.Content.PM.Permission.Granted)
				{
					//show dialog
					currentActivity.RunOnUiThread(() =>
					{
						//request for permission
						if (ActivityCompat.ShouldShowRequestPermissionRationale(currentActivity, Manifest.Permission.AccessCoarseLocation))
						{
							string bodyMessage = "Allow ZenreNex Location  and to access to your device\\stry again.";
							// Android reports that a rationale is due after an earlier denial, so
							// the custom dialog explains before asking again; otherwise the OS
							// prompt appears directly.
							ShowRequestPermissionDialog(TypeOfPermission.location, PermissionPopupType.initial, LocationPermission, @"ZenreNex", bodyMessage);
						}
						else
							currentActivity.RequestPermissions(LocationPermission, RuntimePermissionUtil.LocationRequestCode);
					});

					// Returned before the queued UI work runs, so it signals that a request is
					// under way, not the user's decision.
					return AskRuntimePermission.permissionAsking;
				}
				else
				{
					return AskRuntimePermission.notrequired;
					//permission is granted
				}
			}
			catch (Exception ex)
			{
				Android.Util.Log.Error("RequestLocation", ex.Message);
				// Errors are reported as permissionAsking, the same value a pending request
				// returns.
				return AskRuntimePermission.permissionAsking;
			}

		}

		/// <summary>
		/// Request the storage permission
		/// </summary>
		/// <returns></returns>
		public AskRuntimePermission RequestStoragePermissions()
		{
			//Below Marshmallow no runtime is required
			if ((int)Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
			{
				return AskRuntimePermission.notrequired;
			}

			try
			{
				if (currentActivity == null)
					throw new Exception("Activity is null");

				// Checks write access to external storage; the request uses FilePermission under
				// StorageRequestCode.
				if (ContextCompat.CheckSelfPermission(
					currentActivity,
					Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
				{

					//show dialog
					currentActivity.RunOnUiThread(() =>
					{
						//request for permission
						if (ActivityCompat.ShouldShowRequestPermissionRationale(currentActivity, Manifest.Permission.WriteExternalStorage))
						{
							string bodyMessage = "Allow ZenreNex app to access your device storage ";
							ShowRequestPermissionDialog(TypeOfPermission.file, PermissionPopupType.initial, FilePermission, @"ZenreNex", bodyMessage);
						}
						else
							currentActivity.RequestPermissions(FilePermission, RuntimePermissionUtil.StorageRequestCode);
					});

					return AskRuntimePermission.permissionAsking;
				}
				else
				{
					return AskRuntimePermission.notrequired;
					//permission is granted
				}
			}
			catch (Exception ex)
			{
				Android.Util.Log.Error("RequestLocation", ex.Message);
				return AskRuntimePermission.permissionAsking;
			}


		}

		/// <summary>
		/// Request the call phone permission
		/// </summary>
		/// <returns></returns>
		public AskRuntimePermission RequestPhonePermissions()
		{
			//Below Marshmallow no runtime is required
			if ((int)Android.OS.Build.VERSION.SdkInt < (int)BuildVersionCodes.M)
			{
				return AskRuntimePermission.notrequired;
			}

			try
			{
				if (currentActivity == null)
					throw new Exception("Activity is null");

				// Same flow as location and storage, applied to the CallPhone permission.
				if (ContextCompat.CheckSelfPermission(
					currentActivity,
					Manifest.Permission.CallPhone) != Android.Content.PM.Permission.Granted)
				{

					//show dialog
					currentActivity.RunOnUiThread(() =>
					{
						//request for permission
						if (ActivityCompat.ShouldShowRequestPermissionRationale(currentActivity, Manifest.Permission.CallPhone))
						{
							string bodyMessage = "Allow ZenreNex Call Phone  and to access to your device\\stry again.";
							ShowRequestPermissionDialog(TypeOfPermission.callPhone, PermissionPopupType.initial, PhonePermission, @"ZenreNex", bodyMessage);
						}
						else
							currentActivity.RequestPermissions(PhonePermission, RuntimePermissionUtil.ContactsRequestCode);
					});

					return AskRuntimePermission.permissionAsking;
				}
				else
				{
					return AskRuntimePermission.notrequired;
					//permission is granted
				}
			}
			catch (Exception ex)
			{
				Android.Util.Log.Error("RequestLocation", ex.Message);
				return AskRuntimePermission.permissionAsking;
			}


		}

		/// <summary>
		/// show a dialog on for request permission
		/// </summary>
		/// <param name="typeOfPermission">location, faile/storage, contacts</param>
		/// <param name="permissionPopupType">PermissionPopupType- initial popup or popup when user has selected never ask again</param>
		/// <param name="Permission">Permission- the type of permission to ask e.g location and files</param>
		/// <param name="headerMessage">Header Title message for popup</param>
		/// <param name="bodyMessage">Body message for popup contains required asking</param>
		public void ShowRequestPermissionDialog(TypeOfPermission typeOfPermission,
												PermissionPopupType permissionPopupType,
												string[] Permission,
												string headerMessage,
												string bodyMessage)
		{
			// While this instance's dialog is still showing, the call returns without changing the
			// request code or building a new dialog.
			if (PermissionRequestDialog != null)
			{
				if (PermissionRequestDialog.IsShowing)
					return;
			}

			// Maps the permission type to the request code Continue will use: location 1, file 3,
			// contacts and callPhone 2.
			switch (typeOfPermission)
			{
				case TypeOfPermission.location:
					permissionRequestCode = RuntimePermissionUtil.LocationRequestCode;
					break;

				case TypeOfPermission.file:
					permissionRequestCode = RuntimePermissionUtil.StorageRequestCode;
					break;
                case TypeOfPermission.contacts:
                    permissionRequestCode = RuntimePermissionUtil.ContactsRequestCode;
                    break;
                // RequestPhonePermissions asks for call-phone under the contacts code too.
                case TypeOfPermission.callPhone:
                    permissionRequestCode = RuntimePermissionUtil.ContactsRequestCode;
                    break;

                default:
                    break;
			}

            // A new dialog replaces the field on each call. The button handlers read the field
            // when clicked, so they act on whichever dialog is current at that moment.
            PermissionRequestDialog = new Android.App.AlertDialog.Builder(currentActivity).Create();
            PermissionRequestDialog.SetMessage(bodyMessage);
            PermissionRequestDialog.SetTitle(headerMessage);
	

			switch (permissionPopupType)
			{
				case PermissionPopupType.initial:
					// Continue closes the dialog and then asks the OS for the given permissions,
					// using permissionRequestCode as it stands at click time.
					PermissionRequestDialog.SetButton("Continue", (s, args) =>
					{
						currentActivity.RunOnUiThread(() =>
						{
							PermissionRequestDialog.Hide();
							PermissionRequestDialog.Cancel();
							//request for permission
							currentActivity.RequestPermissions(Permission, permissionRequestCode);
						});
					});
					break;

				case PermissionPopupType.goToSettings:
					// For goToSettings, Continue opens the app settings page instead of asking the
					// OS.
					PermissionRequestDialog.SetButton("Continue", (s, args) =>
					{
						currentActivity.RunOnUiThread(() =>
						{
							PermissionRequestDialog.Hide();
							PermissionRequestDialog.Cancel();
							RedirectToAppSetting();
						});
					});
					break;
				default:
					break;
			}

			// Cancel only closes the dialog; no request is made, and the earlier Request call has
			// already returned permissionAsking.
			PermissionRequestDialog.SetButton2("Cancel", (s, args) =>
			{
				currentActivity.RunOnUiThread(() =>
				{
					PermissionRequestDialog.Hide();
					PermissionRequestDialog.Cancel();
				});
			});

			//show dialog
			PermissionRequestDialog.Show();
		}



	}
}
