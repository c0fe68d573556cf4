/*
 * Builds a view model from the card string, binds the page to it, shades alternating list cells as
 * they appear, and marks the view model busy each time the page shows.
 */
using GalsaVo.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TorvoVelPage : ContentPage
    {
        TorvoVelViewModel _viewModel;
        /// <summary>
        /// Flips once per appearing cell, so shading follows the order cells appear rather than
        /// item position.
        /// </summary>
        bool IsRowEven;
        public TorvoVelPage(string card)
        {
            InitializeComponent();
            BindingContext = _viewModel = new TorvoVelViewModel(card);
        }

        private void ViewCell_Appearing(object sender, EventArgs e)
        {
            // The flag starts false, so the first cell stays unshaded and the second is tinted.
            if (IsRowEven)
            {
                var viewCell = (ViewCell)sender;
                if (viewCell.View != null)
                {
                    viewCell.View.BackgroundColor = Color.FromRgb(246, 246, 246);
                }
            }
            IsRowEven = !IsRowEven;
        }

        protected override void OnAppearing()
        {
            _viewModel.IsBusy = true;
        }
    }
}
