/*
 * Appends one line per call, in the form "time [LEVEL] message", to a file named after today's
 * local date. The file sits in the Log folder under the application base directory. Error and Info
 * only choose the level text.
 */
using System;
using System.IO;

namespace SGTSC.Common.Log
{
    /// <summary>
    /// 日志：按天写入程序目录下 Log 文件夹。
    /// </summary>
    public static class LogUtils
    {
        private static readonly object SyncRoot = new object();

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        private static void Write(string level, string message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // The lock stops writes from threads of this process from interleaving.
            // CreateDirectory does nothing when the folder already exists.
            lock (SyncRoot)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message + Environment.NewLine);
            }
        }
    }
}
