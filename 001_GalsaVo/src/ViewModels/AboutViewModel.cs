/*
 * Loads the two contact images for the About screen. LoadImagesCommand runs ExecuteLoadImages,
 * which asks the image service for images of type "CallUs" and turns each route into an
 * ImageSource, set through SetProperty so bound views refresh.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services;
using GalsaVo.Util;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        ImageSource callUsImage;
        public ImageSource CallUsImage
        {
            get { return callUsImage; }
            set { SetProperty(ref callUsImage, value); }
        }
        
        ImageSource whatsappImage;
		public ImageSource WhatsappImage
		{
			get { return whatsappImage; }
			set { SetProperty(ref whatsappImage, value); }
		}


        public Command LoadImagesCommand { get; set; }

        public AboutViewModel()
        {
            Title = "About";

            LoadImagesCommand = new Command(async () => await ExecuteLoadImages());
        }

        async Task ExecuteLoadImages()
        {
            IsBusy = true;

            var images = await _imageService.GetImagesByType("CallUs");

            // With a null result or fewer than two entries, both images keep their previous
            // values, and any entries past the second are ignored.
            if (images != null && images.Count >= 2)
            {
                // Sorting by Ordering decides which image is which: for orderings 3 and 1, the
                // entry with 1 becomes WhatsappImage and the entry with 3 becomes CallUsImage;
                // each ImageRoute must be an absolute URI or the Uri constructor throws.
                images = images.OrderBy(i => i.Ordering).ToList();

                WhatsappImage = ImageSource.FromUri(new Uri(images[0].ImageRoute, UriKind.Absolute));
                CallUsImage = ImageSource.FromUri(new Uri(images[1].ImageRoute, UriKind.Absolute));
            }

            IsBusy = false;
        }
    }
}
