// Stand-in for OnScreenSizeMarkup.Core (not served here): Manager, the category fallback handler
// and ScreenCategories. Manager.Current.GetCategory() asks Handler by device model first, then by
// physical pixel size. This host knows neither (DeviceModel null, ScreenWidth/ScreenHeight 0, so
// the size question is not asked) and the category is Unknown unless a host or test sets them.
using System.Collections.Generic;

namespace OnScreenSizeMarkup.Core
{
    public enum ScreenCategories
    {
        Unknown,
        Small,
        iPhone,
        iPhoneX,
        XLarge,
        XXLarge
    }

    public interface ICategoryFallbackHandler
    {
        bool TryGetCategoryByDeviceModel(string deviceModel, out ScreenCategories category);

        bool TryGetCategoryByPhysicalSize(double deviceWidth, double deviceHeight, out ScreenCategories category);
    }

    public class DefaultCategoryFallbackHandler : ICategoryFallbackHandler
    {
        protected Dictionary<string, ScreenCategories> modelCategories = new Dictionary<string, ScreenCategories>();

        public virtual bool TryGetCategoryByDeviceModel(string deviceModel, out ScreenCategories category)
        {
            category = ScreenCategories.Unknown;
            return !string.IsNullOrEmpty(deviceModel) && modelCategories.TryGetValue(deviceModel, out category);
        }

        public virtual bool TryGetCategoryByPhysicalSize(double deviceWidth, double deviceHeight, out ScreenCategories category)
        {
            category = ScreenCategories.Unknown;
            return false;
        }
    }

    public class Manager
    {
        public static Manager Current { get; } = new Manager();

        public ICategoryFallbackHandler Handler { get; set; } = new DefaultCategoryFallbackHandler();

        public string DeviceModel { get; set; }

        public double ScreenWidth { get; set; }

        public double ScreenHeight { get; set; }

        public ScreenCategories GetCategory()
        {
            var handler = Handler;
            if (handler == null)
                return ScreenCategories.Unknown;
            if (handler.TryGetCategoryByDeviceModel(DeviceModel, out var category))
                return category;
            if (ScreenWidth > 0 && ScreenHeight > 0 && handler.TryGetCategoryByPhysicalSize(ScreenWidth, ScreenHeight, out category))
                return category;
            return ScreenCategories.Unknown;
        }
    }
}
