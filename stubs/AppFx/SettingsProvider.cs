// Stand-in for the framework's settings provider: key=value lines in a text file, written in the
// invariant culture and saved on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace AlnoZa.AppFx
{
    public class SettingsProvider
    {
        private readonly string filePath;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal SettingsProvider(string filePath)
        {
            this.filePath = filePath;
            if (!File.Exists(filePath))
                return;
            foreach (string line in File.ReadAllLines(filePath))
            {
                int split = line.IndexOf('=');
                if (split >= 0)
                    values[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }

        /// <summary>
        /// The stored value as T, or defaultValue when the key is unset or its text is not a T.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            string text;
            if (!values.TryGetValue(key, out text))
                return defaultValue;
            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                return defaultValue;
            }
        }

        public string getString(string key)
        {
            return Get(key, string.Empty);
        }

        public int getInt(string key)
        {
            return Get(key, 0);
        }

        public bool getBool(string key)
        {
            return Get(key, false);
        }

        public void set(string key, object value)
        {
            values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Save();
        }

        internal void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllLines(filePath, lines);
        }
    }
}
