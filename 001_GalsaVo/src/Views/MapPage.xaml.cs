/*
 * Shows nearby stores as pins on a map and opens a detail popup when a pin is tapped. The
 * constructor creates the view model and a map, which it adds to MapStack. Each time the page
 * appears, and whenever a filter toggle fires, LoadStores does the same work. It fetches stores
 * near the device's last known location and keeps those matching every flag switched on in the
 * view model. It then replaces all pins and recentres the map.
 */
using System;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using Map = Xamarin.Forms.GoogleMaps.Map;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace GalsaVo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MapPage : ContentPage
	{
		private Map _map;
		private MapViewModel _mapViewModel;

		public MapPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, true);
			BindingContext = _mapViewModel = new MapViewModel();
			InitMap();
		}

		void InitMap()
		{
			// Building the map only once stops repeated calls from adding a second map or
			// subscribing PinClicked twice.
			if (_map != null)
				return;

			_map = new Map
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			_map.PinClicked += _map_PinClicked;
			MapStack.Children.Add(_map);
		}

		private async void _map_PinClicked(object sender, PinClickedEventArgs e)
		{
			var storeSelected = (e.Pin as Pin).BindingContext as Store;
			await PopupNavigation.Instance.PushAsync(new StoreDetailPopupPage(storeSelected));
		}

		private async Task<Tuple<double, double>> TryGetLocation()
		{
			// These fallback coordinates are returned when there is no last known location or the
			// lookup throws.
			Tuple<double, double> geoLocation = new Tuple<double, double>(
				32.522499,
				-117.046623);

			try
			{
				var location = await Geolocation.GetLastKnownLocationAsync();
				if (location != null)
				{
					geoLocation = new Tuple<double, double>(
					   (double)location.Latitude,
					   (double)location.Longitude);
				}
			}
			catch (Exception ex)
			{
				// Unable to get location
			}
			return geoLocation;
		}

		async Task LoadStores()
		{
			IStoreService storeService = DependencyService.Get<IStoreService>();
			Tuple<double, double> geoLocation = await TryGetLocation();
			var stores = await storeService.GetStores(geoLocation.Item1, geoLocation.Item2);
			// A flag that is set requires the matching store feature, and a cleared flag lets any
			// store through. For example, with only Beer on, a store whose BeerService is false is
			// dropped whatever its other services.
			var listingStores = stores.FindAll(s => (!_mapViewModel.Hours || s.AllDayService) &&
											   (!_mapViewModel.Clinic || s.Clinic) &&
											   (!_mapViewModel.Beer || s.BeerService) &&
											   (!_mapViewModel.Atm || s.AtmService) &&
											   (!_mapViewModel.Sad || s.SadService) &&
											   (!_mapViewModel.Payment || s.PayService)
											   );

			// Clearing first keeps repeated toggles from stacking pins from earlier loads.
			_map.Pins.Clear();
			foreach (var store in listingStores)
			{
				var position = new Position(store.Latitude, store.Longitude);
				// Each pin carries its Store as binding context, which the click handler reads
				// back to build the popup.
				var pin = new Pin
				{
					Type = PinType.Place,
					Position = position,
					Label = store.Name,
					Address = store.Address,
					BindingContext = store,
					Icon = BitmapDescriptorFactory.FromBundle("romapin")
				};

				_map.Pins.Add(pin);
			}
			// The map is centred on the coordinates used for the query, not on the pins.
			_map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(geoLocation.Item1, geoLocation.Item2), Distance.FromMiles(1))
					   .WithZoom(1), true);
		}

		private async void Pin_Clicked(object s, EventArgs e)
		{
			var store = (s as Pin).BindingContext as Store;
			await PopupNavigation.Instance.PushAsync(new StoreDetailPopupPage(store));
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// LoadStores relies on _map, which the constructor has already created.
			await LoadStores();
			InitMap();
			await TabNavigation.LoadCartCount();
		}

		async void LoadStores_OnToggled(object sender, ToggledEventArgs e)
		{
			await LoadStores();
		}
	}
}
