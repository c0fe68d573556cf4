/*
 * Loads events from the events service and shapes them for a grouped display. The list is split
 * with Partition(8), and each part is wrapped in an EventsGroupItemsViewModel. Each event gets a
 * placeholder image when it has none, plus alternating alignment and, on iOS, margins.
 * IsRefreshing brackets the load so a refresh indicator can follow it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Util.Extensions;
using Xamarin.Forms;


namespace GalsaVo.ViewModels
{
    public class EventsListViewModel : BaseViewModel
    {
        private bool _isRefreshing;

        public EventsListViewModel()
        {
            LoadEventsCommand = new Command(OnLoadEventsCommand);
        }

        public ICommand LoadEventsCommand { get; }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public ObservableCollection<EventsGroupItemsViewModel<Event>> Events { get; set; }
            = new ObservableCollection<EventsGroupItemsViewModel<Event>>();

        /// <summary>
        /// async void, as the command handler needs; an exception from GetEvents is caught here so
        /// it does not escape the handler, and IsRefreshing is always reset.
        /// </summary>
        private async void OnLoadEventsCommand(object o)
        {
            IsRefreshing = true;

            try
            {
                Events.Clear();
                var eventsList = await _eventsService.GetEvents();
                // index runs across all groups and is never reset, so the alternation continues
                // from one group into the next; if a group holds eight events, the next group's
                // first event has index 8 and counts as even.
                int index = 0;
                foreach (var eventGroup in eventsList.Partition(8))
                {
                    // Each group gets its own fresh collection, so events from different groups
                    // never share one.
                    var group = new EventsGroupItemsViewModel<Event>
                    {
                        Events = new ObservableCollection<Event>()
                    };

                    foreach (var item in eventGroup)
                    {
                        if (item.ImageLink == null)
                        {
                            // Events without an image link get a fixed placeholder image link.
                            item.ImageLink = new Uri("https://storage.example/app/NoDisponible.jpg");
                        }
                        // Even indexes align to End and odd indexes to Start, so consecutive
                        // events alternate sides.
                        item.Layout = index % 2 == 0 ? LayoutOptions.End : LayoutOptions.Start;
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // Only on iOS an inner 10-unit gap is added: a right margin for even
                            // events and a left margin for odd ones.
                            item.Margin = index % 2 == 0 ? new Thickness(0, 0, 10, 0) : new Thickness(10, 0, 0, 0);
                        }
                        group.Events.Add(item);
                        index++;
                    }

                    Events.Add(group);
                }
            }
            catch (Exception ex)
            {
                // Loading failed; the list stays as it is and a later refresh can try again.
                Logs.Exception(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }

    public class EventsGroupItemsViewModel<T>
    {
        public ObservableCollection<T> Events { get; set; }
    }
}
