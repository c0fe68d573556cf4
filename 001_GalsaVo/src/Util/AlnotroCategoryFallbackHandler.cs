/*
 * Assigns a screen category to a device, building on the base fallback handler. The constructor
 * adds three model identifiers to the inherited modelCategories table, all mapped to
 * ScreenCategories.iPhone. Lookup by model otherwise defers to the base class. Lookup by physical
 * size scans a static table in order and returns the category of the first entry whose width and
 * height are both at least the device's. If no entry is large enough, the category stays Unknown
 * and the method returns false.
 */
using OnScreenSizeMarkup.Core;

namespace GalsaVo.Util
{
    public class AlnotroCategoryFallbackHandler : DefaultCategoryFallbackHandler
    {
        public AlnotroCategoryFallbackHandler()
        {

            modelCategories["iPhone8,1"] = ScreenCategories.iPhone; // iPhone 6s
            modelCategories["iPhone8,2"] = ScreenCategories.iPhone; // iPhone 6s Plus
            modelCategories["iPhone8,4"] = ScreenCategories.iPhone; // iPhone SE
        }

        /// <summary>
        /// Adds no behavior of its own: the result and category come straight from the base lookup,
        /// which also sees the three entries added in the constructor.
        /// </summary>
        public override bool TryGetCategoryByDeviceModel(string deviceModel, out ScreenCategories category)
        {
            var result = base.TryGetCategoryByDeviceModel(deviceModel, out category);
            return result;
        }

       
        public override bool TryGetCategoryByPhysicalSize(double deviceWidth, double deviceHeight, out ScreenCategories category)
        {
            category = ScreenCategories.Unknown;

            // First match wins, so row order decides overlaps. A 750x1334 size fails the first
            // three rows on width and matches the fourth, giving iPhone. Width and height are
            // compared as given, so a landscape 1334x750 first passes at 1440x3200 and gets
            // XXLarge.
            for (int i = 0; i < screenSizeCategories.Length; i++)
            {
                var screenSizeInfo = screenSizeCategories[i];
                if (deviceWidth <= screenSizeInfo.Width && deviceHeight <= screenSizeInfo.Height)
                {
                    category = screenSizeInfo.Category;
                    return true;
                }
            }
            return false;
        }

        private static ScreenSizeInfo[] screenSizeCategories = new ScreenSizeInfo[]
        {
            new ScreenSizeInfo( 480,  800, ScreenCategories.Small),
            new ScreenSizeInfo( 720, 1280, ScreenCategories.iPhone),
            new ScreenSizeInfo( 720, 1560, ScreenCategories.iPhone),
            new ScreenSizeInfo( 750, 1334, ScreenCategories.iPhone),
            new ScreenSizeInfo( 768, 1280, ScreenCategories.iPhone),
            new ScreenSizeInfo( 828, 1792, ScreenCategories.iPhoneX),
            new ScreenSizeInfo(1080, 1920, ScreenCategories.XLarge),
            new ScreenSizeInfo(1125, 2436, ScreenCategories.iPhoneX),
            new ScreenSizeInfo(1242, 2688, ScreenCategories.XLarge),
            new ScreenSizeInfo(1284, 2778, ScreenCategories.XLarge),

            new ScreenSizeInfo(1440, 3200, ScreenCategories.XXLarge),
            new ScreenSizeInfo(2732, 2048, ScreenCategories.XXLarge),
        };
    }

    class ScreenSizeInfo
    {
        public ScreenSizeInfo(int width, int height, ScreenCategories category)
        {
            Category = category;
            Width = width;
            Height = height;
        }

        public ScreenCategories Category { get; set; }
        public int Width { get; }
        public int Height { get; }
    }
}
