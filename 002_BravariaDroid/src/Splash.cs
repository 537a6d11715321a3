/*
 * Launcher activity, drawn with the splash theme, that immediately starts MainActivity.
 */
using Android.App;
using Android.OS;
using Android.Content;

namespace Bravaria.Droid
{
	/// <summary>
	/// NoHistory keeps this activity off the back stack, so Back from MainActivity does not return
	/// to it.
	/// </summary>
	[Activity(Label = "Bravaria",
			  NoHistory = true,
			  MainLauncher = true,
			  Icon = "@mipmap/icon",
			  Theme = "@style/Theme.Splash")]

	public class Splash : Activity
    {
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			StartActivity(typeof(MainActivity));
		}
	}
}
