/*
 * Drives the search screen: typing loads grouped suggestions and product results from the product
 * service, barcode scans open a product page or a not-found message, and past keywords are kept as
 * a JSON string list under the "UserSearchHistory" key in TokenStore. Every list shown goes into
 * GroupingSuggestions, one group per section, each entry an anonymous object with Section and
 * Item. Suggestions and history share that collection, so loading history does nothing while
 * suggestions are shown, and ClearSuggestions must run before history can load again. IsBusy and
 * ShowSuggestions tell the view when to show the spinner and the box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalsaVo.Services;
using GalsaVo.Model;
using GalsaVo.Util;
using System.Windows.Input;
using GalsaVo.Views;
using GalsaVo.Util.Extensions;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace GalsaVo.ViewModels
{
    public class SearchPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for the suggestion box, created once in the constructor and then cleared
        /// and refilled in place rather than replaced.
        /// </summary>
        ObservableCollection<Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>> _groupingSuggestions;
        public ObservableCollection<Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>> GroupingSuggestions
        {
            get => _groupingSuggestions;
            set
            {
                SetProperty(ref _groupingSuggestions, value);
                OnPropertyChanged(nameof(GroupingSuggestions));
            }
        }

        public ICommand LoadSuggestionListCommand { get; set; }
        public ICommand LoadSearchHistoryCommand { get; set; }
        public ICommand LoadClearSearchHistoryCommand { get; set; }
        public ICommand SearchProductByBarcodeCommand { get; set; }
        public ICommand SaveSearchHistoryOnLocalStorageCommand { get; set; }
        public ICommand RemoveItemFromHistoryCommand { get; set; }
        /// <summary>
        /// Lock object for the suggestion rebuild in ExecuteLoadSuggestionListCommand; the lock
        /// body holds no await, and it only serializes callers on this same instance.
        /// </summary>
        object load = new object();
        /// <summary>
        /// Cap on product results shown, used both for the box height and for the results section.
        /// </summary>
        const int _viewResults = 20;

        bool _showSuggestions;
        public bool ShowSuggestions
        {
            get => _showSuggestions;
            set => SetProperty(ref _showSuggestions, value);
        }

        /// <summary>
        /// Pixel height of the suggestion box; starts at 350 and is recomputed from the row count
        /// on each successful suggestion load.
        /// </summary>
        double _suggestionBoxHeight = 350;
        public double SuggestionBoxHeight
        {
            get => _suggestionBoxHeight;
            set => SetProperty(ref _suggestionBoxHeight, value);
        }

        /// <summary>
        /// Búsqueda por código de barras.
        /// </summary>
        /// <returns>The search product by barcode.</returns>
        /// <param name="barcode">Barcode.</param>
        private async Task ExcecuteSearchProductByBarcodeCommand(string barcode)
        {
            // Only the first match is used; an empty result leaves product null and takes the
            // not-found path.
            Product product = null;

            var data = await _productService.SearchProductByCode(barcode);
            if (data.Count() > 0)
            {
                product = data.First();
            }

            if (product == null)
            {
                var notFoundMessage = LocalizationResourceManager.Instance["NoProductFound"];
                // The scanned code is placed into the localized "ScannedText" format, and the
                // not-found text follows on a new line.
                var fullMessage = string.Format(LocalizationResourceManager.Instance["ScannedText"], barcode) + Environment.NewLine + notFoundMessage;
                await TabNavigation.TabbedPage.Navigation.PushAsync(new CustomMessagePage(fullMessage));
            }
            else
            {
                await TabNavigation.TabbedPage.Navigation.PushAsync(new ProductDetailPage(product));
            }

        }
        public SearchPageViewModel() : base()
        {
            GroupingSuggestions = new ObservableCollection<Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>>();
            // Each command casts its parameter to string, so the view must bind a string (or null)
            // as the command parameter.
            LoadSuggestionListCommand = new Command(async (s) => await ExecuteLoadSuggestionListCommand((string)s));
            LoadSearchHistoryCommand = new Command(async () => await ExecuteLoadSearchHistoryCommand());
            SearchProductByBarcodeCommand = new Command(async (s) => await ExcecuteSearchProductByBarcodeCommand((string)s));
            SaveSearchHistoryOnLocalStorageCommand = new Command(async s => await ExcecuteSaveSearchHistoryInLocalStorage(((string)s)));
            RemoveItemFromHistoryCommand = new Command(async s => await ExcecuteRemoveItemFromHistory(((string)s)));

        }

        /// <summary>
        /// Carga la lista de sugerencias y los productos encontrados.
        /// </summary>
        /// <returns>The load suggestion list command.</returns>
        /// <param name="text">Text.</param>
        async Task ExecuteLoadSuggestionListCommand(string text)
        {
            // The list is emptied and the box flagged visible before any checks, so empty text
            // leaves an open, empty box.
            IsBusy = true;
            GroupingSuggestions.Clear();
            ShowSuggestions = true;
            if (string.IsNullOrEmpty(text))
            {
                IsBusy = false;
                return;
            }

            _analyticsService.LogEvent("view_search_results", new Dictionary<string, string> { { "search_term", text } });
            // EatException turns any service failure into null, which ends the load quietly with
            // IsBusy reset.
            var suggestionResponse = await EatException(() => _productService.GetSuggestion(text));
            if (suggestionResponse == null)
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    ClearSuggestions();

                    // Row count times a per-platform row height (38 on Android, 45 elsewhere);
                    // categories are counted here too. Example: 3 suggestions, 2 categories and 25
                    // results count as 3 + 2 + 20 = 25 rows, so 950 on Android.
                    SuggestionBoxHeight = (suggestionResponse.Suggestions.Items.Count() + suggestionResponse.Categories.Items.Count() + suggestionResponse.Results.Items.Take(_viewResults).Count()) * (Device.RuntimePlatform == "Android" ? 38 : 45);

                    // Each item is wrapped in a one-item grouping tagged with its section, so
                    // suggestions and products can be merged and regrouped by key below.
                    var suggestions = from suggestion in suggestionResponse.Suggestions.Items select new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(Search.Sugerencias, new List<object> { suggestion });
                    var products = from product in suggestionResponse.Results.Items.Take(_viewResults) select new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(Search.Resultados, new List<object> { product });

                    // GroupBy keeps first-seen key order, so the suggestions section comes before
                    // the results section; a section with no items produces no group.
                    var result = suggestions.Concat(products)
                        .GroupBy(item => item.Key)
                        .Select(group =>
                        {
                            string section = group.Key;
                            var finalList = from item in @group from i in item select new { Section = section, Item = i };
                            return new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(group.Key, finalList);
                        });

                    result.ToList().ForEach(GroupingSuggestions.Add);
                    // Shown again because ClearSuggestions above set it to false.
                    ShowSuggestions = true;
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally { IsBusy = false; }
            }
        }

        private async Task ExecuteLoadSearchHistoryCommand()
        {
            try
            {
                // Suggestions already on screen win; history only fills an empty box.
                if (GroupingSuggestions.Count > 0)
                    return;

                ClearSuggestions();
                // Read as a typed list; a malformed stored value lands in the JsonException
                // handler, while other exceptions are not caught here.
                var memory = await TokenStore.GetData<List<string>>("UserSearchHistory");
                if (memory != null && memory.Count() > 0)
                {
                    var result = (from history in memory select new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(Search.Historial, new List<object> { history })).GroupBy(item => item.Key)
                        .Select(group =>
                        {
                            var resultList = from item in @group from i in item select new { Section = @group.Key, Item = i };
                            // History entries are listed in ascending string order, not in the
                            // order they were saved.
                            var pp = from item in resultList orderby item.Item ascending select item;
                            return new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(group.Key, pp);
                        });

                    result.ToList().ForEach(GroupingSuggestions.Add);
                    ShowSuggestions = true;
                }
            }
            catch (JsonException err)
            {
                Console.WriteLine("Error al deserializar JSON: " + err.Message);
            }
        }

        public void ClearSuggestions()
        {
            ShowSuggestions = false;
            GroupingSuggestions.Clear();
        }

        /// <summary>
        /// Limpça el historial y cierra la lista de sugerencias.
        /// </summary>
        /// <returns>The search history.</returns>
        public async Task ClearSearchHistory()
        {
            // An empty list is stored rather than the key being removed, so later reads get a list
            // with no items.
            await TokenStore.SaveData("UserSearchHistory", new List<string>());
            ClearSuggestions();
        }

        async Task ExcecuteSaveSearchHistoryInLocalStorage(string keyword)
        {
            try
            {
                var itemList = new List<string>();
                // Read as a raw string and deserialized here; a missing value starts from an empty
                // list.
                var history = await TokenStore.GetData("UserSearchHistory");
                if (history != null)
                    itemList = JsonConvert.DeserializeObject<List<string>>(history);

                itemList.Add(keyword.Capitalize());
                // Distinct keeps the first occurrence, so searching a keyword already stored does
                // not add it twice or move it.
                await TokenStore.SaveData("UserSearchHistory", itemList.Distinct());
            }
            catch (JsonException er)
            {
                Console.WriteLine("Error deserializando JSON: " + er.Message);
            }
        }

        private async Task ExcecuteRemoveItemFromHistory(string word)
        {
            // The box is emptied first and rebuilt from the stored history after the removal.
            GroupingSuggestions.Clear();
            OnPropertyChanged(nameof(GroupingSuggestions));
            var memory = await TokenStore.GetData<List<string>>("UserSearchHistory");

            if (memory != null && memory.Count() > 0)
            {
                // List.Remove drops only the first matching entry and does nothing if the word is
                // not stored.
                memory.Remove(word);

                // The list shown is rebuilt from memory and not from this de-duplicated copy;
                // removing the last entry leaves the box visible but empty.
                await TokenStore.SaveData("UserSearchHistory", memory.Distinct());

                (from history in memory select new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(Search.Historial, new List<object> { history })).GroupBy(item => item.Key)
                        .Select(group =>
                        {
                            var resultList = from item in @group from i in item select new { Section = @group.Key, Item = i };
                            var pp = from item in resultList orderby item.Item ascending select item;
                            return new Xamarin.CommunityToolkit.ObjectModel.Grouping<string, object>(group.Key, pp);
                        }).ToList().ForEach(GroupingSuggestions.Add);
                

                OnPropertyChanged(nameof(GroupingSuggestions));
                ShowSuggestions = true;
            }
        }

        /// <summary>
        /// Runs the call and swallows any exception, clearing IsBusy and returning the type's
        /// default (null for reference types), so callers test for null instead of catching.
        /// </summary>
        async Task<T> EatException<T>(Func<Task<T>> a)
        {
            try
            {
                return await a();
            }
            catch (Exception)
            {
                IsBusy = false;
            }

            return default(T);
        }
    }
}
