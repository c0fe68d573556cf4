// Stand-in for Xamarin.Forms.PancakeView (not served here): a ContentView that hosts its Content and keeps
// CornerRadius, Border and Shadow; the border and shadow share the view's binding context. Nothing extra is drawn.
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty BorderProperty =
            BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView), null,
                propertyChanged: (b, o, n) => ((PancakeView)b).ShareBindingContext((BindableObject)n));

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView), null,
                propertyChanged: (b, o, n) => ((PancakeView)b).ShareBindingContext((BindableObject)n));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Border Border
        {
            get => (Border)GetValue(BorderProperty);
            set => SetValue(BorderProperty, value);
        }

        public DropShadow Shadow
        {
            get => (DropShadow)GetValue(ShadowProperty);
            set => SetValue(ShadowProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ShareBindingContext(Border);
            ShareBindingContext(Shadow);
        }

        void ShareBindingContext(BindableObject part)
        {
            if (part != null)
                SetInheritedBindingContext(part, BindingContext);
        }
    }

    public enum BorderDrawingStyle
    {
        Inside,
        Outside
    }

    public class Border : BindableObject
    {
        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);

        public static readonly BindableProperty DrawingStyleProperty =
            BindableProperty.Create(nameof(DrawingStyle), typeof(BorderDrawingStyle), typeof(Border), BorderDrawingStyle.Inside);

        public int Thickness
        {
            get => (int)GetValue(ThicknessProperty);
            set => SetValue(ThicknessProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public BorderDrawingStyle DrawingStyle
        {
            get => (BorderDrawingStyle)GetValue(DrawingStyleProperty);
            set => SetValue(DrawingStyleProperty, value);
        }
    }

    public class DropShadow : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(DropShadow), Color.Black);

        public static readonly BindableProperty BlurRadiusProperty =
            BindableProperty.Create(nameof(BlurRadius), typeof(float), typeof(DropShadow), 0f);

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(DropShadow), default(Point));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public float BlurRadius
        {
            get => (float)GetValue(BlurRadiusProperty);
            set => SetValue(BlurRadiusProperty, value);
        }

        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }
    }

    // {yummy:BorderMarkup Thickness=1, Color=...} in XAML gives a Border.
    public class BorderMarkup : IMarkupExtension<Border>
    {
        public int Thickness { get; set; }

        public Color Color { get; set; }

        public Border ProvideValue(System.IServiceProvider serviceProvider) =>
            new Border { Thickness = Thickness, Color = Color };

        object IMarkupExtension.ProvideValue(System.IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
