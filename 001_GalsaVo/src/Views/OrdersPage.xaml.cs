/*
 * Code-behind for a Xamarin.Forms order list page. The constructor makes a new OrdersViewModel the
 * binding context. Each time the page appears it marks the view model busy and runs its image and
 * order load commands. Tapping the active order opens a status popup built from that order's
 * fields. Tapping a list row pushes a detail page for that row's order.
 */
using GalsaVo.Controls;
using GalsaVo.Converters;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using FFImageLoading.Svg.Forms;
using Plugin.ExternalMaps.Abstractions;
using Refit;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdersPage : ContentPage
    {
        OrdersViewModel _viewModel;

        /// <summary>
        /// One flag shared by all cells and flipped on each cell appearance, so shading follows the
        /// order cells appear in, not their list position.
        /// </summary>
        bool IsRowEven;

        public OrdersPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, LocalizationResourceManager.Instance["Back"]);

            BindingContext = _viewModel = new OrdersViewModel();
        }

        
        /// <summary>
        /// The first cell to appear finds the flag false and stays unshaded, then sets it true. The
        /// second cell gets the grey background and resets it to false.
        /// </summary>
        private void ViewCell_Appearing(object sender, EventArgs e)
        {
            if (IsRowEven)
            {
                ViewCell cell = (ViewCell)sender;
                if (cell.View != null)
                {
                    cell.View.BackgroundColor = Color.FromRgb(246, 246, 246);
                }
            }
            IsRowEven = !IsRowEven;
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
             // Reads ActiveOrder directly, so it must be set before this tap handler runs.
             await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new OrderStatusPopupPage(new OrderStatusPopupViewModel 
             { OrderNumber = _viewModel.ActiveOrder.OrderNumber.ToString(),
                 Status = _viewModel.ActiveOrder.Status,
                 SadOrder = _viewModel.ActiveOrder.SadOrder,
                 PickupCode = _viewModel.ActiveOrder.PickupCode,
                 OrderTrackingURL =_viewModel.ActiveOrder.OrderTrackingURL

             }), true);;
        }

        protected override void OnAppearing()
        {


            // Runs on every appearance, so coming back from a detail page reloads the orders.
            _viewModel.IsBusy = true;
            _viewModel.LoadImagesCommand.Execute(null);
            _viewModel.LoadOrdersCommand.Execute(null);
        }

        async void ItemTapGestureGrid_Tapped(object sender, EventArgs e)
        {

            // The tapped row's binding context is expected to be an Order.
            Model.Order selectedOrder = (Order)((BindableObject)sender).BindingContext;

            Logs.Log("Order", selectedOrder);

            await Navigation.PushAsync(new OrdersContentPage(new OrdersContentViewModel(selectedOrder)));

        }
    }
}
