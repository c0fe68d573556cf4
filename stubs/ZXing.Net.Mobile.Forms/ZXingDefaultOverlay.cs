// Stand-in for ZXing.Net.Mobile.Forms.ZXingDefaultOverlay (not served here): a grid with the top
// and bottom texts as labels; callers add their own views (a close button) to Children.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingDefaultOverlay : Grid
    {
        private readonly Label topLabel = new Label { VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label bottomLabel = new Label { VerticalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.Center };

        public ZXingDefaultOverlay()
        {
            Children.Add(topLabel);
            Children.Add(bottomLabel);
        }

        public string TopText
        {
            get => topLabel.Text;
            set => topLabel.Text = value;
        }

        public string BottomText
        {
            get => bottomLabel.Text;
            set => bottomLabel.Text = value;
        }
    }
}
