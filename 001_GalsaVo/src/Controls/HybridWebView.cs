using System;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    /// <summary>
    /// A web view whose page posts text back to the app: the platform renderer loads Uri and hands
    /// what the page's script sends to InvokeAction, which runs the registered action.
    /// </summary>
    public class HybridWebView : View
    {
        private Action<string> action;

        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(HybridWebView), default(string));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public void RegisterAction(Action<string> callback) => action = callback;

        public void InvokeAction(string data) => action?.Invoke(data);
    }
}
