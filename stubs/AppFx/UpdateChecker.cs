// Stand-in for the framework's update checker: reads the newest version from the address in the
// setting "UpdateUrl" (a file path, a file:// URL or a server on this machine) and tells the user.
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    public class UpdateChecker
    {
        private const string Caption = "Check for updates";
        private readonly SettingsProvider settings;
        private readonly Version current;

        internal UpdateChecker(SettingsProvider settings, Version current)
        {
            this.settings = settings;
            this.current = current;
        }

        /// <summary>
        /// When silent, only a newer version is reported. onStartup changes nothing here.
        /// </summary>
        public void checkForUpdate(bool silent, bool onStartup)
        {
            Version latest = ReadLatestVersion();
            if (latest != null && latest > current)
                MessageBox.Show(string.Format("Version {0} is available. You have version {1}.", latest, current), Caption);
            else if (silent)
                return;
            else if (latest != null)
                MessageBox.Show(string.Format("You have the latest version ({0}).", current), Caption);
            else
                MessageBox.Show("The check for updates failed.", Caption);
        }

        /// <summary>
        /// Null when the setting is unset, the address can't be read or its text is not a version.
        /// </summary>
        private Version ReadLatestVersion()
        {
            string address = settings.getString("UpdateUrl");
            if (address.Length == 0)
                return null;
            string text;
            try
            {
                Uri uri;
                if (Uri.TryCreate(address, UriKind.Absolute, out uri))
                {
                    using (WebClient client = new WebClient())
                        text = client.DownloadString(uri);
                }
                else
                {
                    text = File.ReadAllText(address);
                }
            }
            catch (Exception e) when (e is WebException || e is IOException || e is UnauthorizedAccessException
                || e is ArgumentException || e is NotSupportedException)
            {
                return null;
            }
            Version latest;
            return Version.TryParse(text.Trim(), out latest) ? latest : null;
        }
    }
}
