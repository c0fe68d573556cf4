// Stand-in for Android.OS (Mono.Android): Bundle (string values by key; the saved state handed to OnCreate is
// always null here) and Build (an Android 13 phone, API level 33, model "Pixel 4").
namespace Android.OS
{
    public sealed class Bundle
    {
        readonly System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public System.Collections.Generic.ICollection<string> KeySet() => values.Keys;
    }

    public enum BuildVersionCodes
    {
        Tiramisu = 33
    }

    public static class Build
    {
        public static string Model => "Pixel 4";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}
