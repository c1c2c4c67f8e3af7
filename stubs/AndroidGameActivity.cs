// Stand-in for MonoGame's Android activity (MonoGame's Android package is not served here): as on
// Android, its OnCreate makes the activity Game.Activity, which the game reads its files folder from.
using Android.App;
using Android.OS;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Game.Activity = this;
        }
    }

    public static class AndroidGameExtensions
    {
        static AndroidGameActivity activity;

        extension(Game)
        {
            public static AndroidGameActivity Activity { get { return activity; } internal set { activity = value; } }
        }
    }
}
