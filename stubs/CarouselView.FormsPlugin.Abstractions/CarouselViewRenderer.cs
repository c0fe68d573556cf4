// Stand-in for CarouselView.FormsPlugin.Droid.CarouselViewRenderer (not served here): CarouselViewControl draws
// itself as a plain Forms view, so the renderer's set-up does nothing.
namespace CarouselView.FormsPlugin.Droid
{
    public class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}
