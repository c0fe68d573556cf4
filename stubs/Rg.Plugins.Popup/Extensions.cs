// Stand-in for Rg.Plugins.Popup (not served here): seven app files import Rg.Plugins.Popup.Extensions
// without calling anything from it; this empty class only makes that namespace exist.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
    }
}
