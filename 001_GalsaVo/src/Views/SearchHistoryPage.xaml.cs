using GalsaVo.ViewModels;
using Xamarin.Forms;

namespace GalsaVo.Views
{
    public partial class SearchHistoryPage : ContentPage
    {
        SearchHistoryViewModel _viewModel;
        public SearchHistoryPage()
        {
            InitializeComponent();
            // One instance serves as binding context and is kept in the field, so the command
            // below runs on the object the page binds to.
            BindingContext = _viewModel = new SearchHistoryViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just after construction, so products reload whenever
            // the page is shown again.
            _viewModel.LoadProductsCommand.Execute(null);
        }
    }
}
