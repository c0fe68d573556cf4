/*
 * Code-behind for an events page: it makes its view model the binding context and starts loading
 * events on construction. Tapping an event pushes a checkout page when its type is "APP",
 * otherwise it opens the event's redirect URL in the browser.
 */
using System;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Browser = Xamarin.Essentials.Browser;

namespace GalsaVo.Views
{
    public partial class EventsListPage : ContentPage
    {
        EventsListViewModel _viewModel;
        public EventsListPage()
        {
            InitializeComponent();

            BindingContext = _viewModel = new EventsListViewModel();
            // Loading runs once per page instance, here rather than on each appearance.
            _viewModel.LoadEventsCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped view's binding context must be an Event, or this cast throws.
            var eventObject = (Event)((View)sender).BindingContext;

            if (eventObject.EventType == "APP")
            {
                await Navigation.PushAsync(new EventCheckoutPage(new EventCheckoutViewModel(eventObject)));
            }
            else
            {
                await Browser.OpenAsync(eventObject.RedirectUrl);
            }
        }

        void ItemsCarousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            ScrollHandler.LogScrollEvent();
        }

    }
}
