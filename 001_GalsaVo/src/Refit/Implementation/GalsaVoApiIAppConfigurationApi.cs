/*
 * Forwards IAppConfigurationApi calls to Refit's request builder. Each method boxes its parameters
 * into an object array, names the interface method and its parameter types so the builder can find
 * the matching declaration, invokes the returned function with the shared HttpClient, and casts
 * the resulting object to the declared task type. Results come in several shapes, GenericResponse
 * wrappers, a plain list of ConfigurationValue and a bare DateTime, and each cast must match the
 * interface exactly or an InvalidCastException is thrown at the call. Public and explicit
 * interface versions of every operation carry the same code.
 */
using System;

namespace Refit.Implementation {
    internal static partial class Generated
    {
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::GalsaVoRefitInternalGenerated.Preserve]
        [System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class GalsaVoApiIAppConfigurationApi : global::GalsaVo.Api.IAppConfigurationApi
        {
            /// <summary>
            /// Shared by all six operations; the client's base address and default headers apply to
            /// each request sent through it.
            /// </summary>
            public System.Net.Http.HttpClient Client { get; }
            readonly IRequestBuilder requestBuilder;

            public GalsaVoApiIAppConfigurationApi(System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            
            /// <summary>
            /// version is boxed into slot 0; IsUpdateRequired(3) passes { 3 } with typeof(int), and
            /// the answer arrives wrapped in GenericResponse of bool.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> IsUpdateRequired(int version)
            {
                var arguments = new object[] { version };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsUpdateRequired", new Type[] { typeof(int) })(Client, arguments);
            }


            
            /// <summary>
            /// No parameters, so both arrays are empty; the result is a GenericResponse of bool
            /// like IsUpdateRequired, so the two differ by the method name string and the argument
            /// count.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> IsOnBoardingDisplayed()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsOnBoardingDisplayed", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// The only call here whose task is a bare DateTime rather than a wrapper or list; the
            /// cast on the return line must keep that exact type.
            /// </summary>
            public System.Threading.Tasks.Task<System.DateTime> GetServerDateTime()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.DateTime>)requestBuilder.BuildRestResultFuncForMethod("GetServerDateTime", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// The result type nests three levels, Task of GenericResponse of List of
            /// ScheduledHour, and the cast repeats it in full.
            /// </summary>
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.ScheduledHour>>> GetScheduledHours()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.ScheduledHour>>>)requestBuilder.BuildRestResultFuncForMethod("GetScheduledHours", new Type[] {  })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>> GetAppConfig(string configName)
            {
                // configName goes in as is; a null is stored as a null slot, and how it is sent is
                // left to the builder and the interface method's attributes.
                var arguments = new object[] { configName };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>>)requestBuilder.BuildRestResultFuncForMethod("GetAppConfig", new Type[] { typeof(string) })(Client, arguments);
            }


            
            public System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.AppConfigurationInit>> GetAppconfiguration(GalsaVo.Model.Transport.AppConfigurationRequest request)
            {
                // The request object is stored by reference in the array, so the builder reads the
                // same instance the caller passed.
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.AppConfigurationInit>>)requestBuilder.BuildRestResultFuncForMethod("GetAppconfiguration", new Type[] { typeof(GalsaVo.Model.Transport.AppConfigurationRequest) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit IAppConfigurationApi members start here; callers holding the interface
            /// reach these, and each repeats its public counterpart line for line.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> global::GalsaVo.Api.IAppConfigurationApi.IsUpdateRequired(int version)
            {
                var arguments = new object[] { version };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsUpdateRequired", new Type[] { typeof(int) })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>> global::GalsaVo.Api.IAppConfigurationApi.IsOnBoardingDisplayed()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsOnBoardingDisplayed", new Type[] {  })(Client, arguments);
            }


            
            /// <summary>
            /// Same Task of DateTime cast as the public GetServerDateTime; the types must agree
            /// with the interface declaration.
            /// </summary>
            System.Threading.Tasks.Task<System.DateTime> global::GalsaVo.Api.IAppConfigurationApi.GetServerDateTime()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<System.DateTime>)requestBuilder.BuildRestResultFuncForMethod("GetServerDateTime", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.ScheduledHour>>> global::GalsaVo.Api.IAppConfigurationApi.GetScheduledHours()
            {
                var arguments = new object[] {  };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<System.Collections.Generic.List<GalsaVo.Model.ScheduledHour>>>)requestBuilder.BuildRestResultFuncForMethod("GetScheduledHours", new Type[] {  })(Client, arguments);
            }


            
            System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>> global::GalsaVo.Api.IAppConfigurationApi.GetAppConfig(string configName)
            {
                var arguments = new object[] { configName };
                return (global::System.Threading.Tasks.Task<System.Collections.Generic.List<GalsaVo.Model.Transport.ConfigurationValue>>)requestBuilder.BuildRestResultFuncForMethod("GetAppConfig", new Type[] { typeof(string) })(Client, arguments);
            }


            
            /// <summary>
            /// Explicit GetAppconfiguration; the Type array names AppConfigurationRequest so the
            /// builder matches the one-parameter declaration.
            /// </summary>
            System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.AppConfigurationInit>> global::GalsaVo.Api.IAppConfigurationApi.GetAppconfiguration(GalsaVo.Model.Transport.AppConfigurationRequest request)
            {
                var arguments = new object[] { request };
                return (global::System.Threading.Tasks.Task<GalsaVo.Model.Transport.GenericResponse<GalsaVo.Model.Transport.AppConfigurationInit>>)requestBuilder.BuildRestResultFuncForMethod("GetAppconfiguration", new Type[] { typeof(GalsaVo.Model.Transport.AppConfigurationRequest) })(Client, arguments);
            }


        }
    }
}
