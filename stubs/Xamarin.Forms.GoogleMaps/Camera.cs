// Stand-in for Xamarin.Forms.GoogleMaps camera and event types (not served here):
// CameraPosition, CameraIdledEventArgs, SelectedPinChangedEventArgs, PinClickedEventArgs.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Only the target is kept; the library's camera position also carries zoom, bearing and tilt.
    /// </summary>
    public sealed class CameraPosition
    {
        public CameraPosition(Position target)
        {
            Target = target;
        }

        public Position Target { get; }
    }

    public sealed class CameraIdledEventArgs : EventArgs
    {
        public CameraIdledEventArgs(CameraPosition position)
        {
            Position = position;
        }

        public CameraPosition Position { get; }
    }

    public sealed class SelectedPinChangedEventArgs : EventArgs
    {
        public SelectedPinChangedEventArgs(Pin selectedPin)
        {
            SelectedPin = selectedPin;
        }

        public Pin SelectedPin { get; }
    }

    public sealed class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }
}
