/*
 * Builds the bank-card form in code, binding entries two-way to BankCard properties and pickers to
 * States or Cities; error labels start hidden and are registered by name in a new name scope.
 */
using GalsaVo.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalsaVo.Views
{
    public partial class RegisterBankCardPage : ContentPage
    {
        // The named views this layout assigns (what x:Name would declare in XAML).
        private Label RegisterBankCard_NameCardError, RegisterBankCard_CardNumberError, RegisterBankCard_ExpirationYearError,
            RegisterBankCard_ExpirationMonthError, RegisterBankCard_PhoneNumberError, RegisterBankCard_StreetError,
            RegisterBankCard_ExteriorNumberError, RegisterBankCard_ZipCodeError, RegisterBankCard_SuburbError,
            RegisterBankCard_StateError, RegisterBankCard_CityError;
        private Picker StatePicker, CityPicker;
        private Button RegisterCardButton, CloseButton;

        /// <summary>
        /// While IsBusy is true, the inverter hides the save button and the activity indicator
        /// shows instead.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });

            var styles = new ResourceDictionary();
            styles.Add("labelStyle", labelStyle);
            styles.Add("entryStyle", entryStyle);

            this.Resources.Add("inverter", inverter);
            this.Resources.Add(styles);

            var errorColor = Color.FromRgb(255, 76, 76);

            Color ResourceColor(string key) => (Color)Application.Current.Resources[key];

            Label CreateFieldLabel(string text, bool isHtml)
            {
                var label = new Label { Style = labelStyle };
                if (isHtml)
                {
                    label.TextType = TextType.Html;
                }
                label.Text = text;
                return label;
            }

            Entry CreateEntry(string path, bool numeric, int maxLength)
            {
                var entry = new Entry { Style = entryStyle };
                if (numeric)
                {
                    entry.Keyboard = Keyboard.Numeric;
                }
                entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
                entry.IsSpellCheckEnabled = false;
                if (maxLength > 0)
                {
                    entry.MaxLength = maxLength;
                }
                return entry;
            }

            Label CreateErrorLabel() => new Label { FontSize = 15, IsVisible = false, TextColor = errorColor };

            StackLayout CreateSection(params View[] children)
            {
                var section = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
                foreach (var child in children)
                {
                    section.Children.Add(child);
                }
                return section;
            }

            this.RegisterBankCard_NameCardError = CreateErrorLabel();
            this.RegisterBankCard_CardNumberError = CreateErrorLabel();
            this.RegisterBankCard_ExpirationYearError = CreateErrorLabel();
            this.RegisterBankCard_ExpirationMonthError = CreateErrorLabel();
            this.RegisterBankCard_PhoneNumberError = CreateErrorLabel();
            this.RegisterBankCard_StreetError = CreateErrorLabel();
            this.RegisterBankCard_ExteriorNumberError = CreateErrorLabel();
            this.RegisterBankCard_ZipCodeError = CreateErrorLabel();
            this.RegisterBankCard_SuburbError = CreateErrorLabel();
            this.RegisterBankCard_StateError = CreateErrorLabel();
            this.RegisterBankCard_CityError = CreateErrorLabel();

            var layout = new StackLayout
            {
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 15, 10, 10) : new Thickness(10)
            };

            layout.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = 25,
                FontFamily = "Bebas",
                Text = "REGISTRO TARJETA"
            });

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Nombre <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.NameCard", false, 0),
                this.RegisterBankCard_NameCardError));

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Número tarjeta <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.CardNumber", true, 0),
                this.RegisterBankCard_CardNumberError));

            var expirationGrid = new Grid();
            expirationGrid.ColumnDefinitions.Add(new ColumnDefinition());
            expirationGrid.ColumnDefinitions.Add(new ColumnDefinition());
            var yearSection = CreateSection(
                CreateFieldLabel("Año expiración <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.ExpirationYear", true, 2),
                this.RegisterBankCard_ExpirationYearError);
            Grid.SetColumn(yearSection, 0);
            expirationGrid.Children.Add(yearSection);
            var monthSection = CreateSection(
                CreateFieldLabel("Mes expiración <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.ExpirationMonth", true, 2),
                this.RegisterBankCard_ExpirationMonthError);
            Grid.SetColumn(monthSection, 1);
            expirationGrid.Children.Add(monthSection);
            layout.Children.Add(expirationGrid);

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Teléfono <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.PhoneNumber", true, 0),
                this.RegisterBankCard_PhoneNumberError));

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Calle <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.Street", false, 0),
                this.RegisterBankCard_StreetError));

            var numberGrid = new Grid();
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition());
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition());
            var exteriorSection = CreateSection(
                CreateFieldLabel("Número exterior <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.ExteriorNumber", false, 0),
                this.RegisterBankCard_ExteriorNumberError);
            Grid.SetColumn(exteriorSection, 0);
            numberGrid.Children.Add(exteriorSection);
            var interiorSection = CreateSection(
                CreateFieldLabel("Interior:", false),
                CreateEntry("BankCard.InteriorNumber", false, 0));
            Grid.SetColumn(interiorSection, 1);
            numberGrid.Children.Add(interiorSection);
            layout.Children.Add(numberGrid);

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Código postal <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.ZipCode", false, 0),
                this.RegisterBankCard_ZipCodeError));

            layout.Children.Add(CreateSection(
                CreateFieldLabel("Colonia <font color=\"red\">*</font>:", true),
                CreateEntry("BankCard.Suburb", false, 0),
                this.RegisterBankCard_SuburbError));

            this.StatePicker = new Picker { BackgroundColor = Color.White };
            this.StatePicker.SetBinding(Picker.ItemsSourceProperty, "States");
            this.StatePicker.ItemDisplayBinding = new Binding("Description");
            this.StatePicker.SelectedIndexChanged += this.StatePicker_SelectedIndexChanged;
            layout.Children.Add(CreateSection(
                CreateFieldLabel("Estado <font color=\"red\">*</font>:", true),
                this.StatePicker,
                this.RegisterBankCard_StateError));

            this.CityPicker = new Picker { BackgroundColor = Color.White };
            this.CityPicker.SetBinding(Picker.ItemsSourceProperty, "Cities");
            this.CityPicker.ItemDisplayBinding = new Binding("Description");
            this.CityPicker.SelectedIndexChanged += this.CityPicker_SelectedIndexChanged;
            layout.Children.Add(CreateSection(
                CreateFieldLabel("Ciudad <font color=\"red\">*</font>:", true),
                this.CityPicker,
                this.RegisterBankCard_CityError));

            this.RegisterCardButton = new Button
            {
                Text = "Guardar tarjeta",
                BackgroundColor = ResourceColor("HeaderGray"),
                TextColor = ResourceColor("PrimaryColor"),
                Margin = new Thickness(0, 30, 0, 0)
            };
            this.RegisterCardButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
            this.RegisterCardButton.Clicked += this.RegisterCardButton_Clicked;
            layout.Children.Add(this.RegisterCardButton);

            var busyIndicator = new ActivityIndicator { IsRunning = true };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            layout.Children.Add(busyIndicator);

            this.CloseButton = new Button
            {
                Text = "Regresar",
                BackgroundColor = ResourceColor("HeaderGray"),
                TextColor = ResourceColor("PrimaryColor"),
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            this.CloseButton.Clicked += this.CloseButton_Clicked;
            layout.Children.Add(this.CloseButton);

            this.Content = new ScrollView
            {
                BackgroundColor = ResourceColor("PrimaryColor"),
                Content = layout
            };

            // ValidationHelper finds the error labels by name in the page's name scope, as x:Name would register them.
            INameScope names = new NameScope();
            NameScope.SetNameScope(this, names);
            foreach (var (name, label) in new[] {
                (nameof(RegisterBankCard_NameCardError), RegisterBankCard_NameCardError),
                (nameof(RegisterBankCard_CardNumberError), RegisterBankCard_CardNumberError),
                (nameof(RegisterBankCard_ExpirationYearError), RegisterBankCard_ExpirationYearError),
                (nameof(RegisterBankCard_ExpirationMonthError), RegisterBankCard_ExpirationMonthError),
                (nameof(RegisterBankCard_PhoneNumberError), RegisterBankCard_PhoneNumberError),
                (nameof(RegisterBankCard_StreetError), RegisterBankCard_StreetError),
                (nameof(RegisterBankCard_ExteriorNumberError), RegisterBankCard_ExteriorNumberError),
                (nameof(RegisterBankCard_ZipCodeError), RegisterBankCard_ZipCodeError),
                (nameof(RegisterBankCard_SuburbError), RegisterBankCard_SuburbError),
                (nameof(RegisterBankCard_StateError), RegisterBankCard_StateError),
                (nameof(RegisterBankCard_CityError), RegisterBankCard_CityError) })
                names.RegisterName(name, label);
        }
    }
}
