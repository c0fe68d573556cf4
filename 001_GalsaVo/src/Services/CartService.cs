/*
 * Wraps the cart, ticket-cart, order and rating endpoints behind the app's service interface.
 * Almost every method resolves the current user id, builds a request around it and hands a lambda
 * to the inherited Call helper. Product and ticket carts use the same request shape but go to
 * ICartApi and ITicketsApi respectively. CreateOrder is the main path: it validates the cart
 * model, adds prescription images, stored card numbers and a live card balance, and builds the
 * payment list. It then submits the order, and on a failed submit it can poll GetOrdersClientInfo
 * to find an order that was created anyway.
 */
using GalsaVo.Api;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services.Abstraction;
using GalsaVo.Shared;
using GalsaVo.Util;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalsaVo.Services
{
    public class CartService : BaseService, ICartService
    {
        private const string TICKETS_ORDER_TYPE = "TICKET";
        private const string PRODUCT_ORDER_TYPE = "PRODUCT";
        /// <summary>
        /// Each of these expression-bodied properties calls DependencyService.Get every time it is
        /// read, instead of holding a resolved instance in a field.
        /// </summary>
        private IUserService _userService => DependencyService.Get<IUserService>();
        private IGalnoViaService _galnoViaService => DependencyService.Get<IGalnoViaService>();
        private IFirebaseAnalyticsService _analyticsService => DependencyService.Get<IFirebaseAnalyticsService>();
        public CartService()
        {
        }

        public async Task<ServiceResult> AddCartItem(string barCode, int units = 1)
        {
            var id = await GetUserId();
            return await Call<ICartApi, bool>(d => d.AddCartItem(new AddCarItem { IdClient = id, Barcode = barCode, Units = units }));
        }

        public async Task<ServiceResult> AddCartTicket(string barCode, int units = 1)
        {
            var id = await GetUserId();
            return await Call<ITicketsApi, bool>(d => d.AddCartItem(new AddCarItem { IdClient = id, Barcode = barCode, Units = units }), new[] { HttpStatusCode.BadRequest });
        }

        /// <summary>
        /// Only the product cart stamps each line with the user's employee status; GetCartTickets
        /// does not. When the call returns no data the caller gets an empty list rather than null.
        /// </summary>
        public async Task<List<Product>> GetCart()
        {
            var id = await GetUserId();
            var result = await Call<ICartApi, List<Product>>(d => d.GetCart(id));
            var isEmployee = await IsEmployee();

            result.Data?.ForEach(p =>
            {
                p.IsEmployee = isEmployee;
            });

            return result.Data ?? new List<Product>();
        }

        public async Task<List<Product>> GetCartTickets()
        {
            var id = await GetUserId();
            var result = await Call<ITicketsApi, List<Product>> (d => d.GetCart(id));
            return result.Data ?? new List<Product>();
        }

        /// <summary>
        /// Removal is not a separate endpoint: it sends Units = 0 to the same DeleteOrChangeUnits
        /// call that UpdateUnitItem uses, so UpdateUnitItem(barCode, 0) sends the same request as
        /// DeleteItem(barCode).
        /// </summary>
        public async Task<ServiceResult> DeleteItem(string barCode)
        {
            var id = await GetUserId();
            return await Call<ICartApi, bool>(d => d.DeleteOrChangeUnits(new AddCarItem { IdClient = id, Barcode = barCode, Units = 0 }));
        }

        /// <summary>
        /// Ticket counterpart of DeleteItem, also sending Units = 0 to the tickets API.
        /// </summary>
        public async Task<ServiceResult> DeleteTicket(string barCode)
        {
            var id = await GetUserId();
            return await Call<ITicketsApi, bool>(d => d.DeleteOrChangeUnits(new AddCarItem { IdClient = id, Barcode = barCode, Units = 0 }));
        }

        public async Task<ServiceResult> UpdateUnitItem(string barCode, int units)
        {
            var id = await GetUserId();
            return await Call<ICartApi, bool>(d => d.DeleteOrChangeUnits(new AddCarItem { IdClient = id, Barcode = barCode, Units = units }));
        }

        public async Task<ServiceResult> UpdateUnitTicket(string barCode, int units)
        {
            var id = await GetUserId();
            return await Call<ITicketsApi, bool>(d => d.DeleteOrChangeUnits(new AddCarItem { IdClient = id, Barcode = barCode, Units = units }));
        }

        /// <summary>
        /// Builds one payment entry for each payment flag set on the model. Card and GalnoVia
        /// entries use the amounts stored on the model, while both cash variants charge the summed
        /// product totals.
        /// </summary>
        private List<OrderPaymentsRequest> CreateOrderPaymentsRequest(CreateOrder model)
        {
            var payments = new List<OrderPaymentsRequest>();

            if (model.IsOnlinePayment)
            {
                payments.Add(OrderPaymentsRequest.Create(OrderPaymentsTypeRequest.DebitoCredito, Money.Fix(model.BankCardAmount)));
            }

            if (model.IsCashInPostDelivery)
            {
                // IsCashInPostDelivery and IsPayDelivery both add an Efectivo entry for the full
                // cart total, so the two can duplicate each other.
                payments.Add(OrderPaymentsRequest.Create(OrderPaymentsTypeRequest.Efectivo, Money.Fix((double)model.Products.Sum(p => p.Total))));
            }

            if (model.IsPayDelivery)
            {
                payments.Add(OrderPaymentsRequest.Create(OrderPaymentsTypeRequest.Efectivo, Money.Fix((double)model.Products.Sum(p => p.Total))));
            }

            if (model.IsPayGalnoVia)
            {
                payments.Add(OrderPaymentsRequest.Create(OrderPaymentsTypeRequest.TarjetaAlnotro, Money.Fix(model.GalnoViaAmount)));
            }

            if (model.IsPayCredit)
            {
                payments.Add(OrderPaymentsRequest.Create(OrderPaymentsTypeRequest.CreditoColaborador, Money.Fix(model.CreditAmount)));
            }

            // MoreLinq DistinctBy keeps the first entry for each IdPaymentType. For example, if
            // both cash flags are set and their entries share a type id, only the
            // IsCashInPostDelivery one is sent.
            return payments.DistinctBy(p => p.IdPaymentType).ToList();
        }

        /// <summary>
        /// Check order matters: the missing-stock rule runs before the empty-cart rule, and both
        /// return before any file is read or remote call is made. Any exception thrown in the body
        /// is logged and turned into a result whose Message is the localized processing error.
        /// </summary>
        public async Task<ServiceResult<CreateOrderResponse>> CreateOrder(CreateOrder model)
        {
            try
            {
                var id = await GetUserId();
                var user = await _userService.GetUserProfile();
                // True when the previous validation response listed products with too few units or
                // products that no longer exist.
                var productos = model.LastResponse?.ShuttleProductValidationResponse.ProductosMenosUnidades?.Any() == true
                             || model.LastResponse?.ShuttleProductValidationResponse.ProductosNoExitentes?.Any() == true;

                if (productos)
                {
                    // A split or post-delivery order with such products is refused unless the user
                    // agreed to drop the missing items.
                    if ((model.IsSplit || model.PostDelivery) && !model.RemoveMissingProducts)
                    {
                        return ServiceResult<CreateOrderResponse>.GetErrorResult(LocalizationResourceManager.Instance["RemoveNoExistencesProducts"]);
                    }
                }

                if (!model.Products.Any())
                {
                    return ServiceResult<CreateOrderResponse>.GetErrorResult(LocalizationResourceManager.Instance["NoProductsInCart"]);
                }

                string prescription = string.Empty;
                // Each prescription image is sent only if its path is set and the file still
                // exists; otherwise the request field stays an empty string.
                var hasPrescriptionOne = !string.IsNullOrEmpty(model.PrescriptionImage1Path) && File.Exists(model.PrescriptionImage1Path);
                if (hasPrescriptionOne)
                {
                    var plainTextBytes1 = File.ReadAllBytes(model.PrescriptionImage1Path);
                    prescription = Convert.ToBase64String(plainTextBytes1);
                }

                string prescriptiontwo = string.Empty;
                var hasPrescriptionTwo = !string.IsNullOrEmpty(model.PrescriptionImage2Path) && File.Exists(model.PrescriptionImage2Path);
                if (hasPrescriptionTwo)
                {
                    var plainTextBytes2 = File.ReadAllBytes(model.PrescriptionImage2Path);
                    prescriptiontwo = Convert.ToBase64String(plainTextBytes2);
                }

                var cardNumber = await TokenStore.GetData<string>("cardnumber");
                var cdsoCardNumber = await TokenStore.GetData<string>("cdsocardnumber");
                // Stays zero when no GalnoVia card number is stored or when the balance lookup
                // returns null.
                decimal cardBalance = decimal.Zero;

                //Se acordo pedir el balance en el momento de la venta y guardarlo
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    var balance = await _galnoViaService.GetCardBalance(cardNumber);
                    cardBalance = balance?.CardBalance ?? decimal.Zero;
                }

                // The order-level Tax and SubTotal are raw sums of the product lines, while Total
                // goes through Money.Fix via double and back to decimal.
                var orderRequest = new CreateOrderRequest
                {
                    UserId = id,
                    CollaboratorNumber = user.EmployeeNumber ?? 0,
                    IdAddress = model.IdAddress,
                    IdBilling = model.IdBilling,
                    IsPayDelivery = model.IsPayDelivery,
                    IsPayCredit = model.IsPayCredit,
                    IsCashInPostDelivery = model.IsCashInPostDelivery,
                    IsOnlinePayment = model.IsOnlinePayment,
                    IsPayGalnoVia = model.IsPayGalnoVia,
                    IsPickupStore = model.IsPickupStore,
                    IdStoreAddress = model.IdStoreAddress,
                    DatePickUp = model.DatePickUp,
                    IdPaymentType = 1,
                    GalnoViaNumber = cardNumber,
                    CDSONumber = cdsoCardNumber,
                    TorvoVel =  cardBalance,
                    OptionalReference = model.OptionalReference,
                    ContactNumber = model.ContactNumber,

                    Products = model.Products
                                .Select(p => new OrderProductRequest
                                {
                                    BarCode = p.BarCode,
                                    Units = p.Units,
                                    UnitPrice = p.GeneralPrice,
                                    Tax = p.TaxAmount,
                                    SubTotal = p.SubTotal,
                                    Total = p.Total,                                    
                                    Discount = (decimal)0.0,
                                    Status = p.Status,
                                    Antibiotic = p.Antibiotic,
                                    Alcoholic = p.Alcoholic,
                                    Cigarette = p.Cigarette,
                                    DeliveryTime = DateTime.Now.Date.ToString("hh:mm:ss"),
                                    Subcategory = p.Subcategory,
                                    ActiveSubstance = p.ActiveSubstance,
                                    Category = p.Category,
                                    Description = p.Description,                                   
                                    GrossPrice = p.GrossPrice,
                                    GeneralDiscount = p.GeneralDiscount,
                                    GeneralPrice = p.GeneralPrice,
                                    Prescription = p.Prescription,
                                    IsPromotion = p.IsPromotion,
                                    IsCdso = p.IsCdso,
                                    SatCode = p.SatCode,
                                    EmployeeDiscount = p.EmployeeDiscount,
                                    EmployeePrice = p.EmployeePrice,
                                    TrPercent = p.TrPercent,
                                    IvaPercent = p.IvaPercent,
                                    IvaCve = p.IvaCve,
                                    IepsPercent = p.IepsPercent,
                                    IepsCve = p.IepsCve,
                                    EmployeeNetPrice = p.EmployeeNetPrice,
                                    TrCustomerPoints = p.TrCustomerPoints,
                                    TrEmployeePoints = p.TrEmployeePoints ?? 0
                                })
                                .ToArray(),

                    Payments = CreateOrderPaymentsRequest(model).ToArray(),

                    Discount = (decimal)0.0,
                    Tax = model.Products.Sum(p => p.TaxAmount),
                    SubTotal = model.Products.Sum(p => p.SubTotal),
                    Total = (decimal)Money.Fix((double)model.Products.Sum(p => p.Total)),
                    IsSplit = model.IsSplit,
                    PrescriptionImage1 = prescription,
                    PrescriptionImage2 = prescriptiontwo,
                    PostDelivery = model.PostDelivery,
                    CVV = model.CVV,
                    OrderType = model.IsTicketsCheckout ? TICKETS_ORDER_TYPE : PRODUCT_ORDER_TYPE,
                    IsScheduleOrder = model.IsScheduleOrder,
                    SelectedScheduleOrder = model.SelectedScheduleOrder,
                    PromotionCode = model.PromotionCode
                };

                // Logs a summary only, so the CVV, card numbers and base64 image data in
                // orderRequest are not written to the log.
                Logs.Log("Modelo que se envio a la API", new
                {
                    orderRequest.UserId,
                    orderRequest.OrderType,
                    orderRequest.IsSplit,
                    orderRequest.PostDelivery,
                    orderRequest.Total,
                    ProductCount = orderRequest.Products?.Length ?? 0
                });

                var result = await Call<ICartApi, CreateOrderResponse>(d => d.CreateOrder(orderRequest), new[] { HttpStatusCode.BadRequest });

                Logs.Log("Modelo que responde la API", result.Data);

                // On failure, recovery is attempted only when the stored "OrderFailure" flag is
                // true. Without the flag the failed result is returned as is. Either way this
                // branch returns before the prescription files are deleted, so they are still
                // there for a retry.
                if (result == null || !result.Success)
                {
                    if (await TokenStore.GetData<bool>("OrderFailure"))
                    {
                        // Waits a fixed 60 seconds before asking the server whether an order is
                        // already in process, in case the submit failed on the client side after
                        // the server had accepted it.
                        await Task.Delay(TimeSpan.FromSeconds(60));
                        var ordersClientInfo = await GetOrdersClientInfo();
                        if (ordersClientInfo != null &&
                            ordersClientInfo.OrdersInProcess != null &&
                            ordersClientInfo.OrdersInProcess.Count > 0)
                        {
                            // Turns the failure into success and gives the caller a single
                            // localized message that contains the first in-process order number.
                            // The message's literal "\n" sequences are replaced with real line
                            // breaks.
                            result.Success = true;
                            result.Data = new CreateOrderResponse()
                            {
                                IsReadyToPay = true,
                                OrderNumber = new List<string>() { string.Format(LocalizationResourceManager.Instance["OrderNetworkErrorMessage"].Replace("\\n", Environment.NewLine), ordersClientInfo.OrdersInProcess.First().OrderNumber) }
                            };
                        }
                        else
                        {
                            // With no order found, the server's first OrderStat text is used when
                            // present. An empty message, or the HTTP handler's "did not return a
                            // response" text, is replaced by the generic localized processing
                            // error.
                            result.Message = result.Data?.Message?.OrderStat?.FirstOrDefault() ?? result.Message;
                            if (string.IsNullOrEmpty(result.Message) || result.Message.Contains("Handler did not return a response message."))
                            {
                                result.Message = LocalizationResourceManager.Instance["OrderProcessingErrorMessage"];
                            }
                        }
                    }

                    return result;
                }

                else {
                    // A successful call still counts as a failure unless it returned at least one
                    // order number, or it reported both IsOutCity and IsOutStock as false. For
                    // example, an empty OrderNumber list with IsOutCity false and IsOutStock true
                    // gives Success = false.
                    result.Success = (result.Data?.OrderNumber?.Any() == true || (result.Data?.IsOutCity == false && result.Data.IsOutStock == false));
                    result.Message = result.Data?.Message?.OrderStat?.FirstOrDefault() ?? result.Message;
                }

                try
                {
                    // The local prescription files are removed only after a successful order, and
                    // only if they were read above.
                    if (result.Success && hasPrescriptionOne)
                        File.Delete(model.PrescriptionImage1Path);

                    if (result.Success && hasPrescriptionTwo)
                        File.Delete(model.PrescriptionImage2Path);
                }
                catch { }

                return result;
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
                return new ServiceResult<CreateOrderResponse>
                {
                    Message = LocalizationResourceManager.Instance["OrderProcessingErrorMessage"]
                };
            }
        }

        /// <summary>
        /// Unlike GetCart, this returns result.Data directly, so callers may receive null.
        /// </summary>
        public async Task<List<Order>> GetOrders()
        {
            var id = await GetUserId();
            var result = await Call<ICartApi, List<Order>>(d => d.GetOrders(id));

            return result.Data;
        }

        /// <summary>
        /// Also returns result.Data directly, which may be null when the call fails.
        /// </summary>
        public async Task<OrderDetailResponse> GetOrder(int idOrder)
        {
            var id = await GetUserId();
            var result = await Call<ICartApi, OrderDetailResponse>(d => d.GetOrder(id, idOrder));

            return result.Data;
        }

        /// <summary>
        /// Unwraps the generic envelope on success. Otherwise it returns an empty OrdersClientInfo
        /// instead of null, and CreateOrder's recovery then finds no orders in process.
        /// </summary>
        public async Task<OrdersClientInfo> GetOrdersClientInfo()
        {
            var response = await Call<ICartApi, GenericResponse<OrdersClientInfo>>(a => a.GetClientOrdersInfo());
            if (response.Success)
            {
                return response.Data.Result;
            }
            return new OrdersClientInfo();
        }

        public async Task<CreateOrderResponse> DeliveryOrderConfirmation(CheckoutReponse checkout)
        {
            var result = await Call<ICartApi, GenericResponse<CreateOrderResponse>>(d => d.DeliveryOrderConfirmation(checkout));
            // The fallback response carries an empty Message object, so callers can read its
            // members without checking Message for null.
            return result.Data?.Result ?? new CreateOrderResponse() { Message = new Message() };
        }

        public async Task<bool> RegisterRating (long idOrder, int rating, string comments)
        {
            bool isSkipped = false;
            var model = new RatingRequest
            {
                OrderNumber = idOrder,
                Qualification = rating,
                Comments = comments
            };

            // A rating of -100 marks the rating as skipped, which selects the RegisterRating call;
            // every other value goes through RegisterRatingPUT.
            if (rating == -100)
            {
                isSkipped = true;
            }

            var result = await Call<ICartApi, RatingResponse<bool>>(d => isSkipped ? d.RegisterRating(model) : d.RegisterRatingPUT(model));

            // When the call succeeds, the API's own Success flag is returned; otherwise
            // result.Success, which is false on this path.
            if (result.Success)
                return result.Data.Success;

            return result.Success;
        }
    }
}
