using System;
using System.Collections;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    /// <summary>
    /// A stack of rows built from ItemsSource with ItemTemplate. The owner sets ItemsSource and then
    /// calls CreateStack; from then on the rows follow the source's collection changes.
    /// </summary>
    public class DynamicStack : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DynamicStack));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DynamicStack));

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

        /// <summary>
        /// Raised after CreateStack has laid out the rows anew.
        /// </summary>
        public event EventHandler OrderChanged;

        /// <summary>
        /// Builds one row per item of ItemsSource from ItemTemplate, replacing the rows built before.
        /// </summary>
        public void CreateStack()
        {
            BindableLayout.SetItemsSource(this, null);
            BindableLayout.SetItemTemplate(this, ItemTemplate);
            BindableLayout.SetItemsSource(this, ItemsSource);
            OrderChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
