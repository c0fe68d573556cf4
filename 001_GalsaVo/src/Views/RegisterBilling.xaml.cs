/*
 * A modal page that builds its billing form in code, binds it to a RegisterBillingViewModel and
 * saves the Billing record through IUserService. OnAppearing starts the state load and sets the
 * RFC type list. The view model's MapForEdit event then reports "states" or "cities", and the page
 * selects the picker entries that match the stored Billing values. Picker changes write back into
 * Billing, and a state change loads that state's cities. Saving validates against the named error
 * labels, then updates or creates depending on IsEdit.
 */
using GalsaVo.Converters;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using GalsaVo.Services.Abstraction;
using System;
using System.Linq;
using GalsaVo.Model.Transport;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterBilling : ContentPage
    {
        // The named views the code-built layout below assigns (what x:Name would declare in XAML).
        private Label BillingRequest_NameError, BillingRequest_RfcTypeError, BillingRequest_BusinessNameError,
            BillingRequest_RfcError, BillingRequest_EmailError, BillingRequest_StreetError, BillingRequest_ExteriorNumberError,
            BillingRequest_ZipCodeError, BillingRequest_SuburbError, BillingRequest_StateError, BillingRequest_CityError;
        private Picker RfcTypePicker, StatePicker, CityPicker;
        private Button SaveButton, CloseButton;

        RegisterBillingViewModel _viewModel;
        /// <summary>
        /// Set to true while a stored state is being restored, so the state handler keeps the saved
        /// City; it is reset once the "cities" mapping has run.
        /// </summary>
        bool _prevetReplaceCity;
        /// <summary>
        /// Resolved through DependencyService on every access rather than cached.
        /// </summary>
        private IUserService _userService => DependencyService.Get<IUserService>();

        public RegisterBilling(RegisterBillingViewModel viewModel = null)
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), false);
            // The same instance serves as the binding context, so the path bindings built in
            // InitializeComponent ("States", "Cities", "IsBusy", "Billing.*") resolve against it.
            BindingContext = _viewModel = viewModel ?? new RegisterBillingViewModel();
            _viewModel.MapForEdit += _viewModel_MapForEdit;
        }

        private void _viewModel_MapForEdit(object sender, string e)
        {
            if (e == "states")
            {
                // The flag must be raised before SelectedIndex changes, because that change runs
                // StatePicker_SelectedIndexChanged, which would otherwise blank Billing.City.
                _prevetReplaceCity = true;
                var state = _viewModel.States.FirstOrDefault(f => f.Description == _viewModel.Billing.State);
                if (state != null)
                {
                    var pos = _viewModel.States.IndexOf(state);
                    this.StatePicker.SelectedIndex = pos;
                }
            }

            if (e == "cities")
            {
                var city = _viewModel.Cities.FirstOrDefault(f => f.Description == _viewModel.Billing.City);
                if (city != null)
                {
                    var pos = _viewModel.Cities.IndexOf(city);
                    CityPicker.SelectedIndex = pos;
                }
                _prevetReplaceCity = false;
            }

            // Runs on every MapForEdit call, whatever e is, and matches case-insensitively; for
            // example, a stored "fisica" selects an entry whose Text is "Fisica".
            var rfc = _viewModel.RfcType.FirstOrDefault(f =>
                f.Text.Equals(_viewModel.Billing.RfcType, StringComparison.InvariantCultureIgnoreCase));

            if (rfc != null)
            {
                var pos = _viewModel.RfcType.IndexOf(rfc);
                RfcTypePicker.SelectedIndex = pos;
            }

        }

        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void SaveButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The helper receives the page so it can reach the error labels registered in the name
            // scope.
            if (!ValidationHelper.IsFormValid(_viewModel.Billing, this))
                return;

            // IsBusy hides the Save button through the inverter and shows the activity indicator
            // until it is reset below.
            _viewModel.IsBusy = true;
            // IsEdit decides whether the existing record is updated or a new one is created.
            var result = _viewModel.IsEdit ? await _userService.UpdateBillig(_viewModel.Billing) : await _userService.CreateBillig(_viewModel.Billing);

            if (result.Success)
            {
                // The modal is closed before the success alert is shown.
                await Navigation.PopModalAsync();
                await GalsaVo.Util.DisplayAlert.ShowAsync(GalsaVo.Util.LocalizationResourceManager.Instance["UserBillingDataRegistered"]);
            }
            else
            {
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(result.Message);
            }
            // Reached after both success and failure, so the Save button returns.
            _viewModel.IsBusy = false;
        }

        void StatePicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.StatePicker.SelectedItem as State;
            _viewModel.Billing.State = item.Description;
            // The city list is reloaded for the chosen state's IdState.
            _viewModel.LoadCitiesCommand.Execute(item.IdState);

            // Under normal user selection, a city from the previous state no longer applies.
            if (!_prevetReplaceCity)
                _viewModel.Billing.City = string.Empty;
        }

        void CityPicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.CityPicker.SelectedItem as City;
            _viewModel.Billing.City = item.Description;
        }

        void RfcTypePicker_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var item = this.RfcTypePicker.SelectedItem as PickerValue;
            _viewModel.Billing.RfcType = item.Text;
        }

        protected override void OnAppearing()
        {
            this._viewModel.LoadStatesCommand.Execute(null);
            this.RfcTypePicker.ItemsSource = _viewModel.RfcType;
        }

        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });

            var styles = new ResourceDictionary();
            styles.Add("labelStyle", labelStyle);
            styles.Add("entryStyle", entryStyle);

            var inverter = new NegateBooleanConverter();
            Resources.Add("inverter", inverter);
            Resources.Add(styles);

            var primaryColor = (Color)Application.Current.Resources["PrimaryColor"];
            var headerGray = (Color)Application.Current.Resources["HeaderGray"];

            var formLayout = new StackLayout
            {
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 15, 10, 10) : new Thickness(10)
            };

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = 25,
                FontFamily = "Bebas"
            };
            titleLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "UserBilling" }).ProvideValue(null));
            formLayout.Children.Add(titleLabel);

            BillingRequest_NameError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Alias <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.Name", Keyboard.Text),
                BillingRequest_NameError));

            RfcTypePicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Text") };
            RfcTypePicker.SetBinding(Picker.ItemsSourceProperty, "RfcType");
            RfcTypePicker.SelectedIndexChanged += RfcTypePicker_SelectedIndexChanged;
            BillingRequest_RfcTypeError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Tipo <font color=\"red\">*</font>:", true),
                RfcTypePicker,
                BillingRequest_RfcTypeError));

            BillingRequest_BusinessNameError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Razón social <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.BusinessName", null),
                BillingRequest_BusinessNameError));

            BillingRequest_RfcError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "RFC <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.Rfc", null),
                BillingRequest_RfcError));

            BillingRequest_EmailError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Email <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.Email", Keyboard.Email),
                BillingRequest_EmailError));

            BillingRequest_StreetError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Calle <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.Street", null),
                BillingRequest_StreetError));

            var numberGrid = new Grid();
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition());
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition());

            BillingRequest_ExteriorNumberError = CreateErrorLabel();
            var exteriorSection = CreateSection(
                CreateFieldLabel(labelStyle, "Número exterior <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.ExteriorNumber", null),
                BillingRequest_ExteriorNumberError);
            Grid.SetColumn(exteriorSection, 0);
            numberGrid.Children.Add(exteriorSection);

            var interiorSection = CreateSection(
                CreateFieldLabel(labelStyle, "Interior:", false),
                CreateEntry(entryStyle, "Billing.InteriorNumber", null));
            Grid.SetColumn(interiorSection, 1);
            numberGrid.Children.Add(interiorSection);
            formLayout.Children.Add(numberGrid);

            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Referencia 1:", false),
                CreateEntry(entryStyle, "Billing.BetweenStreet1", null)));

            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Referencia 2:", false),
                CreateEntry(entryStyle, "Billing.BetweenStreet2", null)));

            BillingRequest_ZipCodeError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Código postal <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.ZipCode", Keyboard.Numeric),
                BillingRequest_ZipCodeError));

            BillingRequest_SuburbError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Colonia <font color=\"red\">*</font>:", true),
                CreateEntry(entryStyle, "Billing.Suburb", null),
                BillingRequest_SuburbError));

            StatePicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Description") };
            StatePicker.SetBinding(Picker.ItemsSourceProperty, "States");
            StatePicker.SelectedIndexChanged += StatePicker_SelectedIndexChanged;
            BillingRequest_StateError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Estado <font color=\"red\">*</font>:", true),
                StatePicker,
                BillingRequest_StateError));

            CityPicker = new Picker { BackgroundColor = Color.White, ItemDisplayBinding = new Binding("Description") };
            CityPicker.SetBinding(Picker.ItemsSourceProperty, "Cities");
            CityPicker.SelectedIndexChanged += CityPicker_SelectedIndexChanged;
            BillingRequest_CityError = CreateErrorLabel();
            formLayout.Children.Add(CreateSection(
                CreateFieldLabel(labelStyle, "Ciudad <font color=\"red\">*</font>:", true),
                CityPicker,
                BillingRequest_CityError));

            SaveButton = new Button
            {
                Text = "Guardar",
                BackgroundColor = headerGray,
                TextColor = primaryColor,
                Margin = new Thickness(0, 30, 0, 0)
            };
            SaveButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
            SaveButton.Clicked += SaveButton_Clicked;
            formLayout.Children.Add(SaveButton);

            var busyIndicator = new ActivityIndicator { IsRunning = true };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            formLayout.Children.Add(busyIndicator);

            CloseButton = new Button
            {
                Text = "Regresar",
                BackgroundColor = headerGray,
                TextColor = primaryColor,
                Margin = new Thickness(0, 10, 0, 20),
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            CloseButton.Clicked += CloseButton_Clicked;
            formLayout.Children.Add(CloseButton);

            Content = new ScrollView
            {
                BackgroundColor = primaryColor,
                Content = formLayout
            };

            // ValidationHelper finds the error labels by name in the page's name scope, as x:Name would register them.
            INameScope names = new NameScope();
            NameScope.SetNameScope(this, names);
            foreach (var (name, label) in new[] {
                (nameof(BillingRequest_NameError), BillingRequest_NameError),
                (nameof(BillingRequest_RfcTypeError), BillingRequest_RfcTypeError),
                (nameof(BillingRequest_BusinessNameError), BillingRequest_BusinessNameError),
                (nameof(BillingRequest_RfcError), BillingRequest_RfcError),
                (nameof(BillingRequest_EmailError), BillingRequest_EmailError),
                (nameof(BillingRequest_StreetError), BillingRequest_StreetError),
                (nameof(BillingRequest_ExteriorNumberError), BillingRequest_ExteriorNumberError),
                (nameof(BillingRequest_ZipCodeError), BillingRequest_ZipCodeError),
                (nameof(BillingRequest_SuburbError), BillingRequest_SuburbError),
                (nameof(BillingRequest_StateError), BillingRequest_StateError),
                (nameof(BillingRequest_CityError), BillingRequest_CityError) })
                names.RegisterName(name, label);
        }

        /// <summary>
        /// Each field gets a stack with a 20-unit top margin; optional fields pass no error label.
        /// </summary>
        private static StackLayout CreateSection(params View[] children)
        {
            var section = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
            foreach (var child in children)
                section.Children.Add(child);
            return section;
        }

        private static Label CreateFieldLabel(Style style, string text, bool isHtml)
        {
            var label = new Label { Style = style };
            // HTML text type lets the red asterisk markup render instead of appearing as literal
            // tags.
            if (isHtml)
                label.TextType = TextType.Html;
            label.Text = text;
            return label;
        }

        private static Entry CreateEntry(Style style, string path, Keyboard keyboard)
        {
            var entry = new Entry { Style = style };
            // A null keyboard leaves the Entry's default keyboard in place.
            if (keyboard != null)
                entry.Keyboard = keyboard;
            // The path is relative to the binding context; for example, "Billing.Name" writes
            // typed text into _viewModel.Billing.Name.
            entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
            entry.IsSpellCheckEnabled = false;
            return entry;
        }

        /// <summary>
        /// Starts hidden until validation shows it.
        /// </summary>
        private static Label CreateErrorLabel()
        {
            return new Label
            {
                FontSize = 15,
                IsVisible = false,
                TextColor = Color.FromHex("#FF4C4C")
            };
        }
    }
}
