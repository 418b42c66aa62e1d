/*
 * Keeps the launcher's settings record in the static LauncherData, loaded once at startup for game
 * index "1". Each setter changes one field and then writes the whole record back to its file.
 * Client versions work differently: they are read from and written to the client data file on
 * every call and are never cached. Startup loads the record first, then picks the text region from
 * it, and only then opens the main window. LauncherStatus pushes every change to the main window
 * when one is registered.
 */
using ZenmeRia.Util;
using System;
using System.IO;
using System.Windows;

namespace ZenmeRia
{
    public partial class App : Application
    {
        /// <summary>
        /// The game number of the settings file (1_gamedata.mgd) and the ServiceID sent to the
        /// server.
        /// </summary>
        public const string SYDENO_GAME_INDEX = "1";

        /// <summary>
        /// Of these steps, PatchViewModel sets ExtractZip after a download, Complete after
        /// extraction, and NeedUpdate when either of them fails.
        /// </summary>
        public enum LAUNCHER_STATUS
        {
            None,
            GetLauncherVersion,
            GetLauncherVersion_Wait,
            GetLauncherVersion_Failed,
            GetVersion,
            GetVersion_Wait,
            CheckUpdate,
            CheckUpdate_Wait,
            NeedClientInstall,
            NeedUpdate,
            Update,
            ExtractZip,
            Complete,
            AllClear
        }

        /// <summary>
        /// Filled in OnStartup, and every getter and setter below reads or changes it, so none of
        /// them may run before startup.
        /// </summary>
        public static GameData LauncherData;

        /// <summary>
        /// Holds None until the first assignment through LauncherStatus.
        /// </summary>
        private static LAUNCHER_STATUS _launcherStatus = LAUNCHER_STATUS.None;

        /// <summary>
        /// Every change is shown at once through MainWindow.UpdateStatus.
        /// </summary>
        public static LAUNCHER_STATUS LauncherStatus
        {
            get
            {
                return _launcherStatus;
            }
            set
            {
                // The field is stored first so that UpdateStatus reads the new value. The
                // null-conditional call does nothing when no MainWindow is registered.
                // PatchViewModel assigns this property through the UI dispatcher, never from its
                // worker task.
                _launcherStatus = value;
                (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) as ZenmeRia.MainWindow)?.UpdateStatus();
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The region must be set before the window is built, so its texts and fonts come out
            // in the saved language. An invalid or "-1" region falls back to the system language,
            // then to English.
            GameInfo.LoadLauncherData(SYDENO_GAME_INDEX, out LauncherData);
            RegionManager.SetRegion(LauncherData.region);
            new ZenmeRia.MainWindow().Show();
        }

        /// <summary>
        /// Writes every field of LauncherData, so one setter call also saves any field that was
        /// changed directly, as PopupOption does.
        /// </summary>
        private static void SaveLauncherData()
        {
            GameInfo.WriteGameData(SYDENO_GAME_INDEX, LauncherData);
        }

        public static string GetLauncherURL()
        {
            return LauncherData.launcher_url;
        }

        public static void SetLauncherURL(string value)
        {
            LauncherData.launcher_url = value;
            SaveLauncherData();
        }

        public static string GetBundleURL()
        {
            return LauncherData.bundle_url;
        }

        public static void SetBundleURL(string value)
        {
            LauncherData.bundle_url = value;
            SaveLauncherData();
        }

        public static string GetAuthURL()
        {
            return LauncherData.auth_url;
        }

        public static void SetAuthURL(string value)
        {
            LauncherData.auth_url = value;
            SaveLauncherData();
        }

        public static string GetBannerURL()
        {
            return LauncherData.banner_url;
        }

        public static void SetBannerURL(string value)
        {
            LauncherData.banner_url = value;
            SaveLauncherData();
        }

        public static string GetTDChannelCode()
        {
            return LauncherData.td_channel_code;
        }

        public static void SetTDChannelCode(string value)
        {
            LauncherData.td_channel_code = value;
            SaveLauncherData();
        }

        public static string GetQKProductCode()
        {
            return LauncherData.qk_product_code;
        }

        public static void SetQKProductCode(string value)
        {
            LauncherData.qk_product_code = value;
            SaveLauncherData();
        }

        public static string GetQKOpenId()
        {
            return LauncherData.qk_open_id;
        }

        public static void SetQKOpenId(string value)
        {
            LauncherData.qk_open_id = value;
            SaveLauncherData();
        }

        public static string GetQKLoginURL()
        {
            return LauncherData.qk_login_url;
        }

        public static void SetQKLoginURL(string value)
        {
            LauncherData.qk_login_url = value;
            SaveLauncherData();
        }

        public static string GetQKChannelCode()
        {
            return LauncherData.qk_channel_code;
        }

        public static void SetQKChannelCode(string value)
        {
            LauncherData.qk_channel_code = value;
            SaveLauncherData();
        }

        public static int GetLauncherVersion()
        {
            // A failed parse leaves version at 0, so an empty or non-numeric value reads as
            // version 0; "12" reads as 12.
            int.TryParse(LauncherData.launcher_version, out int version);
            return version;
        }

        /// <summary>
        /// dx_version holds the member's name; anything else reads as the DirectX 11 default.
        /// </summary>
        public static GraphicEngine GetGraphicEngine()
        {
            // When parsing fails, engine keeps its default, the first member (DirectX). The name
            // PopupOption stores, "DirectX12", parses back to member 1.
            Enum.TryParse(LauncherData.dx_version, out GraphicEngine engine);
            return engine;
        }

        public static int GetClientMainVersion()
        {
            // Reads the file on each call, so a version written by SetClientMainVersion or by
            // anyone else is seen at once; a missing or non-numeric value gives 0.
            GameInfo.LoadClientData(out ClientData clientData);
            int.TryParse(clientData.client_main_version, out int version);
            return version;
        }

        /// <summary>
        /// The file is read afresh before the write, because ProcessChecker writes it too.
        /// </summary>
        public static void SetClientMainVersion(int version)
        {
            GameInfo.LoadClientData(out ClientData clientData);
            // Stored as decimal text, so 3 becomes "3", which GetClientMainVersion parses back.
            clientData.client_main_version = version.ToString();
            GameInfo.WriteClientData(clientData);
        }

        public static int GetClientSubVersion()
        {
            GameInfo.LoadClientData(out ClientData clientData);
            int.TryParse(clientData.client_sub_version, out int version);
            return version;
        }

        public static void SetClientSubVersion(int version)
        {
            GameInfo.LoadClientData(out ClientData clientData);
            clientData.client_sub_version = version.ToString();
            GameInfo.WriteClientData(clientData);
        }

        /// <summary>
        /// Shows PopupCommon modally over the main window. OK runs ok; the second button of BtnTwo
        /// runs cancel.
        /// </summary>
        public static void ShowCommonPopup(string text, PopupCommon.ButtonType type, Action<object> ok = null, Action<object> cancel = null)
        {
            PopupCommon popup = new PopupCommon(text, type);
            // WPF throws when Owner is set to a window that has not been shown yet. The IsLoaded
            // check avoids that, so a popup raised before the main window appears simply has no
            // owner.
            if (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) is Window owner && owner.IsLoaded)
            {
                popup.Owner = owner;
            }
            // ShowDialog blocks until the popup closes. Only a DialogResult of true, which
            // PopupCommon sets from OK, counts as OK; closing the window any other way runs
            // cancel.
            if (popup.ShowDialog() == true)
            {
                // Both callbacks receive null as their argument.
                ok?.Invoke(null);
            }
            else
            {
                cancel?.Invoke(null);
            }
        }

        public static void OnLauncherClose()
        {
            Current.Shutdown();
        }

        /// <summary>
        /// The client writes its logs into Saved\Logs of its game folder.
        /// </summary>
        public static void DeleteClientLogsFolder()
        {
            // For a launcher in C:\Game\, this gives C:\Game\Client\<execname>\Saved\Logs.
            string logsPath = Path.Combine(MirUtil.GetClientInstallPath(), LauncherData.execname, "Saved", "Logs");
            if (Directory.Exists(logsPath))
            {
                // The recursive flag removes subfolders as well. The Exists check keeps a missing
                // folder from raising an error.
                Directory.Delete(logsPath, true);
            }
        }
    }
}
