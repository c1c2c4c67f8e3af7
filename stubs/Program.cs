// Stand-in for Android's launch of the app: it creates the launcher activity and calls its OnCreate.
internal static class Program
{
    [System.STAThread]
    static void Main()
    {
        new Faller4_Android.Activity1().PerformCreate(null);
    }
}
