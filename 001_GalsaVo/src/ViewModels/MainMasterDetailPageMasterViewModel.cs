/*
 * Builds the side menu of the master-detail shell and tracks whether a user session is active.
 * CreateMenu rebuilds MenuItemsPublic from a fixed item table, keeping only items whose IsVisible
 * flag is set. The login and logout entries take that flag from the token state. CreateMenu then
 * refreshes IsSession, which notifies through this class's own SetProperty and PropertyChanged
 * event. The language entry's callback rebuilds the menu, saves the stored language through the
 * user service, may show a popup and reloads the card amount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using GalsaVo.Views;
using GalsaVo.Util;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;

namespace GalsaVo.ViewModels
{
    public class MainMasterDetailPageMasterViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private bool isSession;

        /// <summary>
        /// Holds only the items CreateMenu let through; it is cleared and refilled on every call
        /// rather than replaced, so bindings to this instance stay valid.
        /// </summary>
        public ObservableCollection<MainMasterDetailPageMenuItem> MenuItemsPublic { get; set; }

        public bool IsSession
        {
            get => isSession;
            set => SetProperty(ref isSession, value);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs by the default equality
        /// comparer; onChanged runs after the store and before the notification. The result says
        /// whether a change happened, so setting IsSession to true twice notifies only once.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;
            backingStore = value; onChanged?.Invoke();
            OnPropertyChanged(propertyName); return true;
        }

        public MainMasterDetailPageMasterViewModel()
        {
            MenuItemsPublic = new ObservableCollection<MainMasterDetailPageMenuItem>();
        }

        public void CreateMenu()
        {
            MenuItemsPublic.Clear();
            // Token validity decides which of the login and logout entries come back visible from
            // GetBaseMenu.
            var isAuthenticated = TokenStore.IsValidToken();
            var baseMenu = GetBaseMenu(isAuthenticated);
            foreach (var item in baseMenu)
            {
                // The login and logout entries set IsVisible from opposite values of inSession, so
                // exactly one of those two is added.
                if (item.IsVisible) 
                    MenuItemsPublic.Add(item);
            }

            // The token is checked again here, so IsSession reflects the state at the end of the
            // rebuild.
            IsSession = TokenStore.IsValidToken();
        }

        /// <summary>
        /// Forwards the language code to the user service; any failure propagates to the awaiting
        /// caller.
        /// </summary>
        public async Task SaveLanguage(string language)
        {
            await _userService.SaveLanguage(language);
        }

        #region Menu Base
        /// <summary>
        /// Returns a fresh array on every call, so callbacks and resource lookups are created anew
        /// each time; inSession affects only the visibility of the login and logout entries. The
        /// CyanBlue lookups use the application resource indexer, which throws if that key is
        /// missing.
        /// </summary>
        private MainMasterDetailPageMenuItem[] GetBaseMenu(bool inSession)
        {
            return new MainMasterDetailPageMenuItem[]
            {
                new MainMasterDetailPageMenuItem
                {
                    Id = 0,
                    Title = "Sucursales",
                    Key = "MenuBranches",
                    TargetType = typeof(MapPage),
                    Icon = "menusucursales.png",
                    ShowInPush = true,
                    BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["CyanBlue"],
                    BorderSize = 4
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = 1,
                    Title = "Ofertas",
                    Key = "MenuOffers",
                    TargetType = typeof(HomePage),
                    Icon = "menuofertas.png",
                    ShowInTabs = true,
                    Callback = () =>
                    {
                       // The offers entry switches to the items tab, marks its view model as a
                       // promotion listing and then runs the product load, so the flag is already
                       // in place when LoadProductsCommand executes.
                       var itemsPage =  TabNavigation.LoadTab<ItemsPage>();
                        itemsPage.ViewModel.IsPromotion = true;
                        itemsPage.ViewModel.LoadProductsCommand.Execute(null);
                    }
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = 2,
                    Title = "Tarjeta Cliente",
                    Key = "MenuGalnoVia",
                    TargetType = typeof(GalnoViaPage),
                    Icon = "menutarjetaroma.png",
                    IconSize = 24,
                    RequireLogin = true,
                    ShowInPush = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = 3,
                    Title = "Servicios",
                    Key = "MenuServices",
                    TargetType = typeof(ServicesPage),
                    Icon = "menuservicios.png",
                    RequireLogin = true,
                    ShowInPush = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = 4,
                    Title = "Contacto",
                    Key = "MenuCallUs",
                    TargetType = typeof(AboutPage),
                    Icon = "menucontacto.png",
                    ShowInPush = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = 5,
                    Title = "Política de venta",
                    Key = "MenuSalesPolicy",
                    IsExternalUrl = true,
                    Icon = "menupoliticas.png",
                    Url = "https://pharmacy.example/es_mx/faqs/",
                    BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["CyanBlue"],
                    BorderSize = 4
                },
                // Change Language
                new MainMasterDetailPageMenuItem
                {
                    Id = 6,
                    Title = "Cambiar idioma",
                    Key = "ChangeLanguage",
                    TargetType = typeof(HomePage),
                    Icon = "menuidiomaing.png",
                    Icon2 = "menuidiomaesp.png",
                    IconSize = 28,
                    IsLangugageChanged = true,
                    Callback = async () =>
                    {
                        // The menu is rebuilt first; the language code is then read from the token
                        // store, blocking on .Result, and falls back to "es" when nothing is
                        // stored.
                        CreateMenu();

                        string language = ((string)TokenStore.GetData<string>("LanguageKey").Result ?? "es");

                        await SaveLanguage(language);

                        // Only an "en" value opens the price alert popup, and that push is awaited
                        // before the card amount reloads.
                        if (language == "en")
                        {
                            await PopupNavigation.Instance.PushAsync(new PriceAlertPopupPage(), true);
                        }

                        await TabNavigation.LoadGalnoViaAmount();
                    }
                },
                // Login
                new MainMasterDetailPageMenuItem
                {
                    Id = 6,
                    Title = "Iniciar sesión",
                    Key = "RegisterLogin",
                    TargetType = typeof(LoginPage),
                    Icon = "menusesioniniciar.png",
                    IsVisible = !inSession,
                    ShowInPush = true,
                    IsEndMenu = true
                },
                // LogOut
                new MainMasterDetailPageMenuItem
                {
                    Id = 8,
                    Title = "Cerrar Sesión",
                    Key = "MenuExit",
                    TargetType = typeof(HomePage),
                    Icon = "menusesioncerrar.png",
                    IsVisible = inSession,
                    IsEndMenu = true,
                    Callback = () => TabNavigation.Logout()
                }
            };
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; SetProperty passes the name it captured from
        /// the calling property.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
