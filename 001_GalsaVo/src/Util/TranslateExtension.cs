/*
 * XAML markup extension that turns a resource key into a one-way binding on the
 * LocalizationResourceManager indexer. For example, {Translate Back} binds path [Back] and can
 * apply StringFormat to the text it finds.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Util
{
    /// <summary>
    /// Translate extension
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }
        public string StringFormat { get; set; }

        /// <summary>
        /// The non-generic interface call forwards to the typed method, so XAML gets the same
        /// binding.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Path = "[" + Text + "]",
                Source = LocalizationResourceManager.Instance,
                StringFormat = StringFormat
            };
            return binding;
        }
    }
}
