using System;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Services;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CartPickupPage : ContentPage
	{
		/// <summary>
		/// Page-level view model; its CartViewModel carries the selected store and pickup date on
		/// to the next page.
		/// </summary>
		private CartPickupViewModel _viewModel;
		/// <summary>
		/// Start and end of the service window, read in OnAppearing and checked again in
		/// CommitButton_Clicked.
		/// </summary>
		private TimeSpan begeningService;
		private TimeSpan endService;
		/// <summary>
		/// True when the server hour is not past the service start hour; OnAppearing sets it, and
		/// it decides both the default pickup date and the commit check.
		/// </summary>
		private bool IsPastMidnight;

		private Map _map;

		private IStoreService _storeService => DependencyService.Get<IStoreService>();

		private IAppConfigurationService _appConfigurationService;
		
		public CartPickupPage(CartViewModel cartViewModel)
		{
			_appConfigurationService = DependencyService.Get<IAppConfigurationService>();

			InitializeComponent();
			BindingContext = _viewModel = new CartPickupViewModel(cartViewModel);
		}

		/// <summary>
		/// The map is built before the service window and server time are read, so IsPastMidnight
		/// stays false until those awaits finish.
		/// </summary>
		protected override async void OnAppearing()
		{
			await InitMap();
			begeningService = await TokenStore.GetData<TimeSpan>("CheckoutServiceBegin");
			endService = await TokenStore.GetData<TimeSpan>("CheckoutServiceEnd");

			var date = await _appConfigurationService.GetServerDateTime();

			// Compares whole hours only: with a start of 08:30 and a server time of 08:45, 8 <= 8
			// gives true.
			this.IsPastMidnight = (date >= new DateTime(date.Year, date.Month, date.Day, 00, 0, 0) && date.Hour <= begeningService.Hours) ? true : false;

			// A scheduled order defaults to today when the server time is before the service
			// start, and to tomorrow otherwise; an unscheduled order always defaults to today,
			// taken from the device clock.
			_viewModel.CartViewModel.PickupDate = IsPastMidnight && _viewModel.CartViewModel.IsScheduleOrder  ? DateTime.Now :  _viewModel.CartViewModel.IsScheduleOrder ? DateTime.Now.AddDays(1) : DateTime.Now;
		}

		private async Task InitMap()
		{
			var location = await TryGetLocation();
			_map = new Map()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand

			};

			// Each camera stop reloads the pins around the new centre, and a pin selection maps
			// back to its Store through the pin's BindingContext.
			_map.CameraIdled += _map_CameraIdled;
			_map.SelectedPinChanged += _map_SelectedPinChanged;

			// Clearing first keeps repeated appearances from stacking several maps in the layout.
			MapStack.Children.Clear();
			MapStack.Children.Add(_map);

			_map.MoveToRegion(
				MapSpan.FromCenterAndRadius(
					new Position(location.Item1, location.Item2), Distance.FromMiles(1)).WithZoom(1));
		}

		private void _map_SelectedPinChanged(object sender, SelectedPinChangedEventArgs e)
		{
			if (e.SelectedPin?.BindingContext is Store store)
			{
				_viewModel.CartViewModel.SelectedStore = store;
			}
		}

		private async void _map_CameraIdled(object sender, CameraIdledEventArgs e)
		{
			var target = e.Position.Target;
			await LoadStores(target.Latitude, target.Longitude);
		}

		private async Task LoadStores(double latitude, double longitude)
		{
			// Pins are cleared only after the store lookup returns, so the map shows the stores
			// from whichever request finished last.
			var stores = await _storeService.GetStores(latitude, longitude);

			_map.Pins.Clear();

			foreach (var store in stores)
			{
				var mapPin = new Pin()
				{
					Type = PinType.Place,
					Position = new Position(store.Latitude, store.Longitude),
					Label = store.Name,
					Address = store.Address,
					BindingContext = store,
					Icon = BitmapDescriptorFactory.FromBundle("romapin")
				};

				_map.Pins.Add(mapPin);
			}
		}

		private async Task<Tuple<double, double>> TryGetLocation()
		{
			// Fallback latitude and longitude, returned when there is no last known location or
			// the lookup throws.
			var geoLocation = new Tuple<double, double>(32.522499, -117.046623);
			try
			{
				var location = await Geolocation.GetLastKnownLocationAsync();
				if (location != null)
				{
					return new Tuple<double, double>(location.Latitude, location.Longitude);
				}
			}
			catch (Exception ex)
			{
			}

			return geoLocation;
		}

		private void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			_viewModel.SearchStores(e.NewTextValue);
		}

		private void ItemsCollectionView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			(e.Item as Store).Background = Color.Azure;
			foreach (var item in _viewModel.Stores)
			{
				if (item != _viewModel.CartViewModel.SelectedStore)
				{
					item.Background = Color.White;
				}
			}
		}

		private async void CommitButton_Clicked(object sender, EventArgs e)
		{
			if (_viewModel.CartViewModel.SelectedStore == null)
			{
				await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["StoreRequired"]);
				return;
			}
			
			var date = await _appConfigurationService.GetServerDateTime();
			var serverTime = new TimeSpan(date.Hour, date.Minute, date.Second);

			// Both bounds are inclusive: with a window of 09:00–21:00, a server time of 21:00:30
			// falls outside it.
			var inTimeSlot = serverTime >= this.begeningService && serverTime <= endService;

			// A past pickup date is rejected; a same-day pickup outside the window is rejected
			// unless IsPastMidnight is set.
			if (_viewModel.CartViewModel.PickupDate.Date < date.Date || (_viewModel.CartViewModel.PickupDate.Date == date.Date && (!inTimeSlot && !IsPastMidnight)))
			{
				await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["DateRequired"]);
				return;
			}

			// Ticket checkouts skip the payment method page and build its view model directly for
			// the order detail page.
			if (!_viewModel.CartViewModel.IsTicketsCheckout)
			{
				await Navigation.PushAsync(new CartPaymentMethodPage(_viewModel.CartViewModel));
			}
			else
			{
				var paymentViewModel=new CartPaymentMethodViewModel(_viewModel.CartViewModel);
				await Navigation.PushAsync(new OrderDetailPage(_viewModel.CartViewModel, paymentViewModel));
			}
		}
	}
}
