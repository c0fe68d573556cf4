/*
 * Carries the checkout page URL and the callback to run with the checkout response; it raises no
 * change notifications.
 */
using GalsaVo.Model.Transport;
using System;

namespace GalsaVo.ViewModels
{
    public class CheckoutWebViewModel
    {
        public string Url { get; set; }

        public Action<CheckoutReponse> FinishCallback { get; set; }

        public CheckoutWebViewModel(string url, Action<CheckoutReponse> callback)
        {
            Url = url;
            FinishCallback = callback;
        }
    }
}
