/*
 * InitViewModel fills ServerURL from the launcher URL when it is unset. StartUpdate builds the
 * package address and captures the install path and the dispatcher on the calling thread. It then
 * downloads to a temporary file and extracts it on a worker task. Progress reaches
 * App.LauncherStatus through the dispatcher; a failure shows a popup and returns the status to
 * NeedUpdate. StrStatus and VisibleLoadingImg raise change notifications for their bindings.
 */
using ZenmeRia.Util;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ZenmeRia
{
    /// <summary>
    /// Installs or updates the client: downloads Client_{main}_{sub}.zip from ServerURL and
    /// extracts it into the client's folder. Status changes run on the UI thread, where
    /// MainWindow.UpdateStatus shows them.
    /// </summary>
    public class PatchViewModel : ViewModelBase
    {
        private string _strStatus;

        private string _visibleLoadingImg = "Hidden";

        private string _serverURL;

        public PatchViewModel(PatchWindow patchWindow)
            : base(patchWindow)
        {
        }

        public string StrStatus
        {
            get
            {
                return _strStatus;
            }
            set
            {
                _strStatus = value;
                OnPropertyChanged("StrStatus");
            }
        }

        /// <summary>
        /// "Visible" or "Hidden".
        /// </summary>
        public string VisibleLoadingImg
        {
            get
            {
                return _visibleLoadingImg;
            }
            set
            {
                _visibleLoadingImg = value;
                OnPropertyChanged("VisibleLoadingImg");
            }
        }

        /// <summary>
        /// Where the client packages are.
        /// </summary>
        public string ServerURL
        {
            get
            {
                return _serverURL;
            }
            set
            {
                _serverURL = value;
                OnPropertyChanged("ServerURL");
            }
        }

        public override void InitViewModel()
        {
            // Only an empty value is replaced, so a URL set before initialisation is kept.
            if (string.IsNullOrEmpty(ServerURL))
            {
                ServerURL = App.GetLauncherURL();
            }
        }

        public void StartUpdate(int iLastMainVersion, int iLastSubVersion)
        {
            // With main version 3 and sub version 7, this is ServerURL + "/Client_3_7.zip". The
            // slash is added here, so ServerURL should not end in one.
            string packageURL = $"{ServerURL}/Client_{iLastMainVersion}_{iLastSubVersion}.zip";
            string clientInstallPath = MirUtil.GetClientInstallPath();
            // The dispatcher is captured here because the task cannot touch the UI, and every
            // LauncherStatus change must reach the main window on its thread.
            Dispatcher dispatcher = Application.Current.Dispatcher;
            Task.Run(delegate
            {
                // GetTempFileName creates an empty file with a unique name, which DownloadFile
                // then overwrites.
                string tempFile = Path.GetTempFileName();
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.DownloadFile(packageURL, tempFile);
                    }
                    // Invoke waits until the status is set, so ExtractZip is shown before
                    // extraction begins.
                    dispatcher.Invoke(delegate
                    {
                        App.LauncherStatus = App.LAUNCHER_STATUS.ExtractZip;
                    });
                    ExtractZip(tempFile, clientInstallPath);
                    File.Delete(tempFile);
                    dispatcher.Invoke(delegate
                    {
                        App.LauncherStatus = App.LAUNCHER_STATUS.Complete;
                    });
                }
                catch (Exception ex)
                {
                    // File.Delete does not throw for a missing file. Because ShowCommonPopup is
                    // modal, NeedUpdate is set only after the user closes the popup.
                    File.Delete(tempFile);
                    dispatcher.Invoke(delegate
                    {
                        App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
                        App.LauncherStatus = App.LAUNCHER_STATUS.NeedUpdate;
                    });
                }
            });
        }

        /// <summary>
        /// Extracts every entry, replacing the files that are there.
        /// </summary>
        private static void ExtractZip(string zipPath, string targetPath)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string destination = Path.Combine(targetPath, entry.FullName);
                    // An empty Name marks a folder entry, such as "Data/", which creates
                    // Client\Data and nothing else.
                    if (entry.Name.Length == 0)
                    {
                        Directory.CreateDirectory(destination);
                        continue;
                    }
                    // Parent folders are created for each file because an archive may list
                    // "Data/Maps/a.pak" with no entry for its folders.
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    entry.ExtractToFile(destination, true);
                }
            }
        }
    }
}
