/*
 * Shows a popup bound to a messages view model that closes itself after a delay, five seconds by
 * default. Once the page appears, it waits, checks whether any page of this type is still on the
 * popup stack, and if so removes this instance. Any exception is swallowed so the async void
 * handler cannot crash the app.
 */
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMessagesPopup : PopupPage
    {
        CustomMessagesViewModel _viewModel;
        readonly double _closeModalInSeconds;

        public CustomMessagesPopup(CustomMessagesViewModel viewModel, double closeModalInSeconds = 5)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.iOS)
                Background = new Color(0, 0, 0, 0.01);
            else
                Background = null;

            BindingContext = _viewModel = viewModel;
            _closeModalInSeconds = closeModalInSeconds;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The delay is a double, so fractional seconds work: 2.5 waits 2500 ms.
                await Task.Delay(TimeSpan.FromSeconds(_closeModalInSeconds));
                var stacks = new List<string>();
                // Stripping the "GalsaVo.Views." prefix leaves just "CustomMessagesPopup" to
                // compare against nameof.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.ToList().ForEach(s => stacks.Add(s.GetType().ToString().Replace("GalsaVo.Views.", "")));
                // This matches any popup of this type, not necessarily this instance.
                if (stacks.Any(s => s == nameof(CustomMessagesPopup)))
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception) { }
        }
    }
}
