using System;
using System.IO;

namespace Client.CloudDiskControl.Log
{
    /// <summary>
    /// Appends dated lines to a log file.
    /// </summary>
    public static class LogCls
    {
        private static readonly object Sync = new object();

        public static string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "client.log");

        public static void WriteLog(string path, string message)
        {
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
            }
        }
    }
}
