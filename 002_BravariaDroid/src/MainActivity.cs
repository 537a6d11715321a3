using Acr.UserDialogs;
using Android.App;
using Android.OS;

namespace Bravaria.Droid
{
    /// <summary>
    /// Opened by Splash; starts Xamarin.Essentials, the dialogs and Xamarin.Forms, then loads the
    /// shared App.
    /// </summary>
    [Activity(Label = "Bravaria",
              Icon = "@mipmap/icon",
              Theme = "@style/MainTheme")]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
