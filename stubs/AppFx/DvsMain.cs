// Stand-in for the application framework's base form of the main window, with the site address
// and the status message levels. Log and settings live in the program's folder of the user's
// application data.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.SimpleLogger;

namespace AlnoZa.AppFx
{
    public class DvsMain : Form
    {
        // Until a main window exists, the folder is named after the entry assembly.
        private static string appName = (Assembly.GetEntryAssembly() ?? typeof(DvsMain).Assembly).GetName().Name;
        private static readonly Lazy<Log> log = new Lazy<Log>(() => new Log(DataFile("log.txt")));
        private readonly SettingsProvider provider;

        protected LocalizationManager locMgr;
        protected UpdateChecker updateChecker;

        protected DvsMain()
        {
            appName = GetType().Assembly.GetName().Name;
            provider = new SettingsProvider(DataFile("settings.txt"));
            locMgr = new LocalizationManager(provider);
            locMgr.ApplySavedCulture();
            updateChecker = new UpdateChecker(provider, GetType().Assembly.GetName().Version);
        }

        public static Log Log
        {
            get { return log.Value; }
        }

        public SettingsProvider GetProvider()
        {
            return provider;
        }

        protected void UpdateProviderData(bool save)
        {
            if (save)
                provider.Save();
        }

        internal static string DataFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), appName, name);
        }
    }

    public static class DvsUrls
    {
        /// <summary>
        /// The setting "CompanyRootUrl", or this machine when it is unset.
        /// </summary>
        public static string CompanyRootUrl
        {
            get { return new SettingsProvider(DvsMain.DataFile("settings.txt")).Get("CompanyRootUrl", "http://localhost"); }
        }
    }

    public enum MessageLevel
    {
        Information,
        Warning
    }
}
