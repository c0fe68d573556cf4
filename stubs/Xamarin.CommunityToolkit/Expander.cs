// Stand-in for Xamarin.CommunityToolkit Expander (not served here): shows Header; tapping it toggles IsExpanded,
// and the Content (or a view made from ContentTemplate) is shown only while IsExpanded is true.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null,
                propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
                propertyChanged: (b, o, n) => ((Expander)b).UpdateContent());

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), null,
                propertyChanged: (b, o, n) => ((Expander)b).UpdateContent());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Expander)b).UpdateContent());

        readonly ContentView contentHolder = new ContentView { IsVisible = false };
        readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
            Children.Add(contentHolder);
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        // Animations are not played here; the values are kept.
        public Easing ExpandAnimationEasing { get; set; }

        public uint ExpandAnimationLength { get; set; } = 250;

        public Easing CollapseAnimationEasing { get; set; }

        public uint CollapseAnimationLength { get; set; } = 250;

        void OnHeaderChanged(View oldHeader, View newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(headerTap);
                Children.Remove(oldHeader);
            }
            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(headerTap);
                Children.Insert(0, newHeader);
            }
        }

        void UpdateContent()
        {
            // A template is realised the first time the expander opens, as the content is not needed before.
            if (Content == null && ContentTemplate != null && IsExpanded)
                Content = (View)ContentTemplate.CreateContent();
            if (contentHolder.Content != Content)
                contentHolder.Content = Content;
            contentHolder.IsVisible = IsExpanded && Content != null;
        }
    }
}
