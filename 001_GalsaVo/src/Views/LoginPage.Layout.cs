/*
 * Builds the login page in code: a scrolling form whose entries bind two-way to Username and
 * Password, with the login button and the spinner swapped by IsBusy, above a footer.
 */
using GalsaVo.Controls;
using GalsaVo.Controls.ui;
using GalsaVo.Converters;
using GalsaVo.Util;
using OnScreenSizeMarkup.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace GalsaVo.Views
{
    public partial class LoginPage : ContentPage
    {
        // The named views this layout assigns (what x:Name would declare in XAML).
        private Label LoginViewModel_UsernameError, LoginViewModel_PasswordError;
        private ExtendedLabel RestorePassword, PrivacyLink, TermsLink, RegisterButton;
        private CheckBox TermsConditionsCheck;
        private Button CloseButton;

        /// <summary>
        /// Adds "inverter" to Resources, so a second call would throw on the duplicate key.
        /// </summary>
        private void InitializeComponent()
        {
            var inverter = new NegateBooleanConverter();
            Resources.Add("inverter", inverter);

            Color AppColor(string key) => (Color)Application.Current.Resources[key];

            BindingBase Translate(string key) =>
                ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(new XamlServiceProvider());

            double ScreenFontSize(Label target)
            {
                var provider = new XamlServiceProvider();
                provider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, Label.FontSizeProperty, null));
                var sizes = new OnScreenSize { Small = "12", Large = "12", DefaultSize = "15" };
                return (double)((IMarkupExtension)sizes).ProvideValue(provider);
            }

            Label ErrorLabel() => new Label
            {
                FontSize = 15,
                IsVisible = false,
                TextColor = Color.FromHex("#FF4C4C"),
                Margin = new Thickness(10, -5, 0, 0)
            };

            // App.xaml keeps the icon font as an OnPlatform value; its conversion picks this platform's font.
            string iconFont = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"];

            var rootGrid = new Grid { Background = new SolidColorBrush(Color.White) };
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });

            var scrollView = new ScrollView { Padding = new Thickness(20, 0, 20, 20) };
            var formLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 25, 0, 0)
            };

            var closeImage = new Image
            {
                Source = "closegalnovia.png",
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30
            };
            closeImage.SetValue(IconTintColorEffect.TintColorProperty, AppColor("BrandBlue"));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += CloseButton_Clicked;
            closeImage.GestureRecognizers.Add(closeTap);
            formLayout.Children.Add(closeImage);

            formLayout.Children.Add(new Image
            {
                Source = "romalogo_big.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 150,
                Margin = new Thickness(0, -15, 0, 0)
            });

            formLayout.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Color = Color.FromHex("#5B5D68")
            });

            var titleLabel = new Label
            {
                TextColor = AppColor("BrandBlue"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 40,
                Margin = new Thickness(5, 10, 0, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, Translate("RegisterLogin"));
            formLayout.Children.Add(titleLabel);

            var userLayout = new StackLayout { Margin = new Thickness(0, 20, 0, 0) };
            var userEntry = new AlnotroEntry();
            userEntry.IconFontFamily = iconFont;
            userEntry.SetValue(AlnotroEntry.IconProperty, "\uF007");
            userEntry.SetBinding(AlnotroEntry.LabelProperty, Translate("LoginUser"));
            userEntry.LabelColor = AppColor("BrandBlue");
            userEntry.SetValue(AlnotroEntry.KeyboardProperty, Keyboard.Email);
            userEntry.FrameBorderColor = Color.Gray;
            userEntry.SetValue(AlnotroEntry.PlaceholderProperty, "Email");
            userEntry.SetValue(AlnotroEntry.IsSpellCheckEnabledProperty, false);
            userEntry.SetValue(AlnotroEntry.IsTextPredictionEnabledProperty, false);
            userEntry.SetBinding(AlnotroEntry.ValueProperty, new Binding("Username", BindingMode.TwoWay));
            userLayout.Children.Add(userEntry);
            LoginViewModel_UsernameError = ErrorLabel();
            userLayout.Children.Add(LoginViewModel_UsernameError);
            formLayout.Children.Add(userLayout);

            var passwordLayout = new StackLayout { Margin = new Thickness(0) };
            var passwordEntry = new AlnotroEntry();
            passwordEntry.IconFontFamily = iconFont;
            passwordEntry.SetValue(AlnotroEntry.IconProperty, "\uF023");
            passwordEntry.SetBinding(AlnotroEntry.LabelProperty, Translate("LoginPassword"));
            passwordEntry.SetValue(AlnotroEntry.KeyboardProperty, Keyboard.Default);
            passwordEntry.FrameBorderColor = Color.Gray;
            passwordEntry.IsPassword = true;
            passwordEntry.LabelColor = AppColor("BrandBlue");
            passwordEntry.SetValue(AlnotroEntry.PlaceholderProperty, "***********");
            passwordEntry.SetBinding(AlnotroEntry.ValueProperty, new Binding("Password", BindingMode.TwoWay));
            passwordLayout.Children.Add(passwordEntry);
            LoginViewModel_PasswordError = ErrorLabel();
            passwordLayout.Children.Add(LoginViewModel_PasswordError);
            formLayout.Children.Add(passwordLayout);

            var loginButton = new AlnotroButton
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Fill
            };
            loginButton.FrameBackgroundColor = AppColor("BrandBlue");
            loginButton.SetBinding(AlnotroButton.TextProperty, Translate("LogIn"));
            loginButton.TextColor = Color.White;
            loginButton.Icon = "\uF138";
            loginButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverter));
            loginButton.Clicked += LoginButton_Clicked;
            formLayout.Children.Add(loginButton);

            var busyIndicator = new ActivityIndicator { IsRunning = true };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            formLayout.Children.Add(busyIndicator);

            var accountGrid = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center
            };
            accountGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            accountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var haveAccountLabel = new Label
            {
                TextColor = AppColor("BrandBlue"),
                FontSize = 15
            };
            haveAccountLabel.SetBinding(Label.TextProperty, Translate("HaveAccount"));
            accountGrid.Children.Add(haveAccountLabel, 0, 0);

            RestorePassword = new ExtendedLabel
            {
                FontFamily = "SansBold",
                TextColor = AppColor("BrandBlue"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold
            };
            RestorePassword.SetBinding(Label.TextProperty, Translate("LoginRegister"));
            RestorePassword.Clicked += RegisterButton_Clicked;
            accountGrid.Children.Add(RestorePassword, 1, 0);
            formLayout.Children.Add(accountGrid);

            var termsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            TermsConditionsCheck = new CheckBox();
            termsLayout.Children.Add(TermsConditionsCheck);
            var termsUseLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15
            };
            termsUseLabel.SetBinding(Label.TextProperty, Translate("LoginTermsUse"));
            termsLayout.Children.Add(termsUseLabel);
            formLayout.Children.Add(termsLayout);

            var legalGrid = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            legalGrid.RowDefinitions.Add(new RowDefinition());
            legalGrid.RowDefinitions.Add(new RowDefinition());

            var continueLabel = new Label
            {
                TextColor = AppColor("BrandBlue"),
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Center
            };
            continueLabel.SetBinding(Label.TextProperty, Translate("LoginIfContinue"));
            legalGrid.Children.Add(continueLabel, 0, 0);

            var linksLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            PrivacyLink = new ExtendedLabel
            {
                FontFamily = "SansBold",
                TextColor = AppColor("BrandRed"),
                FontSize = 10,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(PrivacyLink, 1);
            PrivacyLink.SetBinding(Label.TextProperty, Translate("LoginPrivacy"));
            linksLayout.Children.Add(PrivacyLink);

            var andLabel = new Label
            {
                FontSize = 10,
                VerticalOptions = LayoutOptions.Center
            };
            andLabel.SetBinding(Label.TextProperty, Translate("LoginAnd"));
            linksLayout.Children.Add(andLabel);

            TermsLink = new ExtendedLabel
            {
                FontFamily = "SansBold",
                TextColor = AppColor("BrandRed"),
                FontSize = 10,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(TermsLink, 1);
            TermsLink.SetBinding(Label.TextProperty, Translate("LoginTerms"));
            linksLayout.Children.Add(TermsLink);

            legalGrid.Children.Add(linksLayout, 0, 1);
            formLayout.Children.Add(legalGrid);

            CloseButton = new Button
            {
                BackgroundColor = AppColor("HeaderGray"),
                TextColor = AppColor("PrimaryColor"),
                Margin = new Thickness(0, 10, 0, 0),
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            CloseButton.SetBinding(Button.TextProperty, Translate("Back"));
            CloseButton.Clicked += CloseButton_Clicked;
            formLayout.Children.Add(CloseButton);

            scrollView.Content = formLayout;
            rootGrid.Children.Add(scrollView, 0, 0);

            var footerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = AppColor("Green")
            };

            var footerGrid = new Grid
            {
                Padding = new Thickness(5),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(footerGrid, 1);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var blockedLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            blockedLabel.SetBinding(Label.TextProperty, Translate("LoginBlockAccount"));
            blockedLabel.FontSize = ScreenFontSize(blockedLabel);
            footerGrid.Children.Add(blockedLabel, 0, 0);

            RegisterButton = new ExtendedLabel
            {
                TextColor = Color.White,
                FontFamily = "SansBold",
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            RegisterButton.SetBinding(Label.TextProperty, Translate("LoginRecoverHere"));
            RegisterButton.FontSize = ScreenFontSize(RegisterButton);
            RegisterButton.Clicked += RestorePassword_Clicked;
            footerGrid.Children.Add(RegisterButton, 0, 1);

            footerLayout.Children.Add(footerGrid);
            rootGrid.Children.Add(footerLayout, 0, 1);

            Content = rootGrid;

            // ValidationHelper finds the error labels by name in the page's name scope, as x:Name would register them.
            INameScope names = new NameScope();
            NameScope.SetNameScope(this, names);
            names.RegisterName(nameof(LoginViewModel_UsernameError), LoginViewModel_UsernameError);
            names.RegisterName(nameof(LoginViewModel_PasswordError), LoginViewModel_PasswordError);
        }
    }
}
