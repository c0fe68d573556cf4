/*
 * View model that tracks whether a cart selector is shown and how many items and tickets the cart
 * holds, updated only by MessagingCenter messages subscribed in the constructor; every setter goes
 * through SetProperty.
 */
using System;
using GalsaVo.Model.Transport;
using GalsaVo.Views;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    public class SplitCartsViewModel : ViewModels.BaseViewModel
    {

        public bool ShowCartSelector
        {
            get => _showCartSelector;
            set => SetProperty(ref _showCartSelector, value);
        }

        public int ItemsCount
        {
            get => _itemsCount;
            set => SetProperty(ref _itemsCount, value);
        }

        public int TicketsCount
        {
            get => _ticketsCount;
            set => SetProperty(ref _ticketsCount, value);
        }

        private bool _showCartSelector;
        private int _itemsCount;
        private int _ticketsCount;

        public SplitCartsViewModel()
        {
            // MessagingCenter matches on sender type, so the same "ToggleDividedCart" message
            // needs one subscription per sender; the bool payload is ignored, so each message
            // flips visibility whatever it carries.
            MessagingCenter.Subscribe<MasterTitleView, bool>(this, "ToggleDividedCart", (o, b) =>
            {
                ShowCartSelector = !ShowCartSelector;
            });

            MessagingCenter.Subscribe<SplitCartsView, bool>(this, "ToggleDividedCart", (o, b) =>
            {
                ShowCartSelector = !ShowCartSelector;
            });

            // Both counts are replaced from each update.
            MessagingCenter.Subscribe<MainPage, UpdateCartDetail>(this, "UpdateCart", (o, e) =>
            {
               ItemsCount = e.ItemsCount;
               TicketsCount = e.TicketsCount;
            });
        }
    }
}
