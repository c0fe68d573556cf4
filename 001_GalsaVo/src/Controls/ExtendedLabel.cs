using System;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    public class ExtendedLabel : Label
    {
        public ExtendedLabel() : base()
        {
           
        }

        /// <summary>
        /// A plain CLR property, not bindable.
        /// </summary>
        public string Name { get; set; }

        public void DoClick()
        {
            // Raises handlers with this label as sender and null event args.
            click?.Invoke(this, null);
        }

        private event EventHandler click;
        public event EventHandler Clicked
        {
            add
            {
                lock (this)
                {
                    click += value;
                    // Every added handler gets its own tap recognizer, and each one raises the
                    // whole shared event.
                    var tap = new TapGestureRecognizer();
                    tap.Tapped += (s, e) =>
                    {
                        click?.Invoke(s, e);
                    };
                    GestureRecognizers.Add(tap);
                }
            }
            remove
            {
                lock (this)
                {
                    click -= value;
                    // Removing any handler clears every gesture recognizer on the label, including
                    // ones added elsewhere.
                    GestureRecognizers.Clear();
                }
            }
        }
    }
}
