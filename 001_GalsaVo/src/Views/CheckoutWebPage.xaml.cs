/*
 * Shows the checkout URL from the view model in a web view and turns each value the web view sends
 * back into a checkout result for the model's finish callback. The value is read as JSON; if
 * reading it fails, the error is logged to App Center with the URL and the callback gets a failed
 * result instead.
 */
using System;
using GalsaVo.Model.Transport;
using GalsaVo.ViewModels;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckoutWebPage
    {
        private CheckoutWebViewModel _model;

        public CheckoutWebPage(CheckoutWebViewModel model)
        {
            InitializeComponent();

            _model = model;

            WebViewCheckout.Uri = model.Url;

            WebViewCheckout.RegisterAction(value =>
            {
                // Ignoring nulls and unknown members lets partial or extra JSON fields load
                // without throwing.
                var jsonSetting = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                try
                {
                    var result = JsonConvert.DeserializeObject<CheckoutReponse>(value, jsonSetting);
                    model.FinishCallback?.Invoke(result);
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>
                    {
                        { nameof(model.Url), model.Url }
                    });
                    // Gives the caller a failed result carrying the exception message, so a parse
                    // error still ends the checkout flow.
                    model.FinishCallback?.Invoke(new CheckoutReponse
                    {
                        Success = false,
                        NbResponse = e.Message,
                        Referencia = "error"
                    });
                }
            });
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Closes the top modal page when the tap gesture fires.
            Navigation.PopModalAsync();
        }
    }
}
