// Replaces the Acr.UserDialogs package: the loading mask only, kept as state the device shows over the page.
namespace Acr.UserDialogs
{
    public enum MaskType { Black }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();
        public static void Init(Android.App.Activity activity) { }

        public bool IsLoading { get; private set; }
        public string LoadingTitle { get; private set; }

        public void ShowLoading(string title, MaskType maskType) { LoadingTitle = title; IsLoading = true; }
        public void HideLoading() => IsLoading = false;
    }
}
