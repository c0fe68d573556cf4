/*
 * Entry subclass exposing a backspace event that is raised when callers invoke OnBackspacePressed.
 */
using System;
using Xamarin.Forms;
namespace GalsaVo.Controls
{
    public class OTPEntry : Xamarin.Forms.Entry
    {
        public delegate void BackspaceEventHandler(object sender, EventArgs e);
        public event BackspaceEventHandler OnBackspace;

        public OTPEntry() { }

        public void OnBackspacePressed()
        {
            // The event passes a null sender and null args, so handlers cannot rely on either.
            if (OnBackspace != null) OnBackspace(null, null);
        }
    }
}
