/*
 * Scales the content with a pinch around the point where the pinch began, never below its own
 * size, and lets a pan move it only while it is zoomed in. The two handlers share the saved
 * offsets. Each finished gesture stores the content's translation there, so the next pan adds its
 * total movement to where the last one left off.
 */
using System;
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    /// <summary>
    /// Lets the user zoom its content with a pinch and move the zoomed content with a pan.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        /// <summary>
        /// The content's scale when the current pinch started; each running update multiplies this
        /// by e.Scale.
        /// </summary>
        private double startScale = 1;
        /// <summary>
        /// The translation left by the last finished pan or pinch. A running pan adds its TotalX
        /// and TotalY to these values.
        /// </summary>
        private double xOffset;
        private double yOffset;

        public PinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;

            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
                Content.AnchorX = e.ScaleOrigin.X;
                Content.AnchorY = e.ScaleOrigin.Y;
            }
            else if (e.Status == GestureStatus.Running)
            {
                // Clamped at 1 so the content never shrinks below its own size. For example, a
                // start of 2 and an e.Scale of 0.4 give 0.8, which becomes 1.
                Content.Scale = Math.Max(1, startScale * e.Scale);
            }
            else if (e.Status == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // At scale 1 or less a pan does nothing, so content that is not zoomed stays in place.
            if (Content == null || Content.Scale <= 1)
                return;

            if (e.StatusType == GestureStatus.Running)
            {
                Content.TranslationX = xOffset + e.TotalX;
                Content.TranslationY = yOffset + e.TotalY;
            }
            else if (e.StatusType == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
