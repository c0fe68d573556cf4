using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    /// <summary>
    /// Wish list: the user's favourites, each with add-to-cart and remove.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPage : ContentPage
    {
        private readonly FavoritesViewModel _viewModel;

        public FavoritesPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new FavoritesViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloaded on every appearance, so hearts changed on other pages show here.
            _viewModel.LoadFavoritesCommand.Execute(null);
        }
    }
}
