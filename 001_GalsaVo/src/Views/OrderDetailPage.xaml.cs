using GalsaVo.Controls;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using MoreLinq;
using Plugin.Calendars.Abstractions;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Internals.Profile;

namespace GalsaVo.Views
{
    public partial class OrderDetailPage : ContentPage
    {
        OrderDetailViewModel _viewModel;
        CartViewModel _cartViewModel;
        ScheduledHour SelectedScheduleHour;
        Action<bool> Callback;
        private ICartService _cartService => DependencyService.Get<ICartService>();
        private IFirebaseAnalyticsService _analyticsService => DependencyService.Get<IFirebaseAnalyticsService>();

        public OrderDetailPage(CartViewModel cartViewModel, CartPaymentMethodViewModel cartPaymentMethodViewModel)
        {
            InitializeComponent();
            BindingContext = _viewModel = new OrderDetailViewModel(cartViewModel, cartPaymentMethodViewModel);
            _cartViewModel = cartViewModel;
            Callback = cartViewModel.FinishCheckout;
            TabNavigation.SetupBackButton(this);
            NavigationPage.SetHasBackButton(this, true);
            // The slot chosen on ScheduledOrdersPage arrives through this message and is mirrored
            // into the cart view model so it survives this page being recreated.
            MessagingCenter.Subscribe<ScheduledOrdersPage, ScheduledHour>(this, "ScheduledHours", GetSelectedScheduledHourOrderDetailPage);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();            
            CommitButton.IsEnabled = true;
            
            // Restores a slot picked earlier from the cart view model; a null value there leaves
            // any slot already received by message untouched.
            if (this._cartViewModel.SelectedSheduledHour != null)
            {
                SelectedScheduleHour = this._cartViewModel.SelectedSheduledHour;
                Logs.Log("Seteo de SelectedScheduleHour en ctrolador", SelectedScheduleHour.HourString);
            }
        }
        
        private void GetSelectedScheduledHourOrderDetailPage(Page page, ScheduledHour arg)
        {
            SelectedScheduleHour = arg;
            this._cartViewModel.SelectedSheduledHour = SelectedScheduleHour;
            Logs.Log("Seteo de SelectedScheduleHour en GetSelectedScheduledHour", SelectedScheduleHour.HourString);
           
        }

        async void AddPaymentButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new RegisterBankCardPage());
        }
        
        async void AddAddressButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new RegisterAddressStep1Page())
            {
                BarBackgroundColor = Color.FromHex("11377E")
            });
        }

        async void AddBillingButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new RegisterBilling());
        }

        /// <summary>
        /// Disables the button before awaiting so a second tap cannot submit the same cart twice;
        /// IsBusy also blocks the hardware back button while the order is in flight.
        /// </summary>
        async void CommitButton_Clicked(object sender, EventArgs e)
        {
            _viewModel.IsBusy = true;
            CommitButton.IsEnabled = false;
            await CreateOrder(null, null);
        }

        /// <summary>
        /// Returning true consumes the back press, so navigation back is only possible when no
        /// order is being submitted.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return _viewModel.IsBusy;
        }
        
        // CommitOrder is another app's order flow (CartItemToOrderAdapter, NewOrder, CongratulationsPage,
        // WebViewPaymentPage, ... exist nowhere here), left out of the build; this app's flow is
        // CreateOrder in OrderDetailPage.CreateOrder.xaml.cs.
#if OTHER_APP_COMMIT_ORDER
        async Task CommitOrder(OrderFailPopupViewModel orderFailModel = null, CreateOrderResponse lastResponse = null)
        {
            var order = new CartItemToOrderAdapter().Adapt(this._cartViewModel);
            var states = this._cartViewModel.StateSelected.IdState;
            var orderMergued = order;
            // Without a chosen slot the adapted order is sent as is; with one, the slot is merged
            // into a new order object.
            if (SelectedScheduleHour != null) orderMergued = new OrderMergAdapter().Adapt(order, SelectedScheduleHour);
            
            // Must run after the merge so the payment flags are set on the object that is actually
            // submitted.
            SetupPaymentMethod(orderMergued);

            var navParam = new NavigationParameter
            {
                NextPage = NavigationParameter.PageType.Cart,
                Order = lastResponse?.data.order,
                OrderResult = lastResponse,
                OrderFailModel = orderFailModel,
            };

            var res = await NewOrder.CreateNew(orderMergued, null);



            // Everything in this callback runs only on a successful order result; the cart is
            // cleared and analytics recorded only after the server has assigned an order id.
            await res.HandleResult(Navigation, async response =>
            {
                var result = await _cartService.ApplyCoupon(new[]
                {
                    new TransactionResultStatus
                    {
                            Status = response.DisplayMessage,
                            ReferenceId = System.Convert.ToInt32(response.data.order.id),
                    }
                });

                if (result.IsSuccess)
                {
                    // Stamps the current user on every returned transaction before clearing, so
                    // the clear applies to this user's cart entries.
                    result.Data = result.Data.Select(x => { x.UserId = AccountData.CurrentUser.id; return x; }).ToArray();

                    _cartService.ClearCartTransaction(result.Data);
                }

                var odrResult = response.data.order;
                _analyticsService.TrackEvent(FirebaseEvent.PurchaseFinish, new Dictionary<string, string>
                {
                    [FirebaseEvent.OrderChehouteId] = odrResult.Id.ToString(),
                    [FirebaseEvent.OrderClipSerial] = odrResult.NumeroSerie,
                    [FirebaseEvent.OrderPaymentType] = _viewModel.CartPaymentMethodViewModel.IsOfflinePayment
                                            ? "Contra entrega"
                                            : _viewModel.CartPaymentMethodViewModel.IsBankCardSelected
                                            ? odrResult.MpStatus
                                            : "N/A",
                    [FirebaseEvent.OrderPaymentStatus
                    ] = odrResult.MpStatusDetail,
                });

                // Re-enabled here because a successful commit does not return to OnAppearing
                // before the user may retry from this page.
                CommitButton.IsEnabled = true;
                //NewOrder - Variable de control para saber si es orden nueva o se reintenta luego de un error
                CartViewModel.NewOrder = false;
                CartViewModel.OrderPaymentCompleted = true;

                // Offline and card-less payments go straight to the confirmation page; online
                // payments need the web payment page to finish first.
                if (!_viewModel.CartPaymentMethodViewModel.IsOnlinePayment)
                {
                    var userId = _viewModel.UserViewModel.User.id;
                    if (SelectedScheduleHour == null)
                    {
                        _viewModel.CartViewModel.ResetCartAndSetOrder(response.data);
                        var naviPage = new CongratulationsPage(userId);
                        await Navigation.PushAsync(naviPage);
                    }
                    else
                    {
                        _viewModel.CartViewModel.ResetCartAndSetOrder(response.data);
                        var naviPage = new CongratulationsPage(userId);
                        await Navigation.PushAsync(naviPage);
                    }
                }
                else
                {
                    var shippingType = ShippingData.GetShippingTypeFromGalsaVo();
                    var delType = _viewModel.CartViewModel.SetupShippingType(shippingType);
                    var postalCode = AddressData.GetPostalCode();

                    var userId = _viewModel.UserViewModel.User.id;
                    // Sent before pushing the payment page so the congratulations flow already
                    // holds the order, schedule, shipping type and postal code when the payment
                    // page returns.
                    MessagingCenter.Send(this, "BackToCongratsPage", new
                    {
                        ParameterUserId = userId,
                        Order = response.data.order,
                        SelSchedule = SelectedScheduleHour,
                        ShippingType = delType,
                        PostalCode = postalCode
                    });
                    await Navigation.PushAsync(new WebViewPaymentPage(response.data.order.id, _viewModel.CartViewModel));                    
                }
            });
        }
#endif

        void SetupPaymentMethod(CreateOrder order)
        {
            order.IsPayCredit = _viewModel.CartPaymentMethodViewModel.IsEmployeeCardSelected;
            order.IsPayDelivery = _viewModel.CartPaymentMethodViewModel.IsOfflinePayment;
            // Cash on delivery is identified by the sub-option string "offline_efectivo"; any
            // other value leaves the flag false.
            order.IsCashInPostDelivery = _viewModel.CartViewModel.SubPaymentOption=="offline_efectivo";
            order.IsOnlinePayment = _viewModel.CartPaymentMethodViewModel.IsBankCardSelected;
            order.IsPayGalnoVia = _viewModel.CartPaymentMethodViewModel.IsGalnoViaSelected;

            // Amounts are copied per method so a split payment keeps the bank card, Alnotro card
            // and employee credit portions separate.
            order.BankCardAmount = _viewModel.CartPaymentMethodViewModel.BankCardAmount;
            order.GalnoViaAmount = _viewModel.CartPaymentMethodViewModel.GalnoViaAmount;
            order.CreditAmount = _viewModel.CartPaymentMethodViewModel.EmployeeCardAmount;
        }
    }
}
