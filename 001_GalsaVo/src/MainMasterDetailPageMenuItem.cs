using System;
using Xamarin.Forms;

namespace GalsaVo
{
    public class MainMasterDetailPageMenuItem
    {
        public Color BackgroundColor { get; set; } = Color.White;
        /// <summary>
        /// The TextColor and BorderColor defaults read application resources each time an item is
        /// constructed, so Application.Current must already be set and its resources must hold
        /// Color values under "PrimaryColor" and "Gray", or construction fails.
        /// </summary>
        public Color TextColor { get; set; } = (Color)Application.Current.Resources["PrimaryColor"];
        public Color BorderColor { get; set; } = (Color)Application.Current.Resources["Gray"];
        public int BorderSize { get; set; } = 1;
        public int FontSize { get; set; } = 20;
        public int IconSize { get; set; } = 26;
        public bool IsVisible { get; set; } = true;

        public MainMasterDetailPageMenuItem()
        {
        }

        public bool IsEndMenu { get; set; }
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Computed on every read instead of stored, so it reflects whatever the localization
        /// manager returns for Key at that moment.
        /// </summary>
        public string TitleLocalized
        {
            get
            {
                // A null or empty Key falls back to the plain Title, so items without a resource
                // key still show text.
                if (string.IsNullOrEmpty(Key))
                {
                    return Title;
                }
                return Util.LocalizationResourceManager.Instance[Key];
            }
        }
        public string Key { get; set; }
        public bool IsRoot { get; set; }
        public bool IsDivider { get; set; }
        public bool IsExternalUrl { get; set; }
        public bool RequireLogin { get; set; }

        public string Icon { get; set; }
        public bool HasIcon
        {
            get
            {
                // Only null and "" count as no icon; a whitespace-only Icon still makes HasIcon
                // true.
                return !String.IsNullOrEmpty(Icon);
            }
        }

        public string Icon2 { get; set; }
        public bool HasIcon2
        {
            get
            {
                return !String.IsNullOrEmpty(Icon2);
            }
        }
        
        public bool IsLabel
        {
            get
            {
                // True only when the item is neither a divider nor a root entry; for example,
                // IsRoot true with IsDivider false gives false.
                return !IsDivider && !IsRoot;
            }
        }
        public Type TargetType { get; set; }
      
        public bool ShowInTabs { get; set; }
        public bool ShowInModal { get; set; }
        public bool ShowInDetail { get; set; }
        public bool ShowInPush { get; set; }
        public bool ShowInModalWithNavigation { get; set; }
        public bool ShowInCurrentNavigation { get; set; }
        public string Url { get; set; }
        public bool IsLangugageChanged { get; set; }
        public Action Callback { get; set; }
    }

    public enum MainMasterDetailMenuType
    {
        UserWishList,
        UserOrders,
        UserReminders,
        UserDeleteAccount
    }
}
