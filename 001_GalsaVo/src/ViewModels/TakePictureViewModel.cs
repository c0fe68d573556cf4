/*
 * Holds state for a two-picture capture screen: the two image paths, which slot is selected (the
 * first by default), and whether each slot has an image. The selection and has-image properties
 * raise change notifications; the path properties raise none.
 */
namespace GalsaVo.ViewModels
{
    public class TakePictureViewModel : BaseViewModel
    {
        public string Image1Path { get; set; }

        public string Image2Path { get; set; }

        /// <summary>
        /// Nothing here keeps the two selection flags mutually exclusive; callers set both.
        /// </summary>
        bool _image1Selected = true;

        public bool Image1Selected
        {
            get => _image1Selected;
            set 
            { 
                SetProperty(ref _image1Selected, value);
                // A second notification is raised on every set, whatever SetProperty did.
                OnPropertyChanged(nameof(Image1Selected));
            }
        }

        bool _image2Selected;
        
        public bool Image2Selected
        {
            get => _image2Selected;
            set 
            {
                SetProperty(ref _image2Selected, value);
                OnPropertyChanged(nameof(Image2Selected));
            }
        }

        bool _hasImage1;

        public bool HasImage1
        {
            get => _hasImage1;
            set => SetProperty(ref _hasImage1, value);
        }

        bool _hasImage2;

        public bool HasImage2
        {
            get => _hasImage2;
            set => SetProperty(ref _hasImage2, value);
        }
    }
}
