using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;

namespace ZenmeRia.Util
{
    public static class MirUtil
    {
        private const string LogFileName = "launcher.log";

        /// <summary>
        /// The value of key as a string; an array or object comes back as its JSON text. Gives
        /// defaultValue when obj is null or lacks the key.
        /// </summary>
        public static string GetObject(JObject obj, string key, string defaultValue)
        {
            JToken token = obj?[key];
            if (token == null)
            {
                return defaultValue;
            }
            return token.ToString();
        }

        public static string GetObject(JObject obj, string key)
        {
            return GetObject(obj, key, string.Empty);
        }

        /// <summary>
        /// True once the file can be opened exclusively or does not exist; false when it is still
        /// held by another after timeout milliseconds.
        /// </summary>
        public static bool WaitFileUnLock(string path, int timeout = 3000)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                if (!File.Exists(path))
                {
                    return true;
                }
                try
                {
                    using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    if (stopwatch.ElapsedMilliseconds >= timeout)
                    {
                        return false;
                    }
                    Thread.Sleep(50);
                }
            }
        }

        public static CallApi CreateWorker(Application app, string api, string gameIndex, string url, Dictionary<string, string> param)
        {
            return new CallApi(app, api, url, param);
        }

        /// <summary>
        /// The launcher's folder, ending in a separator.
        /// </summary>
        public static string GetLauncherInstallPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The folder that holds the launcher and, under ClientRunPath, the client.
        /// </summary>
        public static string GetRootPath()
        {
            return GetLauncherInstallPath();
        }

        public static string GetClientInstallPath()
        {
            return Path.Combine(GetRootPath(), Properties.Resources.ClientRunPath);
        }

        /// <summary>
        /// Free space of the drive, in MB.
        /// </summary>
        public static long GetDiskFreeSpace(string driveRoot)
        {
            return new DriveInfo(driveRoot).AvailableFreeSpace / (1024 * 1024);
        }

        public static void WRITE_LOG(string text)
        {
            try
            {
                string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}", DateTime.Now, text, Environment.NewLine);
                File.AppendAllText(Path.Combine(GetLauncherInstallPath(), LogFileName), line);
            }
            catch (Exception)
            {
            }
        }

        public static void ForceCloseProcess(string name)
        {
            foreach (Process process in Process.GetProcessesByName(name))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
