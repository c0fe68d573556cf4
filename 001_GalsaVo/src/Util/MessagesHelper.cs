/*
 * Provides fixed colors for success and error messages; each getter returns a new Color built from
 * RGB byte values.
 */
using GalsaVo.Model;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class MessagesHelper
    {
        #region Colors

        public static Color SuccessColor
        {
            get { return Color.FromRgb(92, 184, 92); }
        }

        public static Color ErrorColor
        {
            get { return Color.FromRgb(255, 114, 111); }
        }

        #endregion //Colors
    }
}
