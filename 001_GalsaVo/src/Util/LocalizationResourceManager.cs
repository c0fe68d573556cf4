/*
 * Singleton that serves localized strings from AppResources and switches the app language.
 * SetCulture sets the thread UI culture and the resource culture, and stores the two-letter code
 * in Preferences and TokenStore. It then raises PropertyChanged with a null name so bindings
 * re-read every value, the indexer included. The constructor restores the stored code, falling
 * back to the current culture's code on first run.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using GalsaVo.Locales;
using GalsaVo.Model;
using Xamarin.Essentials;

namespace GalsaVo.Util
{
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        static string LanguageKey = "LanguageKey";
        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        LocalizationResourceManager()
        {
            SetCulture(new System.Globalization.CultureInfo(Preferences.Get(LanguageKey, CurrentCulture.TwoLetterISOLanguageName)));
        }

        public string this[string text] => AppResources.ResourceManager.GetString(text, AppResources.Culture);

        public void SetCulture(CultureInfo language)
        {
            Thread.CurrentThread.CurrentUICulture = language;
            AppResources.Culture = language;
            Preferences.Set(LanguageKey, language.TwoLetterISOLanguageName);
            // The save is started but not awaited, so SetCulture returns before it finishes.
            TokenStore.SaveData(LanguageKey, language.TwoLetterISOLanguageName).ConfigureAwait(false);
            Invalidate();

		}


		public string GetValue(string text, string ResourceId)
        {
            var temp = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            return temp.GetString(text, CultureInfo.CurrentCulture);
        }

        public CultureInfo CurrentCulture => AppResources.Culture ?? Thread.CurrentThread.CurrentUICulture;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Invalidate() =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));


	}
}
