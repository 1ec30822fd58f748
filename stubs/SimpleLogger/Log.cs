// Stand-in for the framework's simple logger: appends timestamped lines to a text file.
using System;
using System.Globalization;
using System.IO;

namespace AlnoZa.SimpleLogger
{
    public class Log
    {
        // One lock for every instance, so two loggers of the same file never write at once.
        private static readonly object Sync = new object();
        private readonly string filePath;

        public Log(string filePath)
        {
            this.filePath = Path.GetFullPath(filePath);
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        public void Info(string message)
        {
            Write("INFO ", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        private void Write(string level, string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                + " " + level + " " + message + Environment.NewLine;
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.AppendAllText(filePath, line);
            }
        }
    }
}
