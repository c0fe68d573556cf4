// Stand-in for Xamarin.Forms.GoogleMaps.Map (not served here): a Forms view with no tiles.
// Real: MoveToRegion moves the camera (VisibleRegion) and then raises CameraIdled with the new
// centre, posted to the UI thread as a native map does once its camera settles; Pins is a real
// collection. Hooks for a host or test: setting SelectedPin raises SelectedPinChanged, and
// SendPinClicked(pin) raises PinClicked.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        private Pin selectedPin;

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        public event EventHandler<SelectedPinChangedEventArgs> SelectedPinChanged;

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public Pin SelectedPin
        {
            get => selectedPin;
            set
            {
                if (selectedPin == value)
                    return;
                selectedPin = value;
                SelectedPinChanged?.Invoke(this, new SelectedPinChangedEventArgs(value));
            }
        }

        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            if (mapSpan == null)
                return;
            VisibleRegion = mapSpan;
            var cameraPosition = new CameraPosition(mapSpan.Center);
            Device.BeginInvokeOnMainThread(() => CameraIdled?.Invoke(this, new CameraIdledEventArgs(cameraPosition)));
        }

        public void SendPinClicked(Pin pin)
        {
            PinClicked?.Invoke(this, new PinClickedEventArgs(pin));
        }
    }
}
