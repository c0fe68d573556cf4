/*
 * Drives the categories screen. It loads the category list from the product service and fills each
 * fixed slot with the entry whose description contains a Spanish or English text. Selecting a
 * category opens the items tab filtered by that category. Typed text fills a predictive search
 * list, and each search request is numbered so that a response arriving after a newer request has
 * started is dropped. EatException turns a failed service call into a default result, which the
 * search treats like an empty one.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CategoriesViewModel : BaseViewModel
    {
        public CategoriesViewModel()
        {
            LoadCategoriesCommand = new Command(async (s) => await ExecuteLoadCategoriesCommand());
            SelectCategoryCommand = new Command(async (s) => await ExecuteSelectCategoriesCommand(s));
            LoadPredictiveListCommand = new Command(async (s) => await ExecuteLoadPredictiveListCommand((string)s));
            // Suggestions is created once here and afterwards only cleared and refilled, so
            // bindings keep the same collection.
            Suggestions = new ObservableCollection<string>();
        }

        public ICommand LoadCategoriesCommand { get; set; }

        public ICommand SelectCategoryCommand { get; set; }

        public ICommand LoadPredictiveListCommand { get; set; }

        public ObservableCollection<string> Suggestions { get; set; }

        /// <summary>
        /// Starting height, used until a search sets it from the number of results.
        /// </summary>
        private double _suggestionBoxHeight = 350;
        public double SuggestionBoxHeight
        {
            get => _suggestionBoxHeight;
            set
            {
                SetProperty(ref _suggestionBoxHeight, value);
            }
        }

        private bool _showSuggestions;
        public bool ShowSuggestions
        {
            get => _showSuggestions;
            set
            {
                SetProperty(ref _showSuggestions, value);
            }
        }

        #region Properties

        private Category _medicamentos;

        public Category Medicamentos
        {
            get { return _medicamentos; }
            set { SetProperty(ref _medicamentos, value); }
        }

        private Category _genericos;

        public Category Genericos
        {
            get { return _genericos; }
            set { SetProperty(ref _genericos, value); }
        }

        private Category _bebes;

        public Category Bebes
        {
            get { return _bebes; }
            set { SetProperty(ref _bebes, value); }
        }

        private Category _higiene;

        public Category Higiene
        {
            get { return _higiene; }
            set { SetProperty(ref _higiene, value); }
        }

        private Category _minisuper;

        public Category Minisuper
        {
            get { return _minisuper; }
            set { SetProperty(ref _minisuper, value); }
        }

        private Category _bebidas;

        public Category Bebidas
        {
            get { return _bebidas; }
            set { SetProperty(ref _bebidas, value); }
        }

        private Category _estomacales;

        public Category Estomacales
        {
            get { return _estomacales; }
            set { SetProperty(ref _estomacales, value); }
        }

        private Category _vitaminicos;

        public Category Vitaminicos
        {
            get { return _vitaminicos; }
            set { SetProperty(ref _vitaminicos, value); }
        }

        private Category _curacion;

        public Category Curacion
        {
            get { return _curacion; }
            set { SetProperty(ref _curacion, value); }
        }

        private Category _ortopedia;

        public Category Ortopedia
        {
            get { return _ortopedia; }
            set { SetProperty(ref _ortopedia, value); }
        }

        private Category _pies;

        public Category Pies
        {
            get { return _pies; }
            set { SetProperty(ref _pies, value); }
        }

        private Category _sexual;

        public Category Sexual
        {
            get { return _sexual; }
            set { SetProperty(ref _sexual, value); }
        }

        #endregion

        /// <summary>
        /// Serializes refilling Suggestions in ExecuteLoadPredictiveListCommand.
        /// </summary>
        private object load = new object();

        /// <summary>
        /// Every search call increments this counter; a response is applied only if no newer call
        /// has started since.
        /// </summary>
        private int _predictiveRequest;

        async Task ExecuteLoadCategoriesCommand()
        {
            IsBusy = true;
            try
            {
                // A null list leaves every slot as it was.
                var categories = await _productService.GetCategories();
                if (categories != null)
                {
                    // Each slot takes the first category whose description contains either text.
                    // Contains is a case-sensitive ordinal match, and a slot with no match becomes
                    // null.
                    Medicamentos = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("medicamentos") ||
                            cat.Description.Contains("medicine"));
                    Genericos = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("genéricos") ||
                            cat.Description.Contains("generic medications"));
                    Bebes = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("bebés") ||
                            cat.Description.Contains("baby"));
                    Higiene = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("higiene y belleza") ||
                            cat.Description.Contains("personal care"));
                    Minisuper = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("minisúper") ||
                            cat.Description.Contains("groceries"));
                    Bebidas = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("bebidas") ||
                            cat.Description.Contains("beverages"));
                    Estomacales = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("estomacales") ||
                            cat.Description.Contains("digestive health"));
                    Vitaminicos = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("vitamínicos") ||
                            cat.Description.Contains("wellness"));
                    Curacion = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("material de curación") ||
                            cat.Description.Contains("first aid"));
                    Ortopedia = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("ortopedia") ||
                            cat.Description.Contains("orthopedic supports"));
                    Pies = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("cuidado de pies") ||
                            cat.Description.Contains("foot care"));
                    Sexual = categories.FirstOrDefault(cat =>
                            cat.Description.Contains("bienestar sexual") ||
                            cat.Description.Contains("sexual wellness"));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown; IsBusy is reset in finally either way.
                Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ExecuteSelectCategoriesCommand(object category)
        {
            // A null selection does nothing.
            if (category == null)
            {
                return;
            }

            var itemsPage = TabNavigation.LoadTab<ItemsPage>();
            // The tab's view model is set up before its load command runs, so the load sees this
            // category and the non-promotion mode.
            itemsPage.ViewModel.LastNavigatedPage = "CategoriesPageSelected";
            itemsPage.ViewModel.Category = ((Category)category).Description;
            itemsPage.ViewModel.IsPromotion = false;
            itemsPage.ViewModel.LoadProductsCommand.Execute(true);
        }

        private async Task ExecuteLoadPredictiveListCommand(string text)
        {
            // Old suggestions are cleared at once. The counter is bumped before the empty-text
            // check, so clearing the text also discards any search still in flight.
            Suggestions.Clear();
            var request = ++_predictiveRequest;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            _analyticsService.LogEvent("view_search_results",
                    new Dictionary<string, string>
                    {
                        { "search_term", text },
                    });

            var listResponse = await EatException(() => _productService.GetPredictiveListWithSugerence(text));

            // Example: typing starts calls 1 and 2; if call 1 returns after call 2 has started,
            // _predictiveRequest is 2, so call 1's result is dropped.
            if (request != _predictiveRequest)
            {
                return;
            }

            // With no usable products the method stops here: Suggestions stays empty from the
            // clear above and ShowSuggestions keeps its previous value.
            if (listResponse == null || listResponse.Result == null || listResponse.Result.Products == null || !listResponse.Result.Products.Any())
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    // Height counts product rows only, 38 per row on Android and 45 elsewhere:
                    // five products give 190 or 225. The Sugerence row, when present, is not
                    // counted.
                    SuggestionBoxHeight = listResponse.Result.Products.Count() * (Device.RuntimePlatform == Device.Android ? 38 : 45);

                    // A non-empty Sugerence entry goes first, ahead of the product entries.
                    if (!string.IsNullOrEmpty(listResponse.Result.Sugerence))
                    {
                        Suggestions.Add(listResponse.Result.Sugerence);
                    }

                    if (listResponse.Result.Products != null)
                    {
                        listResponse.Result.Products.ForEach(p => Suggestions.Add(p));
                    }

                    ShowSuggestions = true;
                }
                catch (Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Awaits the call and swallows any exception, resetting IsBusy and returning default(T),
        /// which is null for reference types such as the search response.
        /// </summary>
        public async Task<T> EatException<T>(Func<Task<T>> a)
        {
            try
            {
                return await a();
            }
            catch (Exception exp)
            {
                IsBusy = false;
                return default(T);
            }
        }
    }
}
