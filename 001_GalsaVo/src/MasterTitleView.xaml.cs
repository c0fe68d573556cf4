/*
 * Title-bar view that shows a currency-formatted points balance, a cart badge, and either a cart
 * button or a filter button. The constructor subscribes to MessagingCenter messages from several
 * pages. UpdateCart stores the latest cart detail, which the cart button's tap handler reads later
 * to choose where to navigate. The ShowFilters and ShowGalnoVia bindable properties toggle parts
 * of the view through static change handlers, and ShowFilters also decides whether the badges may
 * appear when a message arrives.
 */
using System;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Views;
using Xamarin.Forms;

namespace GalsaVo
{
    public partial class MasterTitleView : ContentView
    {
        /// <summary>
        /// TwoWay default binding; the change handler only toggles GalnoViaContainer visibility,
        /// which the XAML starts hidden, so the card shows only once this turns true.
        /// </summary>
        public static readonly BindableProperty ShowGalnoViaProperty =
            BindableProperty.Create(
                nameof(ShowGalnoVia),
                typeof(bool),
                typeof(MasterTitleView),
                false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTitleGalnoViaPropertyChanged);

        public bool ShowGalnoVia
        {
            get => (bool)GetValue(ShowGalnoViaProperty);
            set => SetValue(ShowGalnoViaProperty, value);
        }

        /// <summary>
        /// The change handler acts only on true, so setting this back to false leaves the filter
        /// button shown and the cart button hidden.
        /// </summary>
        public static readonly BindableProperty ShowFilterProperty =
            BindableProperty.Create(
                nameof(ShowFilters),
                typeof(bool),
                typeof(MasterTitleView),
                false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnTitleFilterPropertyChanged);

        public bool ShowFilters
        {
            get => (bool)GetValue(ShowFilterProperty);
            set => SetValue(ShowFilterProperty, value);
        }

        /// <summary>
        /// Each UpdateCart message replaces this, even with null, in which case CartButton_Clicked
        /// returns at once.
        /// </summary>
        private UpdateCartDetail _cartDetail = new UpdateCartDetail();

        public MasterTitleView()
        {
            InitializeComponent();

            // Shows zero in the current culture's currency format until the first UpdateGalnoVia
            // message arrives.
            TorvoVel.Text = LocalizationResourceManager.Instance["TorvoVelPoints"] + " " + 0.ToString("C");

            // Subscriptions are keyed on the sender type, so an "UpdateCart" or "UpdateGalnoVia"
            // message from any other page type is not received here.
            MessagingCenter.Subscribe<MainPage, UpdateCartDetail>(this, "UpdateCart", UpdateCart);
            MessagingCenter.Subscribe<ItemsPage, UpdateCartDetail>(this, "UpdateCart", UpdateCart);
            MessagingCenter.Subscribe<StoreDetailPopupPage, UpdateCartDetail>(this, "UpdateCart", UpdateCart);
            MessagingCenter.Subscribe<MainPage, decimal>(this, "UpdateGalnoVia", UpdateGalnoVia);
            MessagingCenter.Subscribe<ItemsPage, decimal>(this, "UpdateGalnoVia", UpdateGalnoVia);
            MessagingCenter.Subscribe<StoreDetailPopupPage, decimal>(this, "UpdateGalnoVia", UpdateGalnoVia);
            MessagingCenter.Subscribe<FilterItemsPage, int>(this, "UpdateFilterCount", UpdateFilterCount);
        }

        public event EventHandler OnClickFilterButton;

        private void UpdateCart(Page page, UpdateCartDetail arg)
        {
            _cartDetail = arg;

            // The badge sums both counts: 2 items and 1 ticket show "3". It stays hidden while
            // filters are shown, and the label text is only updated when a count is positive.
            if (arg != null && (arg.ItemsCount > 0 || arg.TicketsCount > 0))
            {
                BadgeFrame.IsVisible = !ShowFilters;
                CountLabel.Text = (arg.ItemsCount + arg.TicketsCount).ToString();
            }
            else
            {
                BadgeFrame.IsVisible = false;
            }
        }

        private void UpdateGalnoVia(Page page, decimal arg)
        {
            TorvoVel.Text = LocalizationResourceManager.Instance["TorvoVelPoints"] + " " + arg.ToString("C");
        }

        private async void CartButton_Clicked(object sender, EventArgs e)
        {
            if (_cartDetail == null) return;

            // The three conditions are mutually exclusive, and both counts at zero does nothing. A
            // cart holding only tickets opens the cart with true, and a mixed cart sends
            // ToggleDividedCart instead of navigating.
            if (_cartDetail.ItemsCount > 0 && _cartDetail.TicketsCount == 0)
            {
                await TabNavigation.ShowCart(false);
            }
            if (_cartDetail.ItemsCount == 0 && _cartDetail.TicketsCount > 0)
            {
                await TabNavigation.ShowCart(true);
            }
            if (_cartDetail.ItemsCount > 0 && _cartDetail.TicketsCount > 0)
            {
                MessagingCenter.Send(this, "ToggleDividedCart", true);
            }
        }

        private void FilterButton_Clicked(object sender, EventArgs e)
        {
            OnClickFilterButton?.Invoke(this, EventArgs.Empty);

        }

        private static void OnTitleGalnoViaPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var titleView = (MasterTitleView)bindable;
            titleView.GalnoViaContainer.IsVisible = (bool)newValue;
        }

        private static void OnTitleFilterPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var titleView = (MasterTitleView)bindable;
            // A false value returns before touching either button, so only the switch to filter
            // mode takes effect.
            if (!(bool)newValue) return;
            titleView.CartButton.IsVisible = false;
            titleView.FilterButton.IsVisible = true;
        }

        private async void TarjetaAlnotro_Tapped(object sender, EventArgs e)
        {
            // Without a valid token, the user is sent to login and the points page is not pushed.
            if (!TokenStore.IsValidToken())
            {
                await TabNavigation.ShowLogin();
                return;
            }

            await Navigation.PushAsync(new GalnoViaPage());
        }

        private void UpdateFilterCount(Page page, int arg)
        {
            // With ShowFilters true, a count of 3 shows the badge reading "3", and 0 hides it. The
            // label text is set even while the badge is hidden.
            BadgeFilterFrame.IsVisible = ShowFilters && arg > 0;
            CountFilterLabel.Text = arg.ToString();
        }
    }
}
