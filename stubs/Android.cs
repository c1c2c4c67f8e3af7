// Stand-in for the Android system on the desktop: only the Android and Java types and members that
// Activity1.cs, resource.designer.cs and Database.cs use. The app's external files folder is a
// folder of this machine's per-user data folder (XDG_DATA_HOME on Linux).
using System;
using System.IO;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }

        public void SetContentView(Android.Views.View view) { }

        /// <summary>
        /// What Android does when it creates the activity: it calls OnCreate.
        /// </summary>
        internal void PerformCreate(Android.OS.Bundle savedInstanceState) { OnCreate(savedInstanceState); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Context ApplicationContext { get { return this; } }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "Faller4", "files", type ?? string.Empty);
            Directory.CreateDirectory(folder);
            return new Java.IO.File(Path.TrimEndingDirectorySeparator(folder));
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleInstance = 3 }

    public enum ScreenOrientation { Portrait = 1 }

    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Views
{
    public class View { }
}

namespace Android.Widget { }

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = path; }

        public string AbsolutePath { get; }
    }
}
