// Stand-in for FFImageLoading.Forms.Platform.CachedImageRenderer (Android; not served here): CachedImage is a Forms
// Image, so the renderer's set-up does nothing.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
