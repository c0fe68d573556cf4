/*
 * Defines an attached string property "Tag", with a null default, that any BindableObject can
 * carry. GetTag is an extension method, while SetTag is called statically.
 */
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public static class Metadata
    {
        public static readonly BindableProperty TagProperty = BindableProperty.Create("Tag", typeof(string), typeof(Metadata), null);

        public static string GetTag(this BindableObject bindable)
        {
            return (string)bindable.GetValue(TagProperty);
        }

        public static void SetTag(BindableObject bindable, string value)
        {
            bindable.SetValue(TagProperty, value);
        }
    }
}
