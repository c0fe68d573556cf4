/*
 * A content view that works as a button. Its text, icon, image, colors, command and enabled flag
 * are bindable properties, and each wrapper property reads and writes its BindableProperty through
 * GetValue and SetValue. The constructor loads the XAML layout and attaches a single-tap
 * recognizer. A tap raises Clicked and then runs Command with CommandParam, and both happen only
 * while IsButtonEnabled is true.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaVo.Controls.ui
{
    public partial class AlnotroButtonLeft : ContentView
    {
        /// <summary>
        /// Raised on every accepted tap, before Command runs. It is raised even when Command is
        /// null or its CanExecute returns false.
        /// </summary>
        public event EventHandler Clicked;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public string Icon
        {
            get { return (string)GetValue(ButtonIcon); }
            set { SetValue(ButtonIcon, value); }
        }
        public string Image
        {
            get { return (string)GetValue(ButtonImage); }
            set { SetValue(ButtonImage, value); }
        }
        public Color FrameBackgroundColor
        {
            get { return (Color)GetValue(BgColor); }
            set { SetValue(BgColor, value); }
        }
        public Color FrameBorderColor
        {
            get { return (Color)GetValue(BorderColor); }
            set { SetValue(BorderColor, value); }
        }
        public Color TextColor
        {
            get { return (Color)GetValue(TxtColor); }
            set { SetValue(TxtColor, value); }
        }
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// Passed unchanged to both CanExecute and Execute of Command.
        /// </summary>
        public object CommandParam
        {
            get { return GetValue(CommandParamProperty); }
            set { SetValue(CommandParamProperty, value); }
        }
        /// <summary>
        /// Guards the whole tap handler; while false, a tap raises neither Clicked nor Command.
        /// </summary>
        public bool IsButtonEnabled
        {
            get { return (bool)GetValue(IsButtonEnabledProperty); }
            set { SetValue(IsButtonEnabledProperty, value); }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(AlnotroButton));
        public static readonly BindableProperty ButtonIcon =
            BindableProperty.Create("Icon", typeof(string), typeof(AlnotroButton));
        public static readonly BindableProperty ButtonImage =
            BindableProperty.Create("Image", typeof(string), typeof(AlnotroButton));
        public static readonly BindableProperty BgColor =
            BindableProperty.Create("FrameBackgroundColor", typeof(Color), typeof(AlnotroButton));
        public static readonly BindableProperty BorderColor =
            BindableProperty.Create("FrameBorderColor", typeof(Color), typeof(AlnotroButton));
        public static readonly BindableProperty TxtColor =
            BindableProperty.Create("TextColor", typeof(Color), typeof(AlnotroButton));
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(AlnotroButton));
        public static readonly BindableProperty CommandParamProperty =
            BindableProperty.Create("CommandParam", typeof(object), typeof(AlnotroButton));
        /// <summary>
        /// Defaults to true, so the button responds to taps unless it is disabled explicitly. The
        /// string properties and Command get no default here and start as null.
        /// </summary>
        public static readonly BindableProperty IsButtonEnabledProperty =
            BindableProperty.Create("IsButtonEnabled", typeof(bool), typeof(AlnotroButton), true);

        public AlnotroButtonLeft()
        {
            InitializeComponent();

            // Keeps the view hit-testable; with InputTransparent set to true, the tap recognizer
            // would not receive touches.
            InputTransparent = false;

            GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    // Read when the tap happens, so a change to IsButtonEnabled applies from the
                    // next tap without rebuilding the recognizer.
                    if (IsButtonEnabled)
                    {
                        Clicked?.Invoke(this, EventArgs.Empty);
                        // Checked on every tap. If Command is null or CanExecute returns false,
                        // Clicked has already fired above but the command is skipped.
                        if (Command != null && Command.CanExecute(CommandParam))
                        {
                            Command.Execute(CommandParam);
                        }
                    }
                })
            });
        }

        /// <summary>
        /// Only calls the base implementation and adds no behavior of its own.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
        }
    }
}
