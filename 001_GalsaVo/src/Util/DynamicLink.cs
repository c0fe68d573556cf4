/*
 * Turns incoming link URIs into in-app navigation in two steps, which share state through
 * TokenStore under the key "deeplinkParams". DynamicLinkTreatment parses a URI on the allowed host
 * into a DynamicLinkNavigation holding a link type and an optional parameter, then saves it.
 * ExceuteDynamicLink later reads that record once, clears it and hands it to
 * DynamicLinkNavigation. Navigation either pushes a page onto the tabbed page's stack or, after a
 * short delay, loads a tab and configures its view model. Several link types first require a valid
 * token, and exceptions in parsing and navigation are logged, not rethrown.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.ViewModels;
using GalsaVo.Views;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.Util
{
	public class DynamicLink
	{
		/// <summary>
		/// Compared against the lowercased host with exact equality, so any other host, including a
		/// subdomain of this one, is ignored.
		/// </summary>
		private const string DeepLinkAllowedHost = "links.example";

		public static async Task DynamicLinkTreatment(Uri uri)
		{
			try
			{
				Logs.Log("DynamicLinkTreatment", uri);
				
				if (uri.Host.ToLower() == DeepLinkAllowedHost && uri.Segments != null)
				{
					var deepLink = new DynamicLinkNavigation();
					// For the path /product/123 the segments are "/", "product/" and "123", so the
					// endpoint is "product" and Segments[2] is "123". A URI with only the root
					// segment throws here; the catch logs it and nothing is saved.
					string endpoint = uri.Segments[1].ToLower().Replace("/", string.Empty);
					// Takes the text before the first '=' of the query, so "?search=abc" gives
					// "search". An empty query gives an empty string.
					string query = uri.Query.Split('=').First().Replace("?", string.Empty).ToLower();

					switch (endpoint)
					{
						case "product":
							deepLink.Type = DynamicLinkType.Product;
							// The raw segment is kept without URL decoding; if more segments
							// follow, it still ends in '/'.
							deepLink.Param = uri.Segments[2];
							break;
						case "products":
							deepLink.Type = GetDeepLinkProductsType(query);
							// Uses the text after the last '=' and URL-decodes it, so
							// "?search=pain%20relief" gives "pain relief". A value that itself
							// contains '=' keeps only its final piece.
							var products = System.Web.HttpUtility.UrlDecode(uri.Query.Split('=').Last());
							deepLink.Param = products;
							break;
						case "event":
							deepLink.Type = DynamicLinkType.Event;
							deepLink.Param = uri.Segments[2];
							break;
						case "events":
							deepLink.Type = DynamicLinkType.Events;
							break;
						case "galnovia":
							deepLink.Type = DynamicLinkType.GalnoVia;
							break;
						case "alliances":
							deepLink.Type = DynamicLinkType.Alliances;
							break;
						case "loyalties":
							deepLink.Type = DynamicLinkType.Loyalties;
							break;
						case "branches":
							deepLink.Type = DynamicLinkType.Branches;
							break;
						case "services":
							deepLink.Type = DynamicLinkType.Services;
							break;
						case "prepaid":
							deepLink.Type = DynamicLinkType.Prepaid;
							break;
						case "reminders":
							deepLink.Type = DynamicLinkType.Reminders;
							break;
						case "categories":
							deepLink.Type = DynamicLinkType.Categories;
							break;
						case "ecommerce":
							deepLink.Type = DynamicLinkType.Ecommerce;
							break;
						case "myaccount":
							deepLink.Type = DynamicLinkType.MyAccount;
							break;
						case "wishlist":
							deepLink.Type = DynamicLinkType.WishList;
							break;
						case "shoppingcart":
							deepLink.Type = DynamicLinkType.ShoppingCart;
							break;
						// Unknown records are still saved, and ExceuteDynamicLink discards them.
						default:
							deepLink.Type = DynamicLinkType.Unknown;
							break;
					}
					// Overwrites any record not yet consumed, so only the latest link is kept.
					await TokenStore.SaveData("deeplinkParams", deepLink);
				}
			}
			catch (Exception ex)
			{
				Logs.Exception(ex);
			}
		}

		public static void ExceuteDynamicLink()
		{
			// The 1.2 second timer fires once because the callback returns false. The work is
			// marshalled to the main thread because it navigates.
			Device.StartTimer(TimeSpan.FromSeconds(1.2), () =>
			   {
				   Device.BeginInvokeOnMainThread(async () =>
				   {
					   var deepLink = await TokenStore.GetData<DynamicLinkNavigation>("deeplinkParams");

					   // Clearing the record before navigating means it is acted on at most once,
					   // even if navigation throws or this method runs again.
					   await TokenStore.SaveData("deeplinkParams", null);

					   if (deepLink != null && deepLink.Type != DynamicLinkType.Unknown)
					   {
						   await DynamicLinkNavigation(deepLink);
					   }
				   });
				   return false;
			   });
		}

		private static async Task DynamicLinkNavigation(DynamicLinkNavigation deepLink)
		{
			try
			{
				//to proceed with a deep linking navigation, is required to activate the Tab containing the page
				//to navigate to, before attempting to navigate, otherwise is not going to work. If the Tab is not
				//activated the navigation will prioritize first the current open page.
				TimeSpan navigateToTabWait = TimeSpan.FromMilliseconds(400);

				switch (deepLink.Type)
				{
					case DynamicLinkType.Product:
						var productService = DependencyService.Get<IProductService>();
						// Navigates to the first product returned for the code. An empty result
						// shows a not-found message page instead.
						var productList = await productService.SearchProductByCode(deepLink.Param);

						if (productList.Count() > 0)
						{
							await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(productList.First()));
						}
						else
						{
							await TabNavigation.TabbedPage.Navigation.PushAsync(new CustomMessagePage(LocalizationResourceManager.Instance["NoProductFound"]));
						}

						break;
					case DynamicLinkType.ProductSearch:
						// The view model fields are set before LoadProductsCommand runs so that
						// the load uses them. The timer callback returns false, so it fires once.
						Device.StartTimer(navigateToTabWait, () =>
						{
							var page = TabNavigation.LoadTab<ItemsPage>();
							page.ViewModel.SearchText = deepLink.Param;
							page.ViewModel.ShowSuggestions = false;
							page.ViewModel.LastNavigatedPage = "HomePageSearch";
							page.ViewModel.LoadProductsCommand.Execute(null);
							return false;
						});
						break;
					case DynamicLinkType.ProductCategory:
						Device.StartTimer(navigateToTabWait, () =>
						{
							var page = TabNavigation.LoadTab<ItemsPage>();
							page.ViewModel.Category = deepLink.Param;
							page.ViewModel.ShowSuggestions = false;
							page.ViewModel.LastNavigatedPage = "CategoriesPageSelected";
							page.ViewModel.LoadProductsCommand.Execute(null);
							return false;
						});
						break;
					case DynamicLinkType.Event:

						// Without a valid token an alert is shown and the method returns, so
						// nothing is pushed. The same guard appears for Events, GalnoVia, Services
						// and ShoppingCart.
						if (!TokenStore.IsValidToken())
						{
							await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginRequired"]);
							return;
						}

						var eventService = DependencyService.Get<IEventsService>();
						var eventResult = await eventService.GetEvent(deepLink.Param);

						// A failed lookup shows the service's messages and skips the checkout
						// page.
						if (!eventResult.Success)
						{
							DisplayAlert.ShowError(eventResult.Messages);
							break;
						}

						await TabNavigation.TabbedPage.Navigation.PushAsync(new EventCheckoutPage(new EventCheckoutViewModel(eventResult.Event)));

						break;
					case DynamicLinkType.Events:

						if (!TokenStore.IsValidToken())
						{
							await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginRequired"]);
							return;
						}

						await TabNavigation.TabbedPage.Navigation.PushAsync(new EventsListPage());

						break;
					case DynamicLinkType.GalnoVia:
						if (!TokenStore.IsValidToken())
						{
							await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginRequired"]);
							return;
						}

						await TabNavigation.TabbedPage.Navigation.PushAsync(new GalnoViaPage());
						break;
					case DynamicLinkType.Alliances:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new AlliancesPage());
						break;
					case DynamicLinkType.Loyalties:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new LoyaltiesPage());
						break;
					case DynamicLinkType.Branches:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new MapPage());
						break;
					case DynamicLinkType.Services:
						if (!TokenStore.IsValidToken())
						{
							await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginRequired"]);
							return;
						}
						// Services and Prepaid open the same page, told apart by the string
						// argument; only Services needs a login.
						await TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Service"));
						break;
					case DynamicLinkType.Prepaid:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new ServicesListPage("Prepaid"));
						break;
					case DynamicLinkType.Reminders:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new RemindersPage());
						break;
					case DynamicLinkType.Categories:
						Device.StartTimer(navigateToTabWait, () =>
						{
							TabNavigation.LoadTab<CategoriesPage>();
							return false;
						});
						break;
					case DynamicLinkType.Ecommerce:
						Device.StartTimer(navigateToTabWait, () =>
						{
							var page = TabNavigation.LoadTab<ItemsPage>();
							page.ViewModel.SearchText = string.Empty;
							page.ViewModel.ShowSuggestions = false;
							// Same load as a product search, but with empty text and IsPromotion
							// set.
							page.ViewModel.IsPromotion = true;
							page.ViewModel.LastNavigatedPage = "HomePageSearch";
							page.ViewModel.LoadProductsCommand.Execute(null);
							return false;
						});
						break;
					case DynamicLinkType.MyAccount:
						Device.StartTimer(navigateToTabWait, () =>
						{
							TabNavigation.LoadTab<Views.Account>();
							return false;
						});
						break;
					case DynamicLinkType.WishList:
						await TabNavigation.TabbedPage.Navigation.PushAsync(new FavoritesPage());
						break;
					case DynamicLinkType.ShoppingCart:
						if (!TokenStore.IsValidToken())
						{
							await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["LoginRequired"]);
							return;
						}
						await TabNavigation.ShowCart(false);
						break;
				}
			}
			catch (Exception ex)
			{
				Logs.Exception(ex);
			}
		}

		/// <summary>
		/// Maps the query key of a products link: "search" and "category" pick the product list
		/// mode. Anything else is Unknown and so never navigates.
		/// </summary>
		private static DynamicLinkType GetDeepLinkProductsType(string query)
		{
			switch (query)
			{
				case "search":
					return DynamicLinkType.ProductSearch;
				case "category":
					return DynamicLinkType.ProductCategory;
				default:
					return DynamicLinkType.Unknown;
			}
		}

		/// <summary>
		/// Maps "alliances" and "loyalty" to their link types and anything else to Unknown.
		/// </summary>
		private static DynamicLinkType GetDynamicLinkAlnotroCartType(string query)
		{
			switch (query)
			{
				case "alliances":
					return DynamicLinkType.Alliances;
				case "loyalty":
					return DynamicLinkType.Loyalties;
				default:
					return DynamicLinkType.Unknown;
			}
		}
	}
}
