/*
 * Code-behind for a Xamarin.Forms page where the user splits the cart total among online sources
 * (bank card, employee credit, GalnoVia balance) or picks an offline method with a money or
 * terminal sub-option. OnAppearing reads a stored card number and the last saved split from
 * TokenStore, then runs the view model's credit-load commands. The view model's credit-loaded
 * events then write the saved split back into checkboxes and amounts, and OnDisappearing saves the
 * current amounts under the same key. Checkbox handlers keep the online and offline groups apart
 * and set PaymentOption and SubPaymentOption on the shared CartViewModel, and the commit button
 * checks limits and totals before navigating.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using GalsaVo.ViewModels;
using GalsaVo.Util;
using GalsaVo.Controls.ui;
using GalsaVo.Model.Transport;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPaymentMethodPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and also used as BindingContext, so XAML bindings and these
        /// handlers read and write the same amounts and flags.
        /// </summary>
        private CartPaymentMethodViewModel _vm;
        /// <summary>
        /// Split read from TokenStore in OnAppearing; stays null when nothing was saved, in which
        /// case the credit-loaded handlers leave the current selection untouched.
        /// </summary>
        private LastPaymentAmounts _lastPaymentAmount;

        /// <summary>
        /// Event subscriptions happen here, once per page instance, rather than in OnAppearing,
        /// which runs each time the page shows again.
        /// </summary>
        public CartPaymentMethodPage(CartViewModel cartViewModel)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(false);

            BindingContext = _vm = new CartPaymentMethodViewModel(cartViewModel);

            _vm.IsBusy = true;
            // Raised by the view model after the matching credit load; the handlers restore the
            // saved split once the credit values are available.
            _vm.AlnotroCreditLoaded += _vm_AlnotroCreditLoaded;
            _vm.CollaboratorCreditLoaded += _vm_CollaboratorCreditLoaded;

            TabNavigation.SetupBackButton(this);
        }
        
        /// <summary>
        /// Being async void, nothing waits for this method: the steps after each await run later,
        /// while the page is already on screen.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            _vm.IsBusy = true;

            string cardNumber = await TokenStore.GetData<string>("cardnumber");
            // A non-empty stored card number is what enables the GalnoVia option and decides which
            // credit loads run below.
            _vm.HasGalnoVia = !String.IsNullOrEmpty(cardNumber);

            // The saved split has to be read before the credit load commands below run, because
            // the CollaboratorCreditLoaded and AlnotroCreditLoaded handlers read _lastPaymentAmount
            // when they fire.
            _lastPaymentAmount = await TokenStore.GetData<LastPaymentAmounts>("LastOnlineMethodSaved");

            // Employee with a card runs the combined load; anyone else loads collaborator credit,
            // and a non-employee with a card also loads Alnotro credit. For example, an employee
            // without a card gets only LoadCollaboratorCreditCommand.
            if (_vm.IsEmployee && _vm.HasGalnoVia)
            {
                _vm.LoadCollaboratorAndAlnotroCreditCommand.Execute(null);
            }
            else
            {
                _vm.LoadCollaboratorCreditCommand.Execute(null);
            }

            if (!_vm.IsEmployee && _vm.HasGalnoVia)
            {
                _vm.LoadAlnotroCreditCommand.Execute(null);
            }

            // Pickup orders hide the offline section entirely.
            if (_vm.CartViewModel.IsPickup)
            {
                OfflineSectionGrid.IsVisible = false;
                OfflineBoxView.IsVisible = false;
            }
        }

        /// <summary>
        /// Also runs when the commit button pushes the billing or order page on top, so the split
        /// in place at that moment is what the next OnAppearing restores.
        /// </summary>
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();


            await TokenStore.SaveData(
                "LastOnlineMethodSaved",
                new LastPaymentAmounts() {
                    BankCardAmount = _vm.BankCardAmount,
                    EmployeeCardAmount = _vm.EmployeeCardAmount,
                    GalnoViaAmount = _vm.GalnoViaAmount
                }
            );
        }

        /// <summary>
        /// Fallback for a saved split whose three amounts are all zero: select online with the bank
        /// card covering the whole total. For example, a saved 0/0/0 with a cart total of 250 gives
        /// BankCardAmount 250 and clears the offline sub-option; a null split is left alone.
        /// </summary>
        private void validateIfSavedPaymentsIsEmpy ()
        {
            if (_lastPaymentAmount != null && _lastPaymentAmount.BankCardAmount == 0 && _lastPaymentAmount.EmployeeCardAmount == 0 && _lastPaymentAmount.GalnoViaAmount == 0)
            {
                OnlineCheckbox.IsChecked = true;
                _vm.IsBankCardSelected = true;
                BankCardSelectedCheckbox.IsChecked = true;

                OfflineCheckbox.IsChecked = false;
                OffMoneyCheck.IsChecked = false;
                OffTerminalCheck.IsChecked = false;

                _vm.BankCardAmount = _vm.CartViewModel.Total;

                _vm.CartViewModel.SubPaymentOption = null;
            }
        }

        /// <summary>
        /// Passing true selects the offline group and both sub-options; false selects only the
        /// online checkbox and clears all offline boxes.
        /// </summary>
        private void CheckOfflineSection(bool check)
        {
            OnlineCheckbox.IsChecked = !check;
            OfflineCheckbox.IsChecked = check;
            OffMoneyCheck.IsChecked = check;
            OffTerminalCheck.IsChecked = check;
        }

        /// <summary>
        /// Restores the bank card and employee amounts, where a saved amount of zero deselects that
        /// source, then applies the all-zero fallback and switches to the online group.
        /// </summary>
        private void _vm_CollaboratorCreditLoaded(object sender, EventArgs e)
        {
            if (_lastPaymentAmount != null)
            {
                _vm.IsBankCardSelected = _lastPaymentAmount.BankCardAmount > 0;
                BankCardSelectedCheckbox.IsChecked = _vm.IsBankCardSelected;
                _vm.BankCardAmount = _lastPaymentAmount.BankCardAmount;

                _vm.IsEmployeeCardSelected = _lastPaymentAmount.EmployeeCardAmount > 0;
                _vm.EmployeeCardAmount = _lastPaymentAmount.EmployeeCardAmount;
                
                validateIfSavedPaymentsIsEmpy();
				CheckOfflineSection(false);

			}
        }

        /// <summary>
        /// Same restore as the collaborator handler, but for GalnoVia, whose checkbox is also set.
        /// When both events fire, the bank card values are written twice with the same saved
        /// numbers.
        /// </summary>
        private void _vm_AlnotroCreditLoaded(object sender, EventArgs e)
        {
            _vm.IsBusy = true;

            if (_lastPaymentAmount != null)
            {
                _vm.IsBankCardSelected = _lastPaymentAmount.BankCardAmount > 0;
                BankCardSelectedCheckbox.IsChecked = _vm.IsBankCardSelected;
                _vm.BankCardAmount = _lastPaymentAmount.BankCardAmount;

                _vm.IsGalnoViaSelected = _lastPaymentAmount.GalnoViaAmount > 0;
                UseAlnotro.IsChecked = _vm .IsGalnoViaSelected;
                _vm.GalnoViaAmount = _lastPaymentAmount.GalnoViaAmount;
                
                validateIfSavedPaymentsIsEmpy();
				CheckOfflineSection(false);

			}

        }

        /// <summary>
        /// Checks run in order and the first failure shows its alert and stops the commit; nothing
        /// is pushed unless all pass.
        /// </summary>
        async void CommitButton_Clicked(object sender, System.EventArgs e)
        {

            if (!_vm.IsOnlinePayment && !_vm.IsOfflinePayment)
            {
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["MustSelectPaymentMethod"]);
                return;
            }

            if (_vm.IsOnlinePayment)
            {
                // The requested GalnoVia amount may not exceed the loaded Alnotro credit; the
                // alert shows the requested amount formatted as currency.
                if (_vm.IsGalnoViaSelected && _vm.GalnoViaAmount > _vm.AlnotroCredit)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(
                        string.Format(LocalizationResourceManager.Instance["AlnotroAmountLimit"], string.Format("{0:C}", _vm.GalnoViaAmount)));
                    return;
                }

                // Each selected source must still be positive after Money.FixNoCents.
                if (_vm.IsGalnoViaSelected && Money.FixNoCents(_vm.GalnoViaAmount) <= 0)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AmountLimit"]);
                    return;
                }

                if (_vm.IsEmployeeCardSelected && _vm.EmployeeCardAmount > _vm.CollaboratorCredit)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(
                        string.Format(LocalizationResourceManager.Instance["CreditAmountLimit"], string.Format("{0:C}", _vm.EmployeeCardAmount)));
                    return;
                }

                if (_vm.IsEmployeeCardSelected && Money.FixNoCents(_vm.EmployeeCardAmount) <= 0)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AmountLimit"]);
                    return;
                }

                if (_vm.IsBankCardSelected && Money.FixNoCents(_vm.BankCardAmount) <= 0 )
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AmountLimit"]);
                    return;
                }


                // The online amounts must add up exactly to the cart total after Money.FixNoCents.
                // For example, a total of 100 with OnlineTotalAmount 80 shows the expected amount
                // 20, taken from the values before FixNoCents.
                if (Money.FixNoCents(_vm.CartViewModel.Total) - Money.FixNoCents( _vm.OnlineTotalAmount) != 0)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(
                        string.Format(LocalizationResourceManager.Instance["ExpectedAmount"], string.Format("{0:C}", (_vm.CartViewModel.Total - _vm.OnlineTotalAmount))));
                    return;
                }


            }

 
            // Runs for offline payments too, checking the checkboxes themselves rather than the
            // view model flags.
            if (!ValidateInputs())
            {
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["MustSelectPaymentMethod"]);
                return;
            }

            // With billing on, the flow goes to the billing page, which receives the cart and this
            // view model and goes on to the order summary. Otherwise it goes straight to the order
            // summary, which also receives this view model.
            if (_vm.CartViewModel.WithBilling)
            {
                await Navigation.PushAsync(new CartBillingPage(_vm.CartViewModel, _vm));
            }
            else
            {
                await Navigation.PushAsync(new OrderDetailPage(_vm.CartViewModel, _vm));
            }
        }

        /// <summary>
        /// Fails when the offline box is checked along with any online box, or the online box along
        /// with any offline box; anything else passes, including nothing checked.
        /// </summary>
        private bool ValidateInputs()
        {
            if (OfflineCheckbox.IsChecked)
            {
                if (OnlineCheckbox.IsChecked || BankCardSelectedCheckbox.IsChecked || UseAlnotro.IsChecked || UseEmployee.IsChecked)
                {
                    return false;
                }
            }
            if (OnlineCheckbox.IsChecked)
            {
                if (OfflineCheckbox.IsChecked || OffMoneyCheck.IsChecked || OffTerminalCheck.IsChecked)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checking the bank card on its own gives it the full total; if employee or GalnoVia is
        /// already checked, the amount is left for the user to split.
        /// </summary>
        private void BankCardSelectedCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        { 
            if ((sender as CheckBox).IsChecked)
            {
                if (UseEmployee.IsChecked)
                {
                    return;
                }


                if (UseAlnotro.IsChecked)
                {
                    return;
                }

                // if we select bank card, we must assign the total value
                BankCardSelectedCheckbox.IsChecked = true;
                _vm.BankCardAmount = _vm.CartViewModel.Total;

            }
        }

        /// <summary>
        /// Refuses the check when no Alnotro credit is loaded: unchecking the box raises this
        /// handler again with IsChecked false, which does nothing.
        /// </summary>
        private void AlnotroPaymentOptionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox.IsChecked)
            {
                if (_vm.AlnotroCredit <= 0)
                {
                    checkBox.IsChecked = false;
                    GalsaVo.Util.DisplayAlert.ShowError(LocalizationResourceManager.Instance["NoAlnotroAmount"]);
                    return;
                }

                // The checkbox tag becomes the cart's PaymentOption, which the offline sub-option
                // handler compares against.
                string paymentTag = checkBox.GetTag();
                _vm.CartViewModel.PaymentOption = paymentTag;

                if (_vm.CartViewModel.PaymentOption == "galnovia")
                {
                    OffMoneyCheck.IsChecked = false;
                    OffTerminalCheck.IsChecked = false;
                    SubPaymentOptionCheckbox_CheckedChanged(OffMoneyCheck, new EventArgs());
                    
                }
                else
                {
                    OffMoneyCheck.IsChecked = false;
                    OffTerminalCheck.IsChecked = false;
                    _vm.CartViewModel.SubPaymentOption = null;
                }
            }
        }

        /// <summary>
        /// Mirrors the GalnoVia handler for employee credit, rejecting the check when collaborator
        /// credit is zero or less.
        /// </summary>
        private void EmployeePaymentOptionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox.IsChecked)
            {
                if (_vm.CollaboratorCredit <= 0)
                {
                    checkBox.IsChecked = false;
                    GalsaVo.Util.DisplayAlert.ShowError(LocalizationResourceManager.Instance["NoCreditAmount"]);
                    return;
                }

                string paymentTag = checkBox.GetTag();
                _vm.CartViewModel.PaymentOption = paymentTag;

                if (_vm.CartViewModel.PaymentOption == "employeecard")
                {
                    OffMoneyCheck.IsChecked = false;
                    OffTerminalCheck.IsChecked = false;
                    SubPaymentOptionCheckbox_CheckedChanged(OffMoneyCheck, new EventArgs());
                    
                }
                else
                {
                    OffMoneyCheck.IsChecked = false;
                    OffTerminalCheck.IsChecked = false;
                    _vm.CartViewModel.SubPaymentOption = null;
                }
            }
        }

        /// <summary>
        /// Top-level online/offline switch; only the newly checked box acts, so unchecking raises
        /// no changes here.
        /// </summary>
        private void PaymentOptionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox.IsChecked)
            {
                string paymentTag = checkBox.GetTag();
                _vm.CartViewModel.PaymentOption = paymentTag;
                

                if (_vm.CartViewModel.PaymentOption == "offline")
                {
                    // Offline clears every online checkbox and zeroes all three amounts, so no
                    // split survives into the order.
                    OnlineCheckbox.IsChecked = false;
                    BankCardSelectedCheckbox.IsChecked = false;
                    UseEmployee.IsChecked = false;
                    UseAlnotro.IsChecked = false;

                    _vm.BankCardAmount = 0;
                    _vm.GalnoViaAmount = 0;
                    _vm.EmployeeCardAmount = 0;


                    OffMoneyCheck.IsChecked = true;
                    // Called directly because setting IsChecked to a value it already has raises
                    // no change event; with PaymentOption already "offline" this stores the money
                    // tag as SubPaymentOption.
                    SubPaymentOptionCheckbox_CheckedChanged(OffMoneyCheck, new EventArgs());
                    

                }
                else
                {
                    // Online starts with the bank card covering the whole total and no offline
                    // sub-option.
                    OfflineCheckbox.IsChecked = false;
                    OffMoneyCheck.IsChecked = false;
                    OffTerminalCheck.IsChecked = false;
                    BankCardSelectedCheckbox.IsChecked = true;

                    _vm.BankCardAmount = _vm.CartViewModel.Total;
                    _vm.CartViewModel.SubPaymentOption = null;
                }
            }

        }

        /// <summary>
        /// Sub-options only take effect while PaymentOption is "offline"; the two sub-option boxes
        /// clear each other so at most one tag is stored.
        /// </summary>
        private void SubPaymentOptionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;

            if (checkBox.IsChecked)
            {
                if (_vm.CartViewModel.PaymentOption == "offline")
                {
                    string subPaymentTag = checkBox.GetTag();
                    _vm.CartViewModel.SubPaymentOption = subPaymentTag;

                    if (subPaymentTag == "offline_efectivo")
                    {
                        OffTerminalCheck.IsChecked = false;
                    }

                    if (subPaymentTag == "offline_terminal")
                    {
                        OffMoneyCheck.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Turning billing off also clears any selected billing, so later pages get none.
        /// </summary>
        private void YesBilling_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            RadioButton checkSelected = sender as RadioButton;

            _vm.CartViewModel.WithBilling = checkSelected.IsChecked;

            if (!_vm.CartViewModel.WithBilling)
                _vm.CartViewModel.SelectedBilling = null;

        }

        /// <summary>
        /// Limits the typed amount to two decimals. For "12.345", 6 - 1 - 2 = 3 &gt; 2, so the text
        /// becomes "12.34"; setting Text raises this handler again, where the check now fails. Only
        /// "." is treated as the decimal separator.
        /// </summary>
        void BankCardAmountEntry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (e.NewTextValue.Contains(".") &&
                e.NewTextValue.Length - 1 - e.NewTextValue.IndexOf(".") > 2)
            {
                string newValue = e.NewTextValue.Substring(0, e.NewTextValue.IndexOf(".") + 2 + 1);
                BankCardAmountEntry.Text = newValue;
                BankCardAmountEntry.SelectionLength = newValue.Length;
            }
        }
        /// <summary>
        /// Leaves the payment flow by popping the tabbed page's navigation stack back to its root.
        /// </summary>
        async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            await TabNavigation.TabbedPage.Navigation.PopToRootAsync();
        }
    }
}
