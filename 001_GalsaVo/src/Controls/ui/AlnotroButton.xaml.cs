/*
 * Provides a tappable content view that acts as a button. A single-tap gesture recognizer, wired
 * in the constructor, first checks IsButtonEnabled, then raises Clicked, then runs the bound
 * Command if it can execute. The text, icon, image, colour, command and enabled settings are all
 * bindable properties with two-way default binding, so the XAML part or a view model can set or
 * read them.
 */
using GalsaVo.Model;
using System;
using Xamarin.Forms;

namespace GalsaVo.Controls.ui
{
  public partial class AlnotroButton : ContentView
  {
    public AlnotroButton()
    {
      InitializeComponent();
      // The view itself must receive touches, or the gesture recognizer added below would never
      // fire.
      this.InputTransparent = false;

      TapGestureRecognizer tap = new TapGestureRecognizer()
      {
        NumberOfTapsRequired = 1,
        Command = new Command(() =>
        {
          // When disabled, a tap does nothing at all: neither the Clicked event nor the command
          // runs.
          if (!IsButtonEnabled) { return; }
          // Clicked is raised before the command and whether or not CanExecute allows it, so
          // handlers run even when the command is blocked.
          Clicked?.Invoke(this, EventArgs.Empty);
          if (Command != null)
          {
            // The same CommandParam value goes to CanExecute and Execute, so both see one
            // argument.
            if (Command.CanExecute(CommandParam))
            {
              Command.Execute(CommandParam);
            }
          }
        }),

      };

      GestureRecognizers.Add(tap);
    }

    protected override void OnParentSet()
    {
      base.OnParentSet();
    }

    /// <summary>
    /// Raised on each tap while IsButtonEnabled is true.
    /// </summary>
    public event EventHandler Clicked;

    public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public string Text
    {
      get
      {
        return (string)GetValue(TextProperty);
      }
      set
      {
        SetValue(TextProperty, value);
      }
    }

    /// <summary>
    /// The registered property name is "Icon", matching the CLR property, while the static field is
    /// named ButtonIcon, so bindings use Icon.
    /// </summary>
    public static readonly BindableProperty ButtonIcon = BindableProperty.Create("Icon", typeof(string), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public string Icon
    {
      get
      {
        return (string)GetValue(ButtonIcon);
      }
      set
      {
        SetValue(ButtonIcon, value);
      }
    }

    public static readonly BindableProperty ButtonImage = BindableProperty.Create("Image", typeof(string), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public string Image
    {
      get
      {
        return (string)GetValue(ButtonImage);
      }
      set
      {
        SetValue(ButtonImage, value);
      }
    }

    /// <summary>
    /// Registered as "FrameBackgroundColor", the name bindings and the XAML must use.
    /// </summary>
    public static readonly BindableProperty BgColor = BindableProperty.Create("FrameBackgroundColor", typeof(Color), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public Color FrameBackgroundColor
    {
      get
      {
        return (Color)GetValue(BgColor);
      }
      set
      {
        SetValue(BgColor, value);
      }
    }

    public static readonly BindableProperty BorderColor = BindableProperty.Create("FrameBorderColor", typeof(Color), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public Color FrameBorderColor
    {
      get
      {
        return (Color)GetValue(BorderColor);
      }
      set
      {
        SetValue(BorderColor, value);
      }
    }

    public static readonly BindableProperty TxtColor = BindableProperty.Create("TextColor", typeof(Color), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public Color TextColor
    {
      get
      {
        return (Color)GetValue(TxtColor);
      }
      set
      {
        SetValue(TxtColor, value);
      }
    }

    public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(System.Windows.Input.ICommand), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public System.Windows.Input.ICommand Command
    {
      get
      {
        return (System.Windows.Input.ICommand)GetValue(CommandProperty);
      }
      set
      {
        SetValue(CommandProperty, value);
      }
    }

    public static readonly BindableProperty CommandPropertyParam = BindableProperty.Create("CommandParam", typeof(object), typeof(AlnotroButton), null, BindingMode.TwoWay);

    public object CommandParam
    {
      get
      {
        return (object)GetValue(CommandPropertyParam);
      }
      set
      {
        SetValue(CommandPropertyParam, value);
      }
    }

    /// <summary>
    /// Defaults to true, so the button responds to taps unless something binds or sets this to
    /// false.
    /// </summary>
    public static readonly BindableProperty IsButtonEnabledProperty = BindableProperty.Create("IsButtonEnabled", typeof(bool), typeof(AlnotroButton), true, BindingMode.TwoWay);

    public bool IsButtonEnabled
    {
      get
      {
        return (bool)GetValue(IsButtonEnabledProperty);
      }
      set
      {
        SetValue(IsButtonEnabledProperty, value);
      }
    }
  }
}
