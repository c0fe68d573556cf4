// Stand-in for Android.Widget.Toast (Mono.Android): nothing is drawn; each shown text is kept in Toast.ShownTexts
// and announced by Toast.Showing, so a host or a test can show or check it.
namespace Android.Widget
{
    using System;
    using System.Collections.Generic;
    using Android.Content;

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        static readonly List<string> shown = new List<string>();

        readonly string text;

        Toast(string text)
        {
            this.text = text;
        }

        /// <summary>Every text shown, in order.</summary>
        public static IReadOnlyList<string> ShownTexts
        {
            get { lock (shown) return shown.ToArray(); }
        }

        /// <summary>Raised with each text shown.</summary>
        public static event Action<string> Showing;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (shown)
                shown.Add(text);
            Showing?.Invoke(text);
        }
    }
}
