/*
 * Builds a code-defined control template for radio buttons on the registration page: a transparent
 * frame holding a horizontal row with a small ring-and-dot circle, followed by the button's own
 * content. A visual state group switches the inner dot's opacity between Checked and Unchecked,
 * finding the dot by the name registered in the frame's own name scope. The dot takes its color
 * from the application's "PrimaryColor" resource. The same partial class also shows the view
 * model's last message as either a normal alert or an error.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using GalsaVo.ViewModels;
using GalsaVo.Util;
using GalsaVo.Controls.ui;
using OnScreenSizeMarkup.Forms;
using Rg.Plugins.Popup.Extensions;

namespace GalsaVo.Views
{
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// The static field is initialized once, but the factory runs each time the template is
        /// applied, so every radio button gets its own element tree.
        /// </summary>
        private static readonly ControlTemplate RadioButtonTemplate = new ControlTemplate(CreateRadioButtonTemplate);

        private void ShowLastMessage()
        {
            // Success only picks the alert style; LastMessage is shown either way.
            if(_viewModel.Success) 
            {
                Util.DisplayAlert.Show(_viewModel.LastMessage);
            } else
            {
                Util.DisplayAlert.ShowError(_viewModel.LastMessage);
            }
        }

        private static object CreateRadioButtonTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            var nameScope = new NameScope();
            // A name scope per frame lets the setters' TargetName "Check" resolve to this
            // instance's dot rather than another button's.
            NameScope.SetNameScope(frame, nameScope);

            var checkedState = new VisualState { Name = "Checked" };
            checkedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 1d });
            var uncheckedState = new VisualState { Name = "Unchecked" };
            uncheckedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 0d });
            var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
            checkedStates.States.Add(checkedState);
            checkedStates.States.Add(uncheckedState);
            var groups = new VisualStateGroupList { checkedStates };
            // CheckedStates, Checked and Unchecked are the group and state names RadioButton
            // switches between when its checked state changes.
            VisualStateManager.SetVisualStateGroups(frame, groups);

            var stack = new StackLayout { Orientation = StackOrientation.Horizontal };

            var grid = new Grid
            {
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            // The 18-unit ring centered in the 20-unit grid leaves 1 unit on each side, and the
            // 10-unit dot sits centered inside it.
            var ring = new Ellipse
            {
                Fill = new SolidColorBrush(Color.White),
                Stroke = new SolidColorBrush(Color.FromHex("#2E2545")),
                StrokeThickness = 1,
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(ring);

            // One brush serves as both fill and stroke; it is null when the resource is missing or
            // neither a Color nor a Brush.
            var primaryBrush = GetPrimaryBrush();
            var check = new Ellipse
            {
                BackgroundColor = Color.Transparent,
                Fill = primaryBrush,
                Stroke = primaryBrush,
                StrokeThickness = 0,
                HeightRequest = 10,
                WidthRequest = 10,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                StyleId = "Check"
            };
            ((INameScope)nameScope).RegisterName("Check", check);
            grid.Children.Add(check);

            stack.Children.Add(grid);
            // The presenter shows the RadioButton's Content to the right of the circle.
            stack.Children.Add(new ContentPresenter { VerticalOptions = LayoutOptions.Center });

            frame.Content = stack;
            return frame;
        }

        private static Brush GetPrimaryBrush()
        {
            object value = null;
            // If Application.Current is null, the lookup is skipped and value stays null.
            Application.Current?.Resources.TryGetValue("PrimaryColor", out value);
            if (value is Color color)
            {
                return new SolidColorBrush(color);
            }
            // A Brush resource is returned as it is; any other value yields null, leaving the dot
            // without a fill.
            return value as Brush;
        }
    }
}
