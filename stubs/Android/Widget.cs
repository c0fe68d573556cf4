// Stand-in for Android.Widget.Toast (Mono.Android): nothing is drawn; each shown text is announced by
// Toast.Showing, so a host can show it.
namespace Android.Widget
{
    using System;
    using Android.Content;

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>Raised with each text shown.</summary>
        public static event Action<string> Showing;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Showing?.Invoke(text);
    }
}
