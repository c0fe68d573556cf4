/*
 * Label that can be tapped like a button. Subscribing to Clicked attaches one tap gesture
 * recognizer the first time, and removing the last handler detaches it, so a label with no
 * subscribers carries no recognizer. DoClick raises the same handlers from code. Subscription
 * changes lock on the label instance so the handler list and the recognizer stay in step.
 */
using System;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    public class ExtendedLabel : Label
    {
        public ExtendedLabel() : base()
        {
           
        }

        public string Name { get; set; }

        /// <summary>
        /// Raises Clicked without a tap, passing null event args. It does nothing when no handler
        /// is subscribed.
        /// </summary>
        public void DoClick()
        {
            click?.Invoke(this, null);
        }

        private event EventHandler click;
        private TapGestureRecognizer tapRecognizer;
        public event EventHandler Clicked
        {
            add
            {
                lock (this)
                {
                    click += value;
                    // A single tap recognizer is shared by all handlers and raises the
                    // whole shared event.
                    if (tapRecognizer == null)
                    {
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += (s, e) =>
                        {
                            click?.Invoke(s, e);
                        };
                        tapRecognizer = tap;
                        GestureRecognizers.Add(tap);
                    }
                }
            }
            remove
            {
                lock (this)
                {
                    click -= value;
                    // The shared tap recognizer is removed once no handlers remain.
                    if (click == null && tapRecognizer != null)
                    {
                        GestureRecognizers.Remove(tapRecognizer);
                        tapRecognizer = null;
                    }
                }
            }
        }
    }
}
