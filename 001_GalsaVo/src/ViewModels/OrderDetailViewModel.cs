/*
 * Holds the checkout details shown before an order is placed: the chosen address, billing data and
 * store, plus a contact number, a reference and a promotional code. The constructor keeps
 * references to the cart and payment-method view models. It also takes the cart's current
 * selections by reference, so later reassignments in the cart do not reach this object.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using MoreLinq;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class OrderDetailViewModel : BaseViewModel
    {
        private Address _selectedAddress;
        private Billing _selectedBilling;
        private Store _selectedStore;
        private string _contactNumber;
        private string _optionalReference;
        private string _promotionalCode;

        public CartViewModel CartViewModel { get; set; }
        public CartPaymentMethodViewModel CartPaymentMethodViewModel { get; set; }

        public Address SelectedAddress
        {
            get => _selectedAddress;
            set => SetProperty(ref _selectedAddress, value);
        }


        public Billing SelectedBilling
        {
            get => _selectedBilling;
            set => SetProperty(ref _selectedBilling, value);
        }

        public Store SelectedStore
        {
            get => _selectedStore;
            set => SetProperty(ref _selectedStore, value);
        }

        public string ContactNumber
        {
            get => _contactNumber;
            set => SetProperty(ref _contactNumber, value);
        }

        public string OptionalReference
        {
            get => _optionalReference;
            set => SetProperty(ref _optionalReference, value);
        }

        public string PromotionalCode
        {
            get => _promotionalCode;
            set => SetProperty(ref _promotionalCode, value);
        }

        /// <summary>
        /// cartViewModel must not be null, since its SelectedAddress, SelectedStore and
        /// SelectedBilling are read right away.
        /// </summary>
        public OrderDetailViewModel(CartViewModel cartViewModel, CartPaymentMethodViewModel cartPaymentMethodViewModel)
        {
            CartViewModel = cartViewModel;
            CartPaymentMethodViewModel = cartPaymentMethodViewModel;

            // The selections are taken once here; afterwards they change only through this class's
            // own setters, each of which raises a notification.
            SelectedAddress = cartViewModel.SelectedAddress;
            SelectedStore = cartViewModel.SelectedStore;
            SelectedBilling = cartViewModel.SelectedBilling;
        }
    }
}
