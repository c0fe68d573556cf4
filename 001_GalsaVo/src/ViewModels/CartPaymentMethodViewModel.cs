/*
 * Backs the cart's payment step, where the order total can be split across a bank card, a GalnoVia
 * card and an employee card. Each source has a selected flag and an amount. OnlineTotalAmount sums
 * the selected amounts, and OnlineTotalDifference shows what remains of CartViewModel.Total. Three
 * commands load the collaborator credit, the Alnotro credit, or both in turn, and each load raises
 * its own event.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CartPaymentMethodViewModel : BaseViewModel
    {

        public CartPaymentMethodViewModel(CartViewModel cartViewModel)
        {
            this.CartViewModel = cartViewModel;
            LoadAlnotroCreditCommand = new Command(async () => await ExecuteLoadAlnotroCreditCommand());
            LoadCollaboratorAndAlnotroCreditCommand = new Command(async () => await ExecuteCollaboratorAndAlnotroCreditCommand());
            LoadCollaboratorCreditCommand = new Command(async () => await ExecuteCollaboratorCommand());

            // The bank card starts selected and covering the whole cart total, so with no other
            // input the remaining difference is zero.
            this.BankCardAmount = cartViewModel.Total;
        }

        private async Task ExecuteCollaboratorCommand()
        {
            this.IsBusy = true;
            var result = await _userService.GetCollaboratorCredit();

            // A null result leaves the previous credit in place. Otherwise the value is rounded
            // down through Round.Amount with Configuration.DefaultRoundDecimal.
            if (result != null)
                this.CollaboratorCredit = GalsaVo.Util.Round.Amount(result.Result, Configuration.DefaultRoundDecimal, Round.Type.Down);

            // CollaboratorCredit is an auto-property, so its change is raised here by hand. The
            // loaded event fires even when the result was null.
            this.OnPropertyChanged(nameof(CollaboratorCredit));

            this.CollaboratorCreditLoaded?.Invoke(this, new EventArgs());

            this.IsBusy = false;
        }

        private async Task ExecuteLoadAlnotroCreditCommand()
        {
            this.IsBusy = true;

            this.AlnotroCredit = await GalsaVo.Util.GalnoVia.GetTorvoVel();
               
            this.OnPropertyChanged(nameof(AlnotroCredit));
            this.AlnotroCreditLoaded?.Invoke(this, new EventArgs());

            this.IsBusy = false;
        }

        private async Task ExecuteCollaboratorAndAlnotroCreditCommand()
        {
            // The two loads run one after the other, so IsBusy drops to false briefly between
            // them.
            await this.ExecuteCollaboratorCommand();
            await this.ExecuteLoadAlnotroCreditCommand();
        }

        public CartViewModel CartViewModel { get; private set; }

        private bool _isOnlinePayment = true;
        public bool IsOnlinePayment
        {
            get => _isOnlinePayment;
            set => SetProperty(ref _isOnlinePayment, value);
        }


        private bool _isOfflinePayment = false;
        public bool IsOfflinePayment
        {
            get => _isOfflinePayment;
            set => SetProperty(ref _isOfflinePayment, value);
        }

        private bool _hasCard;
        public bool HasGalnoVia
        {
            get => _hasCard;
            set => SetProperty(ref _hasCard, value);
        }


        private bool _isBankCardSelected = true;
        public bool IsBankCardSelected
        {
            get => _isBankCardSelected;
            set 
            { 
                // The totals depend on this flag, so they are re-announced on every set, even when
                // SetProperty reports no change.
                SetProperty(ref _isBankCardSelected, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));

                // Deselecting zeroes the amount, so selecting again later starts from 0 rather
                // than the old value. The amount setter then notifies the totals again.
                if (!value)
                    this.BankCardAmount = decimal.Zero;
            }
        }


        private decimal _bankCardAmount = 0;
        public decimal BankCardAmount
        {
            get => _bankCardAmount;
            set 
            { 
                SetProperty(ref _bankCardAmount, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));
            }
        }


        private bool _isGalnoViaSelected;
        public bool IsGalnoViaSelected
        {
            get => _isGalnoViaSelected;
            set
            { 
                SetProperty(ref _isGalnoViaSelected, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));

                // Same rule as the bank card: turning this source off resets its amount to zero.
                if (!value)
                    this.GalnoViaAmount = decimal.Zero;
            }
        }

        private decimal _galnoViaAmount = 0;
        public decimal GalnoViaAmount
        {
            get => _galnoViaAmount;
            set
            {
                SetProperty(ref _galnoViaAmount, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));
            }
        }

        private bool _isEmployeeCardSelected;
        public bool IsEmployeeCardSelected
        {
            get => _isEmployeeCardSelected;
            set
            {
                SetProperty(ref _isEmployeeCardSelected, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));

                if (!value)
                    this.EmployeeCardAmount = decimal.Zero;
            }
        }


        private decimal _employeeCardAmount = 0;
        public decimal EmployeeCardAmount
        {
            get => _employeeCardAmount;
            set
            {
                SetProperty(ref _employeeCardAmount, value);
                this.OnPropertyChanged(nameof(OnlineTotalAmount));
                this.OnPropertyChanged(nameof(OnlineTotalDifference));
            }
        }

        public decimal OnlineTotalAmount
        {
            get
            {
                // Only selected sources count. With the bank card at 300 and GalnoVia at 150 both
                // selected, and the employee card at 80 not selected, the result is 450.
                decimal total = 0;

                if (this.IsBankCardSelected)
                    total += this.BankCardAmount;
                if (this.IsGalnoViaSelected)
                    total += this.GalnoViaAmount;
                if (this.IsEmployeeCardSelected)
                    total += this.EmployeeCardAmount;

                return total;
            }
        }

        public string OnlineTotalDifference
        {
            get
            {
                // Cart total minus the online sum, formatted as currency with the es-MX culture. A
                // total of 500 against 450 gives 50, and paying 600 gives -100.
                var total = (this.CartViewModel.Total - this.OnlineTotalAmount);

                return string.Format(CultureInfo.GetCultureInfo("es-MX"), "{0:C}", total);
            }
        }

        /// <summary>
        /// Plain auto-properties whose setters raise no notification, which is why the load methods
        /// call OnPropertyChanged themselves.
        /// </summary>
        public decimal CollaboratorCredit { get; set; }
        public decimal AlnotroCredit { get; set; }

        public Command LoadAlnotroCreditCommand { get; set; }
        public System.Windows.Input.ICommand LoadCollaboratorCreditCommand { get; set; }
        public System.Windows.Input.ICommand LoadCollaboratorAndAlnotroCreditCommand { get; set; }

        /// <summary>
        /// Raised after each credit load finishes, whether or not the service returned a value.
        /// </summary>
        public event EventHandler CollaboratorCreditLoaded;
        public event EventHandler AlnotroCreditLoaded;
    }
}
