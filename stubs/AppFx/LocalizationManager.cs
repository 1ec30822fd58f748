// Stand-in for the framework's localisation manager: keeps the chosen UI culture in the setting
// "UICulture" and applies it to the program.
using System.Globalization;
using System.Threading;

namespace AlnoZa.AppFx
{
    public class LocalizationManager
    {
        private const string CultureKey = "UICulture";
        private readonly SettingsProvider settings;

        internal LocalizationManager(SettingsProvider settings)
        {
            this.settings = settings;
        }

        public void WriteCurrentCulture()
        {
            settings.set(CultureKey, CultureInfo.CurrentUICulture.Name);
        }

        public void ApplyCultureForAll(string cultureName)
        {
            Apply(new CultureInfo(cultureName));
            WriteCurrentCulture();
        }

        /// <summary>
        /// Applies the saved culture; an unset or unknown name leaves the culture as it is.
        /// </summary>
        internal void ApplySavedCulture()
        {
            string name = settings.getString(CultureKey);
            if (name.Length == 0)
                return;
            try
            {
                Apply(new CultureInfo(name));
            }
            catch (CultureNotFoundException)
            {
            }
        }

        private static void Apply(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
