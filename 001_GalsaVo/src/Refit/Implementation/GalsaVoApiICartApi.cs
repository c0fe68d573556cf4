/*
 * Forwards ICartApi calls to Refit's request builder, covering cart items, orders and ratings.
 * Each method boxes its parameters into an object array in declaration order, names the interface
 * method and its parameter types so the builder can pick the declaration, runs the returned
 * function with the shared HttpClient, and casts the object it returns to the declared task type.
 * Several pairs share both parameter and result types, so the name string is all that separates
 * them. The explicit interface members below repeat the public bodies.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        /// <summary>
        /// Private inside Generated, so outside code holds it only as ICartApi and its calls arrive
        /// at the explicit members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiICartApi : global::GalsaVo.Api.ICartApi
        {
            /// <summary>
            /// The client every request of this instance is sent through; it is fixed at
            /// construction.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiICartApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// The parameter is named addFavorite but typed AddCarItem, and the builder sees only
            /// the type, typeof(AddCarItem), not the name.
            /// </summary>
            public System.Threading.Tasks.Task<bool> AddCartItem(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddCartItem", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            /// <summary>
            /// idUser goes into slot 0 as a boxed int; the result is a plain list of Product with
            /// no wrapper.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> GetCart(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetCart", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Same AddCarItem input and bool result as AddCartItem, so only the method name string
            /// makes this a different request.
            /// </summary>
            public System.Threading.Tasks.Task<bool> DeleteOrChangeUnits(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("DeleteOrChangeUnits", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            /// <summary>
            /// The CreateOrderRequest instance is stored by reference in the array; the task yields
            /// a CreateOrderResponse directly, while DeliveryOrderConfirmation wraps the same type
            /// in GenericResponse.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.CreateOrderResponse> CreateOrder(GalsaVo.Model.Transport.CreateOrderRequest orderRequest)
            {
                var arguments = new object[] { orderRequest };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.CreateOrderResponse>)requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new Type[] { typeof(GalsaVo.Model.Transport.CreateOrderRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// GetOrders(5) boxes 5 into a one-slot array matched to typeof(int) and returns a
            /// plain list of Order.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Order>> GetOrders(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Order>>)requestBuilder.BuildRestResultFuncForMethod("GetOrders", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// User id first, order id second; GetOrder(5, 31) sends { 5, 31 } with types { int,
            /// int }, and since both are int a swap would not be caught by the type check.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.OrderDetailResponse> GetOrder(int idUser, int idOrder)
            {
                var arguments = new object[] { idUser, idOrder };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.OrderDetailResponse>)requestBuilder.BuildRestResultFuncForMethod("GetOrder", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// The parameter type is CheckoutReponse as spelled; the Type array must use that exact
            /// type for the builder to find the method.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CreateOrderResponse>> DeliveryOrderConfirmation(GalsaVo.Model.Transport.CheckoutReponse checkout)
            {
                var arguments = new object[] { checkout };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CreateOrderResponse>>)requestBuilder.BuildRestResultFuncForMethod("DeliveryOrderConfirmation", new Type[] { typeof(GalsaVo.Model.Transport.CheckoutReponse) })(Client, arguments);
            }


            
            /// <summary>
            /// RegisterRating and RegisterRatingPUT share the RatingRequest input and the
            /// RatingResponse of bool result, so the name string alone selects which interface
            /// declaration, and so which request, is used.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>> RegisterRating(GalsaVo.Model.Transport.RatingRequest request)
            {
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RegisterRating", new Type[] { typeof(GalsaVo.Model.Transport.RatingRequest) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>> RegisterRatingPUT(GalsaVo.Model.Transport.RatingRequest request)
            {
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RegisterRatingPUT", new Type[] { typeof(GalsaVo.Model.Transport.RatingRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters; both arrays are empty and the result is wrapped in GenericResponse of
            /// OrdersClientInfo.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.OrdersClientInfo>> GetClientOrdersInfo()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.OrdersClientInfo>>)requestBuilder.BuildRestResultFuncForMethod("GetClientOrdersInfo", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// The explicit ICartApi members start here and repeat the public bodies; an edit to
            /// one copy must be made to the other.
            /// </summary>
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.ICartApi.AddCartItem(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("AddCartItem", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>> global::GalsaVo.Api.ICartApi.GetCart(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Product>>)requestBuilder.BuildRestResultFuncForMethod("GetCart", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<bool> global::GalsaVo.Api.ICartApi.DeleteOrChangeUnits(GalsaVo.Model.Transport.AddCarItem addFavorite)
            {
                var arguments = new object[] { addFavorite };
                return (global::System.Threading.Tasks.Task<bool>)requestBuilder.BuildRestResultFuncForMethod("DeleteOrChangeUnits", new Type[] { typeof(GalsaVo.Model.Transport.AddCarItem) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.CreateOrderResponse> global::GalsaVo.Api.ICartApi.CreateOrder(GalsaVo.Model.Transport.CreateOrderRequest orderRequest)
            {
                var arguments = new object[] { orderRequest };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.CreateOrderResponse>)requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new Type[] { typeof(GalsaVo.Model.Transport.CreateOrderRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Order>> global::GalsaVo.Api.ICartApi.GetOrders(int idUser)
            {
                var arguments = new object[] { idUser };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Order>>)requestBuilder.BuildRestResultFuncForMethod("GetOrders", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetOrder with the same idUser, idOrder order as the public method.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.OrderDetailResponse> global::GalsaVo.Api.ICartApi.GetOrder(int idUser, int idOrder)
            {
                var arguments = new object[] { idUser, idOrder };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.OrderDetailResponse>)requestBuilder.BuildRestResultFuncForMethod("GetOrder", new Type[] { typeof(int), typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CreateOrderResponse>> global::GalsaVo.Api.ICartApi.DeliveryOrderConfirmation(GalsaVo.Model.Transport.CheckoutReponse checkout)
            {
                var arguments = new object[] { checkout };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.CreateOrderResponse>>)requestBuilder.BuildRestResultFuncForMethod("DeliveryOrderConfirmation", new Type[] { typeof(GalsaVo.Model.Transport.CheckoutReponse) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>> global::GalsaVo.Api.ICartApi.RegisterRating(GalsaVo.Model.Transport.RatingRequest request)
            {
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RegisterRating", new Type[] { typeof(GalsaVo.Model.Transport.RatingRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit RegisterRatingPUT; its name string must differ from RegisterRating's, since
            /// the argument and Type arrays are the same.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>> global::GalsaVo.Api.ICartApi.RegisterRatingPUT(GalsaVo.Model.Transport.RatingRequest request)
            {
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.RatingResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("RegisterRatingPUT", new Type[] { typeof(GalsaVo.Model.Transport.RatingRequest) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.OrdersClientInfo>> global::GalsaVo.Api.ICartApi.GetClientOrdersInfo()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.OrdersClientInfo>>)requestBuilder.BuildRestResultFuncForMethod("GetClientOrdersInfo", new Type[] {  })(Client, arguments);
            }


        }
    }
}
