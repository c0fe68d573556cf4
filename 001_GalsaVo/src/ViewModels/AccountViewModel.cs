/*
 * Builds the account menu and the signed-in user's name from the stored token. CreateMenu must run
 * before the menu is shown: it refills MenuItemsPrivate from GetSessionMenu, sets IsSession from
 * token validity and, when the token is valid, reads the name from its "unique_name" claim. Most
 * entries push a page in the current navigation, one opens an external URL, and the delete entry
 * runs its own confirmation flow through TabNavigation and IUserService.
 */
using GalsaVo.Util;
using GalsaVo.Views;
using GalsaVo.Services.Abstraction;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        private string name = string.Empty;
        private bool isSession;

        /// <summary>
        /// Filled only by CreateMenu; the view binds to this collection, so it is cleared and
        /// refilled in place rather than replaced.
        /// </summary>
        public ObservableCollection<MainMasterDetailPageMenuItem> MenuItemsPrivate { get; set; }

        public string Name
        {
            get { return name; }
            set
            {
                SetProperty(ref name, value);
            }
        }

        public bool IsSession
        {
            get => isSession;
            set => SetProperty(ref isSession, value);
        }

        public AccountViewModel()
        {
            this.MenuItemsPrivate = new ObservableCollection<MainMasterDetailPageMenuItem>();
        }

        /// <summary>
        /// Clearing first lets CreateMenu be called again, for example after sign-in or sign-out,
        /// without duplicating entries; the same item set is added whether or not the token is
        /// valid.
        /// </summary>
        public void CreateMenu()
        {
            MenuItemsPrivate.Clear();
            IsSession = GalsaVo.Util.TokenStore.IsValidToken();
            foreach (var item in this.GetSessionMenu())
            {
                MenuItemsPrivate.Add(item);
            }

            // Without a valid token Name is left as it was, so a name from an earlier session is
            // not reset here.
            if (GalsaVo.Util.TokenStore.IsValidToken())
            {
                this.Name = GalsaVo.Util.TokenStore.GetClaim("unique_name");
            }
        }

        private MainMasterDetailPageMenuItem[] GetSessionMenu()
        {
            // A new array of new items is built on every call, so each CreateMenu gets fresh
            // instances. Entries carry either a TargetType with ShowInCurrentNavigation,
            // IsExternalUrl with a Url, or a Callback; the last entry is drawn red with white
            // text.
            return new[]
            {

                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserWishList,
                    Title = "Lista de deseos",
                    Key = "UserWishList",
                    Icon = "\uf004",
                    FontSize = 15,
                    TargetType = typeof(FavoritesPage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserWishList,
                    Title = "Historial de búsqueda",
                    Key = "UserHistorySearch",
                    Icon = "\uf002",
                    FontSize = 15,
                    TargetType = typeof(SearchHistoryPage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserOrders,
                    Title = "Mis Pedidos",
                    Key = "UserOrders",
                    Icon = "\uf290",
                    FontSize = 15,
                    TargetType = typeof(OrdersPage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserReminders,
                    Title = "Mis Recordatorios",
                    Key = "UserReminders",
                    Icon = "\uf017",
                    FontSize = 15,
                    TargetType = typeof(RemindersPage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserWishList,
                    Title = "Direcciones de entrega",
                    Key = "UserDeliveryAddress",
                    Icon = "\uf5a0",
                    FontSize = 15,
                    TargetType = typeof(AddressListPage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserWishList,
                    Title = "Datos de facturación",
                    Key = "UserBilling",
                    Icon = "\uf15b",
                    FontSize = 15,
                    IsExternalUrl= true,
                    Url = "https://invoicing.example/autofacturacion_web/home"
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserWishList,
                    Title = "Editar cuenta",
                    Key = "UserEditAccount",
                    Icon = "\uf007",
                    FontSize = 15,
                    TargetType = typeof(ProfilePage),
                    ShowInCurrentNavigation = true
                },
                new MainMasterDetailPageMenuItem
                {
                    Id = (int) MainMasterDetailMenuType.UserDeleteAccount,
                    Title = "Eliminar cuenta",
                    Key = "UserDeleteAccount",
                    BackgroundColor = Color.Red,
                    TextColor = Color.White,
                    Icon = "\uf1f8",
                    FontSize = 15,
                    Callback = async () =>
                    {

                        // Dialog texts come from the localization resources by key, so they follow
                        // the current app language.
                        var DeleteAccountSectionTitle = LocalizationResourceManager.Instance["UserDeleteAccount"];
                        var DeleteAccountSectionMessage = LocalizationResourceManager.Instance["UserDeleteAccountMessage"];
                        var DeleteAccountSectionYes = LocalizationResourceManager.Instance["UserDeleteAccountYes"];
                        var DeleteAccountSectionNo = LocalizationResourceManager.Instance["UserDeleteAccountNo"];

                        // The account is deleted only if the user picks the affirmative button;
                        // cancelling skips straight to the pop below.
                        if (await TabNavigation.DisplayAlert(DeleteAccountSectionTitle, DeleteAccountSectionMessage, DeleteAccountSectionYes, DeleteAccountSectionNo))
                        {
                            var User = DependencyService.Get<IUserService>();
                            var response = await User.DeleteUser();
                            // On a failed response nothing is shown and the session stays, so the
                            // user remains signed in.
                            if (response.Success)
                            {
                                await DisplayAlert.ShowAsync(GalsaVo.Util.LocalizationResourceManager.Instance["UserDeleteAccountConfirm"]);
                                TabNavigation.Logout();

                            }
                        }

                        // Runs on both outcomes, cancelled or confirmed, returning the current tab
                        // to its root page.
                        await TabNavigation.TabbedPage.Navigation.PopToRootAsync();
                    }
                },

            };
        }

    }
}
