/*
 * ViewCell subclass with an empty constructor and no added members.
 */
using Xamarin.Forms;

namespace GalsaVo.Controls
{
    public class NoBackgroundViewCell : ViewCell
    {
        public NoBackgroundViewCell()
        {

        }
    }
}
