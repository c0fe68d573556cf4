/*
 * When the page appears on iOS, the device model is read through the IDeviceInfo dependency
 * service and the navigation bar background is set to hex color 11377E. On other platforms the bar
 * color stays as set elsewhere.
 */
using System;

using GalsaVo.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Controls
{
    public partial class CustomNavigationPage
    {
        public CustomNavigationPage(Page page) : base(page)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                string modelC =  DependencyService.Resolve<IDeviceInfo>().GetModel();
                if (IsiPhone6(modelC))
                {
                    BarBackgroundColor = Color.FromHex("11377E");
                }
                BarBackgroundColor = Color.FromHex("11377E");

            }
            
        }

        /// <summary>
        /// Case-sensitive prefix check on the model identifier. A null model makes StartsWith
        /// throw.
        /// </summary>
        private bool IsiPhone6(string model)
        {
            return model.StartsWith("iPhone7");
        }
    }
}
