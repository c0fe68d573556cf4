// Stand-in for OnScreenSizeMarkup.Forms.OnScreenSize (not served here): a markup extension that
// picks the value for the screen category of Manager.Current and converts it to the type of the
// target property (IProvideValueTarget.TargetProperty). Categories map to properties as:
// Small -> Small, iPhone -> Medium, iPhoneX -> Large, XLarge and XXLarge -> ExtraLarge; Unknown, or
// a category whose property is not set, falls back to DefaultSize. ExtraSmall has no category here.
using System;
using System.Globalization;
using System.Reflection;
using OnScreenSizeMarkup.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OnScreenSizeMarkup.Forms
{
    public class OnScreenSize : IMarkupExtension
    {
        public object DefaultSize { get; set; }

        public object ExtraSmall { get; set; }

        public object Small { get; set; }

        public object Medium { get; set; }

        public object Large { get; set; }

        public object ExtraLarge { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var value = ValueFor(Manager.Current.GetCategory()) ?? DefaultSize;
            var valueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            return ConvertTo(value, TargetType(valueTarget?.TargetProperty));
        }

        private object ValueFor(ScreenCategories category)
        {
            switch (category)
            {
                case ScreenCategories.Small:
                    return Small;
                case ScreenCategories.iPhone:
                    return Medium;
                case ScreenCategories.iPhoneX:
                    return Large;
                case ScreenCategories.XLarge:
                case ScreenCategories.XXLarge:
                    return ExtraLarge;
                default:
                    return null;
            }
        }

        private static Type TargetType(object targetProperty)
        {
            if (targetProperty is BindableProperty bindableProperty)
                return bindableProperty.ReturnType;
            if (targetProperty is PropertyInfo propertyInfo)
                return propertyInfo.PropertyType;
            return null;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value;
            var text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            if (type == typeof(GridLength))
                return new GridLengthTypeConverter().ConvertFromInvariantString(text);
            if (type == typeof(Thickness))
                return new ThicknessTypeConverter().ConvertFromInvariantString(text);
            if (typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return value;
        }
    }
}
