/*
 * Holds the bindable state of an order rating form: the order number and its display text, a
 * numeric rating, five star image names and free-text comments. Each property notifies bindings
 * through SetProperty, and the class computes nothing from these values.
 */
namespace GalsaVo.ViewModels
{
    public class RatingViewModel : BaseViewModel
    {
        /// <summary>
        /// Image name that every star starts with before any selection is applied.
        /// </summary>
        private const string _ratingStartDefault = "star_default.png";

        private long _orderNumber = 0;
        private string _displayOrderNumber = null;
        private bool _isRated = false;
        /// <summary>
        /// Starts at 0. No setter in this class keeps it in step with the five star images, which
        /// change independently.
        /// </summary>
        private int _rating = 0;
        private string _ratingStar1 = _ratingStartDefault;
        private string _ratingStar2 = _ratingStartDefault;
        private string _ratingStar3 = _ratingStartDefault;
        private string _ratingStar4 = _ratingStartDefault;
        private string _ratingStar5 = _ratingStartDefault;
        private string _comments;

        /// <summary>
        /// The numeric order number and DisplayOrderNumber are stored separately, and neither is
        /// derived from the other here.
        /// </summary>
        public long OrderNumber
        {
            get { return _orderNumber; }
            set { SetProperty(ref _orderNumber, value); }
        }

        public string DisplayOrderNumber
        {
            get { return _displayOrderNumber; }
            set { SetProperty(ref _displayOrderNumber, value); }
        }

        public bool IsRated
        {
            get { return _isRated; }
            set { SetProperty(ref _isRated, value); }
        }

        public int Rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        public string RatingStar1
        {
            get { return _ratingStar1; }
            set { SetProperty(ref _ratingStar1, value); }
        }

        public string RatingStar2
        {
            get { return _ratingStar2; }
            set { SetProperty(ref _ratingStar2, value); }
        }

        public string RatingStar3
        {
            get { return _ratingStar3; }
            set { SetProperty(ref _ratingStar3, value); }
        }

        public string RatingStar4
        {
            get { return _ratingStar4; }
            set { SetProperty(ref _ratingStar4, value); }
        }

        public string RatingStar5
        {
            get { return _ratingStar5; }
            set { SetProperty(ref _ratingStar5, value); }
        }

        public string Comments
        {
            get { return _comments; }
            set { SetProperty(ref _comments, value); }
        }

        public RatingViewModel()
        {
            Title = "Rating";
        }
    }
}
