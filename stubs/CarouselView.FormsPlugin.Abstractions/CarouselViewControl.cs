// Stand-in for CarouselView.FormsPlugin.Abstractions (not served here): a carousel that shows one item,
// the one at Position. Items that are Views are shown as they are; other items are realised from
// ItemTemplate (bound to the item), or shown as a Label of their text when there is no template.
// Changing Position (as a swipe would) shows that item and raises PositionSelected. Orientation and the
// indicator settings are visual and only stored.
namespace CarouselView.FormsPlugin.Abstractions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using Xamarin.Forms;

    public enum CarouselViewOrientation
    {
        Horizontal
    }

    public enum HorizontalIndicatorsPosition
    {
        Bottom
    }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged(o as IEnumerable, n as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowCurrent());

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(
            nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnPositionChanged((int)n));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>Index of the item shown.</summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public CarouselViewOrientation Orientation { get; set; }

        public bool ShowIndicators { get; set; }

        public Color CurrentPageIndicatorTintColor { get; set; }

        public Color IndicatorsTintColor { get; set; }

        public HorizontalIndicatorsPosition HorizontalIndicatorsPosition { get; set; }

        public event EventHandler<PositionSelectedEventArgs> PositionSelected;

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnItemsChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnItemsChanged;
            ShowCurrent();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowCurrent();
        }

        void OnPositionChanged(int position)
        {
            ShowCurrent();
            PositionSelected?.Invoke(this, new PositionSelectedEventArgs { NewValue = position });
        }

        void ShowCurrent()
        {
            List<object> items = ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
            {
                Content = null;
                return;
            }
            if (Position < 0 || Position >= items.Count)
            {
                // Setting Position shows the item again and reports the new position.
                Position = Math.Min(Math.Max(Position, 0), items.Count - 1);
                return;
            }
            Content = Realise(items[Position]);
        }

        View Realise(object item)
        {
            var template = ItemTemplate;
            if (template == null)
                return item as View ?? new Label { Text = item?.ToString() };
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null)
                view.BindingContext = item;
            return view;
        }
    }
}
