/*
 * Backs the start screen. It loads ads and action groups from the app-init call, and runs a
 * search-as-you-type suggestion list whose box height follows the number of results. Suggestion
 * requests are numbered, so a reply that arrives after a newer request has started is dropped.
 * Both loaders rebuild their collections while holding the `load` lock, and EatException turns a
 * failed service call into a default result.
 */
namespace GalsaVo.ViewModels
{
    using GalsaVo.Model;
    using GalsaVo.Model.Transport;
    using GalsaVo.Util;
    using GalsaVo.Util.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class StartViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared by both loaders. It guards only the synchronous collection updates, because an
        /// await cannot appear inside a lock.
        /// </summary>
        private object load = new object();

        private bool _showSuggestions;

        /// <summary>
        /// Raised by one on every suggestion request, including ones for empty text, so only the
        /// latest request may show results.
        /// </summary>
        private int _suggestionRequest;

        private double _suggestionBoxHeight = 350;

        public ObservableCollection<InitAd> Ads { get; set; }

        public ObservableCollection<StartItemsViewModel> Actions { get; set; }

        public ObservableCollection<string> Suggestions { get; set; }

        public Command LoadCommand { get; set; }

        public System.Windows.Input.ICommand LoadPredictiveListCommand { get; set; }

        public double SuggestionBoxHeight
        {
            get => _suggestionBoxHeight;
            set => SetProperty(ref _suggestionBoxHeight, value);
        }

        public bool ShowSuggestions
        {
            get => _showSuggestions;
            set => SetProperty(ref _showSuggestions, value);
        }

        public StartViewModel()
        {
            Ads = new ObservableCollection<InitAd>();
            Actions = new ObservableCollection<StartItemsViewModel>();
            Suggestions = new ObservableCollection<string>();

            LoadCommand = new Command(async s => await ExecuteLoadInit());
            LoadPredictiveListCommand = new Command(async s => await ExecuteLoadPredictiveListCommand((string)s));
        }

        private async Task ExecuteLoadInit()
        {
            IsBusy = true;
            AppInit initData = await _productService.GetAppInit();

            lock (load)
            {

                Ads.Clear();
                Actions.Clear();

                // Missing ads or actions leave the matching collection cleared rather than keeping
                // the old items.
                if (initData?.Result?.Ads != null)
                {
                    foreach (var item in initData.Result.Ads)
                    {
                        Ads.Add(item);
                    }
                }

                if (initData?.Result?.Actions != null)
                {
                    // Each chunk from Partition(4) becomes one StartItemsViewModel row.
                    foreach (var item in initData.Result.Actions.Partition(4))
                    {
                        Actions.Add(new StartItemsViewModel()
                        {
                            Actions = new ObservableCollection<GalsaVo.Model.Transport.Action>(item)
                        });
                    }
                }
                OnPropertyChanged(nameof(Ads));
                OnPropertyChanged(nameof(Actions));
            }

            IsBusy = false;
        }

        /// <summary>
        /// This does not advance _suggestionRequest, so a reply still in flight can show
        /// suggestions again after this runs.
        /// </summary>
        public void ClearSuggestions()
        {
            ShowSuggestions = false;
            Suggestions.Clear();
        }
        private async Task ExecuteLoadPredictiveListCommand(string text)
        {
            // Stale suggestions are removed before anything else, even when the new text is empty.
            Suggestions.Clear();
            int request = ++_suggestionRequest;

            // Empty text ends here after invalidating any pending reply, and ShowSuggestions keeps
            // its current value.
            if (string.IsNullOrEmpty(text))
                return;

            // An analytics event is logged for every non-empty text, before the service is called.
            _analyticsService.LogEvent("view_search_results", new Dictionary<string, string>
            {
                { "search_term", text }
            });

            PredectiveListWithSugerenceResponse autocompleteResponse = await EatException<PredectiveListWithSugerenceResponse>
                (() => _productService.GetPredictiveListWithSugerence(text));

            // For example, "asp" is request 1 and "aspi" is request 2. If the reply to 1 arrives
            // after 2 started, 1 no longer equals 2 and that reply is dropped.
            if (request != _suggestionRequest)
                return;

            // With no products nothing is shown, even when a Sugerence is present.
            if (autocompleteResponse == null || autocompleteResponse.Result == null || autocompleteResponse.Result.Products == null || !autocompleteResponse.Result.Products.Any())
            {
                IsBusy = false;
                return;
            }

            lock (load)
            {
                try
                {
                    // Height is the product count times 38 on Android and 45 elsewhere; for
                    // example, 5 products on iOS give 225. The Sugerence row is not counted.
                    SuggestionBoxHeight = autocompleteResponse.Result.Products.Count() * (Device.RuntimePlatform == "Android" ? 38 : 45);

                    if (!string.IsNullOrEmpty(autocompleteResponse.Result.Sugerence))
                    {
                        Suggestions.Add(autocompleteResponse.Result.Sugerence);
                    }

                    if (autocompleteResponse.Result.Products != null)
                    {
                        autocompleteResponse.Result.Products.ForEach((p) => Suggestions.Add(p));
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
        /// Returns the awaited result. On an exception it clears IsBusy and returns default(T),
        /// which is null for reference types, so callers treat null as failure; the exception is
        /// not logged.
        /// </summary>
        public async Task<T> EatException<T>(Func<Task<T>> function)
        {
            try
            {
                return await function();
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            return default;
        }
    }

    /// <summary>
    /// Holds one chunk of start-screen actions for a single row.
    /// </summary>
    public class StartItemsViewModel
    {
        public ObservableCollection<GalsaVo.Model.Transport.Action> Actions { get; set; }
    }
}
