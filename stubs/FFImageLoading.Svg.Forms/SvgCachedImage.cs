// Stand-in for FFImageLoading.Svg.Forms (not served here): SvgCachedImage shows its Source like a CachedImage.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
