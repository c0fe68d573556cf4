/*
 * Holds the form state for one payment, either a bill payment ("Service") or a phone top-up
 * ("Prepaid"), as chosen by Type. The constructor copies display data from the ServiceDetail and
 * Setup fills the titles and, for top-ups, a preset amount. SearchReference can look up the amount
 * owed for a bill reference. GetPaymentUrl and then SendServicePayment each run the same input
 * checks and send the amount, commission, tax and reference (the bill reference for services, the
 * phone number otherwise) to the product service.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
namespace GalsaVo.ViewModels
{
    public class ServiceDetailViewModel : BaseViewModel
    {
        private string _name = string.Empty;
        private string _muted = string.Empty;
        private decimal? _amount;
        string _reference = "";
        private bool _isReadyToPay;

        public string Type { get; set; }
        public ServiceDetail ServiceDetail { get; set; }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Muted
        {
            get => _muted;
            set => SetProperty(ref _muted, value);
        }

        public decimal? Amount
        {
            get => _amount;
            set
            {
                // Total and HasAmount are computed from the amount, so their change is raised here
                // for bindings to refresh.
                SetProperty(ref _amount, value);
                OnPropertyChanged(nameof(Total));
                OnPropertyChanged(nameof(HasAmount));
            }
        }

        public string? Reference
        {
            get => _reference;
            set
            {
                // Any change to the reference clears readiness, so a bill must be looked up again
                // before paying.
                IsReadyToPay = false;
                SetProperty(ref _reference, value);
            }
        }

        public bool IsReadyToPay
        {
            get
            {
                // Only bill payments wait for readiness; every other type reports ready.
                if (!IsService) return true;
                else return _isReadyToPay;
            }
            set => SetProperty(ref _isReadyToPay, value);
        }

        public string? PhoneNumber { get; set; }
        public string? PhoneNumberConfirmation { get; set; }

        /// <summary>
        /// A null amount counts as zero, and the commission is converted to decimal. Example:
        /// amount 100 with commission 10 gives 110; no amount gives just 10.
        /// </summary>
        public decimal Total => (_amount ?? 0) + (decimal)ServiceDetail.Commision;
        public bool IsService => Type == "Service";
        public bool IsPrepaid => Type == "Prepaid";
        public bool IsPrepaidConfirmation => IsPrepaid && ServiceDetail.ReqConfirm;
        public bool CanSearchReference => ServiceDetail.CanSearchAmount;
        public bool HasAmount => (Amount ?? 0) > 0;

        public ObservableCollection<ServiceDetail>? Amounts { get; set; }

        public ServiceDetailViewModel(string type, ServiceDetail serviceDetail)
        {
            Type = type;
            ServiceDetail = serviceDetail;
            Muted = serviceDetail.Name;
            // Amounts is a copy of the detail's list, or null when the detail has none.
            Amounts = serviceDetail.Amounts != null ? new
                ObservableCollection<ServiceDetail>(serviceDetail.Amounts) : null;
            Setup();
        }

        void Setup()
        {
            // Any other type leaves Name empty and Muted as the detail's name.
            switch (Type)
            {
                case "Service":
                    Name = LocalizationResourceManager.Instance["ServicesAlnotro"];
                    break;
                case "Prepaid":
                    Name = LocalizationResourceManager.Instance["ServicesPhoneCharge"];
                    Muted = ServiceDetail.FinalName;
                    Amount = ServiceDetail.PhonePayAmount;
                    break;
            }
        }

        public async Task<ServiceResult> GetPaymentUrl()
        {
            // Validation failures are returned before IsBusy is set, so an invalid form never
            // shows the busy state.
            var validInput = IsValidInput();
            if (!validInput.Success)
                return validInput;

            IsBusy = true;
            var result = await _productService.GetServicePaymentUrl(
                new SendPayRequest()
                {
                    Emisor = ServiceDetail.Emisor,
                    Amount = Amount ?? 0,
                    Commission = ServiceDetail.Commision,
                    Tax = ServiceDetail.Tax,
                    Ref1 = IsService ? Reference : PhoneNumber,
                    Operator = ServiceDetail.Operator,
                    ServicePayId = ServiceDetail.Id
                });
            IsBusy = false;
            return result;
        }

        public async Task<ServiceResult> SendServicePayment(string nbResponse, string reference, string requestId)
        {
            var validInput = IsValidInput();
            if (!validInput.Success)
                return validInput;

            var requestObj = new SendPayRequestPaid()
            {
                Emisor = ServiceDetail.Emisor,
                Amount = Amount ?? 0,
                Commission = ServiceDetail.Commision,
                Tax = ServiceDetail.Tax,
                Ref1 = IsService ? Reference : PhoneNumber,
                Operator = ServiceDetail.Operator,
                Confirmation = new Confirmation() { NbResponse = nbResponse, Referencia = reference },
                ServicePayId = ServiceDetail.Id,
                RequestId = requestId
            };

            // Bill payments and top-ups go to different service calls; any other type returns an
            // error result without calling the service.
            if (IsService)
                return await _productService.SendServicePayment(requestObj);
            else if (IsPrepaid)
                return await _productService.SendServicePrePayment(requestObj);
            else
                return ServiceResult<PaymentUrlResponse>.GetErrorResult("Not valid service");
        }

        public async Task<BalanceServiceResponse?> SearchReference()
        {
            // Lookup applies only to bill payments with a reference entered; otherwise null is
            // returned and nothing is sent.
            if (!IsService || string.IsNullOrEmpty(Reference))
                return null;

            IsBusy = true;
            var searchResult = await _productService.GetBalanceServicePay(ServiceDetail.Emisor, ServiceDetail.Commision, Reference);
            if (searchResult != null)
            {
                // The amount is filled in only when the response flag is set and the biller's
                // amount is looked up (the customer types the others'); otherwise the returned
                // result is left for the caller to handle.
                if (searchResult.CodigoRespuesta && CanSearchReference)
                {
                    Amount = searchResult.Saldo.SaldoFactura;
                }
            }
            IsBusy = false;
            return searchResult;
        }

        /// <summary>
        /// Checks run in order and the first failure is returned: phone confirmation (prepaid
        /// with required confirmation only), then an amount above zero, then a non-empty reference.
        /// </summary>
        ServiceResult IsValidInput()
        {
            if (IsPrepaidConfirmation)
            {
                // Fails if the two phone entries differ or if both are empty.
                if (PhoneNumber != PhoneNumberConfirmation || string.IsNullOrEmpty(PhoneNumber))
                    return ServiceResult<PaymentUrlResponse>.GetErrorResult("Validar confirmacion número teléfonico");
            }
            if ((Amount ?? 0) <= 0)
                return ServiceResult<PaymentUrlResponse>.GetErrorResult("Validar monto");
            if (string.IsNullOrEmpty(IsService ? Reference : PhoneNumber))
                return ServiceResult<PaymentUrlResponse>.GetErrorResult("Validar referencias");

            // Success carries no payload; callers only read Success from it.
            return ServiceResult.GetSuccess(null);
        }
    }
}
