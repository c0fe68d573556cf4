/*
 * Runs the product search screen: typed text is debounced and turned into suggestions or search
 * history, and a camera barcode scan opens a modal scanner whose result runs a barcode search
 * command. Each keystroke cancels the pending lookup through the shared _tokenSource, so only the
 * latest text goes on to the view model after a one-second pause. Choosing a suggestion, history
 * or category entry opens a results page. Choosing a product result looks it up by barcode and
 * opens its detail page, or a not-found message page.
 */
using GalsaVo.Converters;
using GalsaVo.Model;
using GalsaVo.Services.Models;
using GalsaVo.Services.Abstraction;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using ZXing;
using ZXing.Net.Mobile.Forms;
using GalsaVo.Controls.ui;
using OnScreenSizeMarkup.Forms;
using FFImageLoading.Forms;
using System.Linq;
using Xamarin.Essentials;
using Refit;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;


namespace GalsaVo.Views
{
    public partial class SearchPage : ContentPage
    {
        private readonly SearchPageViewModel _viewModel;
        /// <summary>
        /// Replaced on every text change after the previous one is cancelled, so only the most
        /// recent pending lookup survives its delay.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private string _searchText;
        private ZXingScannerPage scanner = null;
        private readonly IProductService _productService;


        public SearchPage(string searchText = "")
        {
            _productService = DependencyService.Get<IProductService>();
            InitializeComponent();
            BindingContext = _viewModel = new SearchPageViewModel();
            // Interpolating a null argument gives an empty string, so _searchText is never null.
            _searchText = $"{searchText}";
        
        }

        /// <summary>
        /// The list selection is cleared on each appearance, because ListView raises ItemSelected
        /// only when the selection changes, and re-choosing the same entry would otherwise do
        /// nothing.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            LoadSearchHistory();
            if (!String.IsNullOrEmpty(_searchText))
            {
                SearchEntry.Value = _searchText;

            }
            SuggestionList.SelectedItem = null;

            //TokenStore limpia la seleccion del filtro
            await TokenStore.SaveData("FILTER", null);
        }

        private async void OnSearchButtonClicked(object sender, EventArgs e){
            await TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPageResult(SearchEntry.Value));
        }

        /// <summary>
        /// Returns Granted at once when the camera is already allowed; otherwise it may show the
        /// rationale alert, then prompts and returns whatever status the prompt yields.
        /// </summary>
        async Task<PermissionStatus> RequestPermissions()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            if (status != PermissionStatus.Granted)
            {

                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert(LocalizationResourceManager.Instance["AccessCamaraTitle"], LocalizationResourceManager.Instance["AccessCamaraDescription"], "OK");

                }

                status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            }
            return status;
        }

        private async void CameraButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var currentPerms = await RequestPermissions();

                if (currentPerms != PermissionStatus.Granted)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["AccessCamaraTakePhoto"]);
                    return;
                }

                // The overlay's close action dismisses the modal scanner without scanning.
                BarcodeScannerConfiguration.CreateCustomViewOverlay(async () =>
                {
                    await Navigation.PopModalAsync(true);
                });

                scanner = new ZXingScannerPage(BarcodeScannerConfiguration.BehaiviorOptions, BarcodeScannerConfiguration.overlay);
                scanner.IsScanning = true;
                await Navigation.PushModalAsync(scanner);
                scanner.OnScanResult += (result) =>
                {
                    // Scanning stops at the first result, so a single scan produces one callback
                    // and not a stream of repeats.
                    scanner.IsScanning = false;
                    // Closing the modal and running the command are done on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        string barcodeFormat = result?.BarcodeFormat.ToString() ?? string.Empty;
                        // An empty format makes TryParse fail and leaves the default enum value,
                        // which is why the empty string is rejected below before the parsed value
                        // is trusted.
                        Enum.TryParse(barcodeFormat, out BarcodeFormat _barcodeFormat);
                        Logs.Log($"barcode format: {barcodeFormat}");


                        // Only formats listed in ZXingBarcodeFormats close the scanner and search
                        // with the decoded text.
                        if (!string.IsNullOrEmpty(barcodeFormat) && BarcodeScannerConfiguration.ZXingBarcodeFormats.Contains(_barcodeFormat))
                        {
                            await Navigation.PopModalAsync(true);
                            _viewModel.SearchProductByBarcodeCommand.Execute(result.Text);
                        }
                    });
                };
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message); // Imprime el mensaje de depuración en la consola
            }
        }



        /// <summary>
        /// For example, typing "milk" and then "milks" within a second cancels the "milk" call, and
        /// only "milks" reaches the view model.
        /// </summary>
        private async void OnTextChange(object sender, TextChangedEventArgs e)
        {
            IsBusy = true;
            if (this._tokenSource != null)
            {
                this._tokenSource.Cancel();
            }

            this._tokenSource = new CancellationTokenSource();
            await this.PerformTextChanged(sender as InputView, e.NewTextValue, this._tokenSource.Token);
            IsBusy = false;
        }

        private async Task PerformTextChanged(InputView inputView, string newTextValue, CancellationToken token)
        {
            // The delay is not given the token, so a cancelled call still waits the full second
            // and then leaves at the check below.
            await Task.Delay(TimeSpan.FromSeconds(1));

            // if task canceled or load page, exit.
            if (token.IsCancellationRequested)
                return;

            if (newTextValue == null)
                return;

            if (_viewModel.LoadSuggestionListCommand != null && _viewModel.LoadSuggestionListCommand.CanExecute(newTextValue))
            {
                // Text over three characters, such as "milk", is saved to history and loads
                // suggestions. Text of three or fewer, such as "mil", clears the suggestions and
                // shows the history again. Both paths need CanExecute to pass.
                if (newTextValue.Length > 3)
                {
                    _viewModel.SaveSearchHistoryOnLocalStorageCommand.Execute(newTextValue);
                    _viewModel.LoadSuggestionListCommand.Execute(newTextValue);
                }

                if (newTextValue.Length <= 3 || string.IsNullOrEmpty(newTextValue))
                {
                    _viewModel.ClearSuggestions();
                    LoadSearchHistory();
                }
                
            }

            
        }
        private async void SuggestionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Items carry a Section and an Item. A null selection, such as the one set in
            // OnAppearing, is ignored.
            dynamic item = e.SelectedItem;
            if (item != null && item.Section != null && item.Item != null)
            {
                var section = item.Section;
                var selectedItem = item.Item;
                if(section == Search.Sugerencias ||
                    section == Search.Historial ||
                    section == Search.Categorias
                  )
                {
                    await TabNavigation.TabbedPage.Navigation.PushAsync(new SearchPageResult(selectedItem, section));
                    HideSuggestionBox();
                }
                else if (section == Search.Resultados)
                {
                    // Result entries are SuggestionProduct items. The full product is fetched by
                    // barcode, and the first match is opened.
                    SuggestionProduct suggestionProduct = selectedItem;
                    //open product detail page here
                    List<Product> products = await _productService.SearchProductByCode(suggestionProduct.BarCode);
                    if (products.Count() > 0)
                        await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(products.First()));                    
                    else
                       await TabNavigation.TabbedPage.Navigation.PushAsync(new CustomMessagePage(LocalizationResourceManager.Instance["NoProductFound"])); //No hay produto
                }
            }
        }

        private void HideSuggestionBox() 
        {
            SearchEntry.Value = string.Empty;
            _viewModel.ClearSuggestions();
            // The change notification is raised on the page itself, not on the view model.
            OnPropertyChanged("ShowSuggestions");
        }

        private async void OnClearHistoryClick(object sender, EventArgs e)
        {
            await _viewModel.ClearSearchHistory();

        }

        private void LoadSearchHistory()
        {
            // Runs only when the command exists and allows execution with a null parameter.
            if (_viewModel.LoadSearchHistoryCommand != null && _viewModel.LoadSearchHistoryCommand.CanExecute(null))
            {
                _viewModel.LoadSearchHistoryCommand.Execute(null);
            }
        }

        private async void RemoveElementFromHistory_Tapped(object sender, EventArgs e)
        {
            // Vibrates for Configuration.VibrationTime seconds as tap feedback before the entry is
            // removed.
            Vibration.Vibrate(TimeSpan.FromSeconds(Configuration.VibrationTime));
            // The cast assumes a tap gesture event. Its Parameter is the history entry passed to
            // the remove command.
            var itemToRemove = ((TappedEventArgs)e).Parameter;
            _viewModel.RemoveItemFromHistoryCommand.Execute(itemToRemove);
        }
    }
}
