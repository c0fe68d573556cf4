/*
 * A popup page that lets the user rate an order with one to five stars and a written comment. One
 * constructor takes only an order number and starts unrated; the other takes an Order and, if it
 * is already rated, preloads its comment and score and draws the stars. Star taps set the view
 * model's Rating and redraw the star images through the Ratings flags. Continue requires a
 * comment, sends the rating through the cart service, then closes the popup and alerts the result.
 * The close button instead records a skipped rating before closing.
 */
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingPopupPage : PopupPage
    {
        ICartService _cartService;
        RatingViewModel _viewModel;
        /// <summary>
        /// Filled flags per star, index 0 being star one; CheckUncheckStars only ever sets entries
        /// to true.
        /// </summary>
        bool[] Ratings;
        public RatingPopupPage(long orderNumber)
        {
            _cartService = DependencyService.Get<ICartService>();
            Ratings = new bool[5];
            InitializeComponent();
            BindingContext = _viewModel = new RatingViewModel();

            HasSystemPadding = false;
            _viewModel.OrderNumber = orderNumber;
	        _viewModel.IsRated = false;
            _viewModel.DisplayOrderNumber = $"{LocalizationResourceManager.Instance["NoOrder"]}: {_viewModel.OrderNumber}";
            CloseWhenBackgroundIsClicked = false;
        }

        public RatingPopupPage(Order order)
        {
            _cartService = DependencyService.Get<ICartService>();
            Ratings = new bool[5];
            InitializeComponent();
            BindingContext = _viewModel = new RatingViewModel();
            
            _viewModel.OrderNumber = order.OrderNumber;
            _viewModel.IsRated = order.IsRated;
            if (order.IsRated)
            {
                _viewModel.Comments = order.Rating.Comments;
                _viewModel.Rating = order.Rating.Qualification;
                CheckUncheckStars();
            }
            CloseWhenBackgroundIsClicked = false;
        }
        
		protected override bool OnBackButtonPressed()
		{

			// Returning true marks the back press as handled, so the hardware back button cannot
			// dismiss the popup.
			return true;
		}

        public async void OnCloseButtonTapped(object sender, EventArgs e)
        {
			_viewModel.IsBusy = true;
            // A skip is recorded as rating -100 with comment "skipped"; the call's result is
            // ignored and the popup closes anyway.
            await _cartService.RegisterRating(_viewModel.OrderNumber,(-100), "skipped");
			_viewModel.IsBusy = false;
			await Task.Delay(TimeSpan.FromSeconds(0.2));
			await ClosePopup();
        }

        async Task ClosePopup()
        {
            await TabNavigation.ClosePopupNavigationInstances();
        }

        /// <summary>
        /// Changing star images.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private String DisplayStart(bool value)
        {
            if (!value)
            {
                return "star_default.png";
            }
            return "star_green.png";
        }

        /// <summary>
        /// Highlights filled stars
        /// </summary>
        private void CheckUncheckStars()
        {
            // For Rating 3 the loop sets indexes 2, 1 and 0, so stars one to three turn green and
            // four and five keep the default image; Rating 0 sets none.
            for (int i = _viewModel.Rating - 1; i >= 0; i--)
            {
                Ratings[i] = true;
            }
            _viewModel.RatingStar1 = DisplayStart(Ratings[0]);
            _viewModel.RatingStar2 = DisplayStart(Ratings[1]);
            _viewModel.RatingStar3 = DisplayStart(Ratings[2]);
            _viewModel.RatingStar4 = DisplayStart(Ratings[3]);
            _viewModel.RatingStar5 = DisplayStart(Ratings[4]);
        }

        /// <summary>
        /// Reset stars.
        /// </summary>
        private void ResetStars()
        {
            // A fresh array clears flags left by an earlier, higher rating; going from 4 to 2
            // would otherwise leave stars three and four green.
            Ratings = new bool[5];
            CheckUncheckStars();
        }

        private void RankingStarTap_Tapped(object sender, EventArgs e)
        {
            // Once the order is rated, taps no longer change the stars.
            if (_viewModel.IsRated)
            {
                return;
            }
            // The star's value is read from the CommandParameter of the tapped Image's first
            // gesture recognizer.
            TapGestureRecognizer tap = (TapGestureRecognizer)((Image)sender).GestureRecognizers[0];
            _viewModel.Rating = int.Parse(tap.CommandParameter.ToString());
            ResetStars();
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // A missing comment blocks sending, whatever the star score.
            if (string.IsNullOrEmpty(_viewModel.Comments))
            {
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["RatingCommentValidation"]);
                return;
            }

			// IsBusy stops a second send while one is still awaiting the service.
			if (!(_viewModel.IsBusy))
			{
				_viewModel.IsBusy = true;
				if (await _cartService.RegisterRating(_viewModel.OrderNumber, _viewModel.Rating, _viewModel.Comments))
				{
                    _viewModel.IsBusy = false;
  					_viewModel.Comments = string.Empty;
					// The popup is closed before the success alert is shown.
					await ClosePopup();
					await Util.DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["RatingEvaluationSent"]);
				}
				else
				{
                    _viewModel.IsBusy = false;
                    await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["RatingEvaluationError"]);
				}
			}
        }
    }
}
