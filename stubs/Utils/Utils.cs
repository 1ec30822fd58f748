// Stand-in for the framework's utilities: byte sizes as text, folder creation with a fallback,
// and combo box entries carrying a value.
using System;
using System.IO;

namespace AlnoZa.Utils
{
    public static class Functions
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };
        private static readonly string[] Formats = { "0", "0.0", "0.0", "0.00", "0.00" };

        /// <summary>
        /// In 1024 steps, in the current culture: 512 gives "512 B", 4,700,000,000 "4.38 GB".
        /// </summary>
        public static string ConvertBytesToStringWithSpace(double bytes)
        {
            int unit = 0;
            while (bytes >= 1024d && unit < Units.Length - 1)
            {
                bytes /= 1024d;
                unit++;
            }
            return bytes.ToString(Formats[unit]) + " " + Units[unit];
        }
    }

    public static class FileUtils
    {
        /// <summary>
        /// True when path exists or was created; otherwise tries to create alternate and gives
        /// false whether or not that worked.
        /// </summary>
        public static bool CreateDirectoryWithAlternate(string path, string alternate)
        {
            if (TryCreate(path))
                return true;
            TryCreate(alternate);
            return false;
        }

        private static bool TryCreate(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException
                || e is ArgumentException || e is NotSupportedException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A combo box entry that shows its text; the program reads no value back from it.
    /// </summary>
    public class ComboBoxItem<T>
    {
        private readonly string text;

        public ComboBoxItem(T value, string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
