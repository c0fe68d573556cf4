using GalsaVo.ViewModels;
using System;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    public partial class LoyaltiesUserPage : ContentPage
    {
        private LoyaltiesUserViewModel _viewModel;

        /// <summary>
        /// Flips on each cell's Appearing event and starts false, so the first cell keeps its
        /// default background, the second turns light grey, and so on.
        /// </summary>
        bool IsRowEven;

        public LoyaltiesUserPage(string card)
        {
            InitializeComponent();

            // The same view model instance serves as the page's binding source and is kept for
            // OnAppearing to reach.
            BindingContext = _viewModel = new LoyaltiesUserViewModel(card);
        }

        private void ViewCell_Appearing(object sender, EventArgs e)
        {

            if (IsRowEven)  // even
            {
                var f = ((ViewCell)sender);

                if (f.View != null)
                    f.View.BackgroundColor = Color.FromRgb(246, 246, 246);
            }

            IsRowEven = !IsRowEven;
        }

        protected override void OnAppearing()
        {
            // Raised every time the page shows, not only on first display.
            _viewModel.IsBusy = true;
        }
    }
}
