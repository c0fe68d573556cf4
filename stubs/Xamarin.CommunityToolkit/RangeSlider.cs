// Stand-in for Xamarin.CommunityToolkit RangeSlider (not served here): keeps Minimum <= Lower <= Upper <= Maximum
// and raises ValueChanged when LowerValue or UpperValue changes; nothing is drawn.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(RangeSlider), 0.0,
                propertyChanged: (b, o, n) => ((RangeSlider)b).OnMinimumChanged());

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(RangeSlider), 1.0,
                propertyChanged: (b, o, n) => ((RangeSlider)b).OnMaximumChanged());

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(double), typeof(RangeSlider), 0.0, BindingMode.TwoWay,
                coerceValue: (b, v) => ((RangeSlider)b).Clamp((double)v),
                propertyChanged: (b, o, n) => ((RangeSlider)b).OnLowerChanged());

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(double), typeof(RangeSlider), 1.0, BindingMode.TwoWay,
                coerceValue: (b, v) => ((RangeSlider)b).Clamp((double)v),
                propertyChanged: (b, o, n) => ((RangeSlider)b).OnUpperChanged());

        public static readonly BindableProperty StepValueProperty =
            BindableProperty.Create(nameof(StepValue), typeof(double), typeof(RangeSlider), 0.0);

        public static readonly BindableProperty TrackHighlightColorProperty =
            BindableProperty.Create(nameof(TrackHighlightColor), typeof(Color), typeof(RangeSlider), Color.Default);

        public static readonly BindableProperty LowerThumbColorProperty =
            BindableProperty.Create(nameof(LowerThumbColor), typeof(Color), typeof(RangeSlider), Color.Default);

        public static readonly BindableProperty UpperThumbColorProperty =
            BindableProperty.Create(nameof(UpperThumbColor), typeof(Color), typeof(RangeSlider), Color.Default);

        public static readonly BindableProperty ValueLabelStringFormatProperty =
            BindableProperty.Create(nameof(ValueLabelStringFormat), typeof(string), typeof(RangeSlider), "{0:0.##}");

        public double MinimumValue
        {
            get => (double)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public double MaximumValue
        {
            get => (double)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public double LowerValue
        {
            get => (double)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public double UpperValue
        {
            get => (double)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        // Kept only; values are not snapped to the step, so they read back as set.
        public double StepValue
        {
            get => (double)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public Color TrackHighlightColor
        {
            get => (Color)GetValue(TrackHighlightColorProperty);
            set => SetValue(TrackHighlightColorProperty, value);
        }

        public Color LowerThumbColor
        {
            get => (Color)GetValue(LowerThumbColorProperty);
            set => SetValue(LowerThumbColorProperty, value);
        }

        public Color UpperThumbColor
        {
            get => (Color)GetValue(UpperThumbColorProperty);
            set => SetValue(UpperThumbColorProperty, value);
        }

        public string ValueLabelStringFormat
        {
            get => (string)GetValue(ValueLabelStringFormatProperty);
            set => SetValue(ValueLabelStringFormatProperty, value);
        }

        public event EventHandler ValueChanged;

        double Clamp(double value) => Math.Max(MinimumValue, Math.Min(MaximumValue, value));

        void OnMinimumChanged()
        {
            if (MaximumValue < MinimumValue)
                MaximumValue = MinimumValue;
            LowerValue = Clamp(LowerValue);
            UpperValue = Clamp(UpperValue);
        }

        void OnMaximumChanged()
        {
            if (MinimumValue > MaximumValue)
                MinimumValue = MaximumValue;
            LowerValue = Clamp(LowerValue);
            UpperValue = Clamp(UpperValue);
        }

        // A lower value above the upper one pushes the upper value along (and the reverse below),
        // so values can be set in either order and read back as set.
        void OnLowerChanged()
        {
            if (UpperValue < LowerValue)
                UpperValue = LowerValue;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnUpperChanged()
        {
            if (LowerValue > UpperValue)
                LowerValue = UpperValue;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
