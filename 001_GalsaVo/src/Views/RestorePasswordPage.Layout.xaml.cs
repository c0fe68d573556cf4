/*
 * Builds the restore-password page in code as a two-row grid: the forms area above a footer with a
 * register link. The bound ShowCode value shows either the email form or the new-password-and-code
 * form, and IsBusy swaps each submit button for a spinner. Texts are translation bindings and font
 * sizes come from screen-size markup, both resolved against their target property.
 */
namespace GalsaVo.Views
{
    using System;
    using GalsaVo.Controls;
    using GalsaVo.Converters;
    using GalsaVo.Util;
    using OnScreenSizeMarkup.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Internals;

    public partial class RestorePasswordPage : ContentPage
    {
        // The named views this layout assigns (what x:Name would declare in XAML).
        private Label RestorePasswordViewModel_EmailError, RestorePasswordViewModel_PasswordError,
            RestorePasswordViewModel_PasswordConfirmationError, RestorePasswordViewModel_CodeError;
        private Button RestoreButton, UpdateButton, CloseButton;
        private ExtendedLabel RegisterButton;

        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources.Add("inverter", inverter);

            var fieldBackground = Color.FromRgb(238, 238, 238);
            var errorColor = Color.FromRgb(255, 76, 76);
            var linkColor = Color.FromRgb(42, 101, 194);

            var root = new Grid { BackgroundColor = ResourceColor("PrimaryColor") };
            root.RowDefinitions.Add(new RowDefinition());
            root.RowDefinitions.Add(new RowDefinition { Height = Device.RuntimePlatform == Device.iOS ? 60d : 40d });

            var content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 50, 0, 0)
            };
            Grid.SetRow(content, 0);
            content.Children.Add(new Image
            {
                Source = ImageSource.FromFile("alnotro_logonuevo"),
                HeightRequest = 100,
                Margin = new Thickness(0)
            });

            var restoreForm = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 20),
                Margin = new Thickness(10, 40, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White
            };
            restoreForm.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCode", converter: inverter));

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("PrimaryColor"),
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bebas",
                FontSize = 25
            };
            SetTranslation(titleLabel, Label.TextProperty, "LoginForgetPassword");
            restoreForm.Children.Add(titleLabel);

            var instructionsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("PrimaryColor"),
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = 20
            };
            SetTranslation(instructionsLabel, Label.TextProperty, "RestorePasswordInstructions");
            restoreForm.Children.Add(instructionsLabel);

            var emailLayout = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
            var emailEntry = new Entry
            {
                IsSpellCheckEnabled = false,
                IsTextPredictionEnabled = false,
                Keyboard = Keyboard.Email,
                BackgroundColor = fieldBackground
            };
            emailEntry.SetBinding(Entry.TextProperty, new Binding("Email", BindingMode.TwoWay));
            SetTranslation(emailEntry, Entry.PlaceholderProperty, "RegisterEmail");
            emailLayout.Children.Add(emailEntry);

            RestorePasswordViewModel_EmailError = new Label { FontSize = 15, IsVisible = false, TextColor = errorColor };
            emailLayout.Children.Add(RestorePasswordViewModel_EmailError);
            restoreForm.Children.Add(emailLayout);

            RestoreButton = new Button
            {
                BackgroundColor = ResourceColor("PrimaryColor"),
                TextColor = ResourceColor("AcentColor"),
                Margin = new Thickness(0, 35, 0, 0)
            };
            SetTranslation(RestoreButton, Button.TextProperty, "Send");
            RestoreButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
            RestoreButton.Clicked += RestoreButton_Clicked;
            restoreForm.Children.Add(RestoreButton);

            var restoreIndicator = new ActivityIndicator { IsRunning = true };
            restoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            restoreForm.Children.Add(restoreIndicator);

            content.Children.Add(restoreForm);

            Label CreateRuleLabel(string key)
            {
                var label = new Label { TextColor = ResourceColor("BrandBlue") };
                SetTranslation(label, Label.TextProperty, key);
                label.FontSize = ScreenSize(new OnScreenSize { DefaultSize = "9", Small = "7" }, label, Label.FontSizeProperty);
                return label;
            }

            Entry CreateCodeEntry(string path, string placeholderKey)
            {
                var entry = new Entry
                {
                    IsSpellCheckEnabled = false,
                    IsTextPredictionEnabled = false,
                    Keyboard = Keyboard.Email,
                    BackgroundColor = fieldBackground
                };
                entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
                entry.FontSize = ScreenSize(new OnScreenSize { DefaultSize = "10", Small = "10", Medium = "15", Large = "15" }, entry, Entry.FontSizeProperty);
                SetTranslation(entry, Entry.PlaceholderProperty, placeholderKey);
                return entry;
            }

            Label CreateErrorLabel() => new Label { FontSize = 10, IsVisible = false, TextColor = errorColor };

            var codeForm = new StackLayout
            {
                Padding = new Thickness(20, 10, 20, 20),
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White
            };
            codeForm.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCode"));

            var thanksLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("PrimaryColor"),
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Bebas"
            };
            SetTranslation(thanksLabel, Label.TextProperty, "ThanksUpper");
            thanksLabel.FontSize = ScreenSize(new OnScreenSize { DefaultSize = "15", Small = "20", Medium = "25", Large = "25" }, thanksLabel, Label.FontSizeProperty);
            codeForm.Children.Add(thanksLabel);

            var checkEmailLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("PrimaryColor"),
                LineBreakMode = LineBreakMode.WordWrap
            };
            checkEmailLabel.FontSize = ScreenSize(new OnScreenSize { DefaultSize = "15", Small = "15", Medium = "20", Large = "20" }, checkEmailLabel, Label.FontSizeProperty);
            SetTranslation(checkEmailLabel, Label.TextProperty, "CheckEmail");
            codeForm.Children.Add(checkEmailLabel);

            var fieldsLayout = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
            fieldsLayout.Children.Add(CreateCodeEntry("Password", "LoginPassword"));
            RestorePasswordViewModel_PasswordError = CreateErrorLabel();
            fieldsLayout.Children.Add(RestorePasswordViewModel_PasswordError);

            var rulesLayout = new StackLayout { Margin = new Thickness(10, 0, 0, 0) };
            rulesLayout.Children.Add(CreateRuleLabel("PasswordUppercase"));
            rulesLayout.Children.Add(CreateRuleLabel("PasswordLowercase"));
            rulesLayout.Children.Add(CreateRuleLabel("PasswordOneNumber"));
            rulesLayout.Children.Add(CreateRuleLabel("PasswordLength"));
            fieldsLayout.Children.Add(rulesLayout);

            fieldsLayout.Children.Add(CreateCodeEntry("PasswordConfirmation", "UserPasswordConfirmClean"));
            RestorePasswordViewModel_PasswordConfirmationError = CreateErrorLabel();
            fieldsLayout.Children.Add(RestorePasswordViewModel_PasswordConfirmationError);

            fieldsLayout.Children.Add(CreateCodeEntry("Code", "ReceivedCode"));
            RestorePasswordViewModel_CodeError = CreateErrorLabel();
            fieldsLayout.Children.Add(RestorePasswordViewModel_CodeError);
            codeForm.Children.Add(fieldsLayout);

            UpdateButton = new Button
            {
                BackgroundColor = ResourceColor("HeaderGray"),
                TextColor = ResourceColor("PrimaryColor"),
                Margin = new Thickness(0, 35, 0, 0)
            };
            SetTranslation(UpdateButton, Button.TextProperty, "Update");
            UpdateButton.FontSize = ScreenSize(new OnScreenSize { DefaultSize = "10", Small = "12", Medium = "12", Large = "15" }, UpdateButton, Button.FontSizeProperty);
            UpdateButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
            UpdateButton.Clicked += UpdateButton_Clicked;
            codeForm.Children.Add(UpdateButton);

            var updateIndicator = new ActivityIndicator { IsRunning = true };
            updateIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            codeForm.Children.Add(updateIndicator);

            content.Children.Add(new ScrollView { Content = codeForm });

            CloseButton = new Button
            {
                BackgroundColor = ResourceColor("HeaderGray"),
                TextColor = ResourceColor("PrimaryColor"),
                Margin = new Thickness(10, 20, 10, 0),
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            SetTranslation(CloseButton, Button.TextProperty, "Back");
            CloseButton.Clicked += CloseButton_Clicked;
            content.Children.Add(CloseButton);

            root.Children.Add(content);

            var footer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.WhiteSmoke
            };
            Grid.SetRow(footer, 1);

            var footerGrid = new Grid
            {
                Padding = new Thickness(5),
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(footerGrid, 1);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var haveAccountLabel = new Label { TextColor = linkColor, FontSize = 15 };
            SetTranslation(haveAccountLabel, Label.TextProperty, "HaveAccount");
            footerGrid.Children.Add(haveAccountLabel, 0, 0);

            RegisterButton = new ExtendedLabel
            {
                TextColor = linkColor,
                FontSize = 15,
                FontFamily = "SansBold",
                FontAttributes = FontAttributes.Bold
            };
            SetTranslation(RegisterButton, Label.TextProperty, "Register");
            RegisterButton.Clicked += RegisterButton_Clicked;
            footerGrid.Children.Add(RegisterButton, 1, 0);

            footer.Children.Add(footerGrid);
            root.Children.Add(footer);

            Content = root;

            // ValidationHelper finds the error labels by name in the page's name scope, as x:Name would register them.
            INameScope names = new NameScope();
            NameScope.SetNameScope(this, names);
            foreach (var (name, label) in new[] {
                (nameof(RestorePasswordViewModel_EmailError), RestorePasswordViewModel_EmailError),
                (nameof(RestorePasswordViewModel_PasswordError), RestorePasswordViewModel_PasswordError),
                (nameof(RestorePasswordViewModel_PasswordConfirmationError), RestorePasswordViewModel_PasswordConfirmationError),
                (nameof(RestorePasswordViewModel_CodeError), RestorePasswordViewModel_CodeError) })
                names.RegisterName(name, label);
        }

        /// <summary>
        /// Throws if the key is missing, and the cast fails if the resource is not a Color.
        /// </summary>
        private static Color ResourceColor(string key) => (Color)Application.Current.Resources[key];

        private IServiceProvider ValueTarget(BindableObject target, BindableProperty property)
        {
            var serviceProvider = new XamlServiceProvider();
            // The target object and the page form the object chain the markup extensions inspect,
            // alongside the property and the page's current name scope.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, NameScope.GetNameScope(this)));
            return serviceProvider;
        }

        private void SetTranslation(BindableObject target, BindableProperty property, string key)
        {
            var translation = new TranslateExtension { Text = key };
            target.SetBinding(property, ((IMarkupExtension<BindingBase>)translation).ProvideValue(ValueTarget(target, property)));
        }

        private double ScreenSize(OnScreenSize size, BindableObject target, BindableProperty property)
        {
            // The extension returns a boxed value, so it is unboxed to double here.
            return (double)((IMarkupExtension)size).ProvideValue(ValueTarget(target, property));
        }
    }
}
