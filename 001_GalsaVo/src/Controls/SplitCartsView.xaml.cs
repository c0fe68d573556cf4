/*
 * A view that binds to a new view model and has two tap handlers, each awaiting the tab
 * navigation's cart display and then broadcasting a toggle message.
 */
using GalsaVo.Util;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls
{
    public partial class SplitCartsView : ContentView
    {
        private SplitCartsViewModel _viewModel;

        public SplitCartsView()
        {
            InitializeComponent();

            BindingContext = _viewModel = new SplitCartsViewModel();
        }

        private async void TapGestureRecognizerTickets_Tapped(object sender, EventArgs e)
        {
            // The message is sent only after ShowCart completes; the tickets tap passes true while
            // the cart tap passes false, yet both send the same message with true.
            await TabNavigation.ShowCart(true);
            MessagingCenter.Send(this, "ToggleDividedCart", true);
        }

        private async void TapGestureRecognizerCart_Tapped(object sender, EventArgs e)
        {
            await TabNavigation.ShowCart(false);
            MessagingCenter.Send(this, "ToggleDividedCart", true);
        }
    }
}
