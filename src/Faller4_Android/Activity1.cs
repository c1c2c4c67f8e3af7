/*
 * Android launcher activity that creates the game, sets its view as the content and starts it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Faller4_Android
{
    /// <summary>
    /// Listing these configuration changes makes Android hand them to the activity instead of
    /// recreating it, so a rotation or keyboard change does not build a second Game1.
    /// </summary>
    [Activity(Label = "FALLER 4"
        , MainLauncher = true
        , Icon = "@drawable/icon"
        , Theme = "@style/Theme.Splash"
        , AlwaysRetainTaskState = true
        , LaunchMode = Android.Content.PM.LaunchMode.SingleInstance
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait
        , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var game1 = new Faller_4.Game1();
            this.SetContentView((View)game1.Services.GetService(
                typeof(View)));

            game1.Run();
        }
    }
}
