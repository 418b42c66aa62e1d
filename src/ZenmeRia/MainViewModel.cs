/*
 * Drives the launcher's main window. It loads cached and downloaded background images, exposes
 * bindable button text, visibility and enable flags, and runs a version state machine on a
 * dispatcher timer that reads and writes the shared App.LauncherStatus. Init_Version starts a 1 ms
 * timer whose TickVersion handler moves the status through the launcher-version, game-version and
 * update checks. Each check starts an async API call, and that call's completion handler sets the
 * next status. CheckUpdate ends the chain by choosing NeedClientInstall, NeedUpdate or Complete
 * and refreshing the buttons through UpdateButtonState. StartGameRun reruns the game-version
 * check, waits for a settled status, then writes a command-line file and starts the client through
 * ProcessChecker; ClientExited re-enables the matching button.
 */
using ZenmeRia.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ZenmeRia;

public class MainViewModel : ViewModelBase, INotifyPropertyChanged
{
    /// <summary>
    /// Text of the update button, set only by UpdateButtonState from region strings for the current
    /// status.
    /// </summary>
    private string _strUpdate;

    private string _strFirstClient;

    private string _strSecondClient;

    private string _strBtnCommunity;

    private string _strBtnOption;

    private string _strRegionFont;

    /// <summary>
    /// Backing list of background images. LoadCacheImage and OnPreDataLoadComplete both clear and
    /// refill it, and every change raises a BGImageList notification through
    /// OnBGImageList_CollectionChanged.
    /// </summary>
    private ObservableCollection<BitmapImage> _BGImageList;

    private ObservableCollection<CommunityModel> _communityList;

    private CommunityModel _selectSlot;

    /// <summary>
    /// Image paths from the last successful server response; cleared before each refill so old
    /// paths never mix with new ones.
    /// </summary>
    private List<string> _bgList = new List<string>();

    private bool _communityPopupOpen;

    private bool _btnVisibleClientFirst = true;

    private bool _btnVisibleClientSecond = true;

    private bool _btnVisibleClientUpdate = true;

    private bool _btnEnableFirst = true;

    private bool _btnEnableSecond = true;

    private bool _btnEnableUpdate = true;

    /// <summary>
    /// While true, UpdateButtonState returns at once, so button visibility and text stay frozen
    /// while StartGameRun reruns the version check; StartGameRun sets it and its polling timer
    /// clears it.
    /// </summary>
    private bool _checkVersionOnly = false;

    /// <summary>
    /// Guards StartGameRun so further launch requests are ignored until the polling timer sees a
    /// settled status.
    /// </summary>
    private bool _bReadyGameRun = true;

    public static string Arguments_WithLoader;

    public static string Arguments;

    private int _loaderProcessID = 0;

    /// <summary>
    /// Server game version from the last successful getGameVersion response; CheckUpdate compares
    /// it with the installed client version and OnStartUpdate passes it to the patch window.
    /// </summary>
    private int _lastUpdateMainVersion = 0;

    private int _lastUpdateSubVersion = 0;

    /// <summary>
    /// Created by Init_Version, which must run before StartGameRun so this is not null when
    /// StartGameRun restarts it.
    /// </summary>
    private DispatcherTimer _versionTick = null;
    /// <summary>
    /// Native hash routine: ClientRun passes the machine name plus a dashless GUID in data and
    /// reads the result from outdata, which it creates with a capacity of 64; the Ansi setting
    /// marshals both as single-byte character buffers.
    /// </summary>
    [DllImport("SHA256.dll", CharSet = CharSet.Ansi, EntryPoint = "SHA256", CallingConvention = CallingConvention.Cdecl)]

    public static extern void SHA256(StringBuilder data, StringBuilder outdata);

    /// <summary>
    /// Shows cached images first so the window is not empty, then asks the image downloader for the
    /// server list; OnPreDataLoadComplete replaces the cached set only when the response has code
    /// 200.
    /// </summary>
    public void Init_Bg()
    {
        LoadCacheImage();
        ImageDownloader.Instance.UpdateBgImageList(OnPreDataLoadComplete);
    }

    /// <summary>
    /// A ResultString of "-1" is treated as a failed call and ignored without a popup, leaving the
    /// cached images in place. A 200 code clears both lists and queues one download per listed
    /// path; each finished download is saved to the cache and appended, so images appear in the
    /// order their callbacks run, not list order.
    /// </summary>
    private void OnPreDataLoadComplete(CallApi api)
    {
        try
        {
            if (api.ResultString != "-1")
            {
                JObject jObject = JObject.Parse(api.ResultString);
                // int.Parse throws if Code is missing or not numeric; the catch below turns that
                // into the generic region-string popup.
                if (int.Parse(jObject["Code"].ToString()) == 200)
                {
                    _bgList.Clear();
                    _BGImageList.Clear();
                    string imageFileData = MirUtil.GetObject(jObject, "ImageFileData");
                    // An empty ImageFileData leaves _bgList empty, so the background list stays
                    // cleared and no downloads start.
                    if (!imageFileData.Equals(string.Empty))
                    {
                        _bgList.AddRange(JsonConvert.DeserializeObject<List<string>>(imageFileData));
                    }

                    if (_bgList.Count > 0)
                    {
                        for (int i = 0; i < _bgList.Count; i++)
                        {
                            // Copied into a local because the for-loop variable i is shared by all
                            // iterations; the callback would otherwise read whatever i holds when
                            // it runs.
                            string imgFullName = _bgList[i];
                            ImageDownloader.Instance.ImageDownload(_bgList[i], delegate(BitmapImage loadedImage)
                            {
                                // SaveImage keeps only the text after the last '/', so a path like
                                // a/b/bg1.png is cached as cache\bg1.png.
                                SaveImage(loadedImage, imgFullName);
                                _BGImageList.Add(loadedImage);
                            });
                        }
                    }
                }
                else
                {
                    // Any code other than 200 shows the server's code and message on two lines and
                    // leaves both lists cleared.
                    string code = MirUtil.GetObject(jObject, "Code");
                    string msg = MirUtil.GetObject(jObject, "Msg");
                    App.ShowCommonPopup($"{code}\n{msg}", PopupCommon.ButtonType.BtnOne);
                }
            }
        }
        catch (Exception)
        {
            App.ShowCommonPopup(RegionManager.GetString(38), PopupCommon.ButtonType.BtnOne);
        }
    }

    /// <summary>
    /// Returns null for null or empty input. OnLoad caching makes the bitmap read every byte during
    /// EndInit, which is why the stream can be disposed right after; Freeze makes the image
    /// read-only so it can be shared across threads.
    /// </summary>
    public static BitmapImage LoadImage(byte[] imageData)
    {
        if (imageData == null || imageData.Length == 0)
        {
            return null;
        }

        BitmapImage bitmapImage = new BitmapImage();
        using (MemoryStream memoryStream = new MemoryStream(imageData))
        {
            memoryStream.Position = 0L;
            bitmapImage.BeginInit();
            bitmapImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = null;
            bitmapImage.StreamSource = memoryStream;
            bitmapImage.EndInit();
        }

        bitmapImage.Freeze();
        return bitmapImage;
    }

    /// <summary>
    /// Reads every file in the launcher's cache folder whose full path contains "png" anywhere, not
    /// only as an extension, and adds each decodable one to the background list. A missing or empty
    /// folder returns before the list is cleared, so existing images stay; any exception stops the
    /// loop silently, keeping whatever was added so far.
    /// </summary>
    public void LoadCacheImage()
    {
        // The path is built by plain concatenation, so it names a subfolder only if the install
        // path ends with a separator.
        string cachePath = MirUtil.GetLauncherInstallPath() + "cache";
        try
        {
            if (!Directory.Exists(cachePath))
            {
                return;
            }

            string[] files = Directory.GetFiles(cachePath);
            if (files.Length == 0)
            {
                return;
            }

            _BGImageList.Clear();
            foreach (string file in files)
            {
                if (!file.Contains("png"))
                {
                    continue;
                }

                byte[] imageData = File.ReadAllBytes(file);
                BitmapImage bitmapImage = LoadImage(imageData);
                if (bitmapImage != null)
                {
                    _BGImageList.Add(bitmapImage);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Encodes the image as PNG into the cache folder under the last '/'-separated segment of
    /// localFilePath, creating the folder if needed. The name keeps its original extension even
    /// though the content is PNG, and LoadCacheImage later reloads only names containing "png".
    /// Errors are shown in a popup rather than thrown.
    /// </summary>
    public void SaveImage(BitmapImage image, string localFilePath)
    {
        string[] pathParts = localFilePath.Split('/');
        string fileName = pathParts[pathParts.Length - 1];
        string cachePath = MirUtil.GetLauncherInstallPath() + "cache";
        string filePath = MirUtil.GetLauncherInstallPath() + "cache\\" + fileName;
        try
        {
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
            }

            // An existing file is deleted only if WaitFileUnLock returns true; otherwise the
            // method returns without writing, keeping the old cached file.
            if (File.Exists(filePath))
            {
                if (MirUtil.WaitFileUnLock(filePath))
                {
                    File.Delete(filePath);
                }
                else
                {
                    return;
                }
            }

            PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(image));
            using FileStream stream = new FileStream(filePath, FileMode.Create);
            pngBitmapEncoder.Save(stream);
        }
        catch (Exception ex)
        {
            App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
        }
    }

    /// <summary>
    /// Single command for all window buttons; its parameter string picks the action in the
    /// constructor's dispatch.
    /// </summary>
    public ICommand BtnGame { get; set; }

    public ICommand BtnWebLink { get; set; }

    /// <summary>
    /// Each of the bool and string properties below raises PropertyChanged with its own name on
    /// every set, even when the value is unchanged.
    /// </summary>
    public bool BtnVisibleClientFirst
    {
        get
        {
            return _btnVisibleClientFirst;
        }
        set
        {
            _btnVisibleClientFirst = value;
            OnPropertyChanged("BtnVisibleClientFirst");
        }
    }

    public bool BtnVisibleClientSecond
    {
        get
        {
            return _btnVisibleClientSecond;
        }
        set
        {
            _btnVisibleClientSecond = value;
            OnPropertyChanged("BtnVisibleClientSecond");
        }
    }

    public bool BtnVisibleClientUpdate
    {
        get
        {
            return _btnVisibleClientUpdate;
        }
        set
        {
            _btnVisibleClientUpdate = value;
            OnPropertyChanged("BtnVisibleClientUpdate");
        }
    }

    public bool BtnEnableFirst
    {
        get
        {
            return _btnEnableFirst;
        }
        set
        {
            _btnEnableFirst = value;
            OnPropertyChanged("BtnEnableFirst");
        }
    }

    public bool BtnEnableSecond
    {
        get
        {
            return _btnEnableSecond;
        }
        set
        {
            _btnEnableSecond = value;
            OnPropertyChanged("BtnEnableSecond");
        }
    }

    public bool BtnEnableUpdate
    {
        get
        {
            return _btnEnableUpdate;
        }
        set
        {
            _btnEnableUpdate = value;
            OnPropertyChanged("BtnEnableUpdate");
        }
    }

    public string StrUpdate
    {
        get
        {
            return _strUpdate;
        }
        set
        {
            _strUpdate = value;
            OnPropertyChanged("StrUpdate");
        }
    }

    public string StrFirstClient
    {
        get
        {
            return _strFirstClient;
        }
        set
        {
            _strFirstClient = value;
            OnPropertyChanged("StrFirstClient");
        }
    }

    public string StrSecondClient
    {
        get
        {
            return _strSecondClient;
        }
        set
        {
            _strSecondClient = value;
            OnPropertyChanged("StrSecondClient");
        }
    }

    public string StrBtnCommunity
    {
        get
        {
            return _strBtnCommunity;
        }
        set
        {
            _strBtnCommunity = value;
            OnPropertyChanged("StrBtnCommunity");
        }
    }

    public string StrBtnOption
    {
        get
        {
            return _strBtnOption;
        }
        set
        {
            _strBtnOption = value;
            OnPropertyChanged("StrBtnOption");
        }
    }

    public string StrRegionFont
    {
        get
        {
            return _strRegionFont;
        }
        set
        {
            _strRegionFont = value;
            OnPropertyChanged("StrRegionFont");
        }
    }

    /// <summary>
    /// Replacing the collection through this setter drops the CollectionChanged hook the
    /// constructor attached to the first one, since only that instance was subscribed.
    /// </summary>
    public ObservableCollection<BitmapImage> BGImageList
    {
        get
        {
            return _BGImageList;
        }
        set
        {
            _BGImageList = value;
            OnPropertyChanged("BGImageList");
        }
    }

    public ObservableCollection<CommunityModel> CommunityList
    {
        get
        {
            return _communityList;
        }
        set
        {
            _communityList = value;
            OnPropertyChanged("CommunityList");
        }
    }

    public CommunityModel SelectSlot
    {
        get
        {
            return _selectSlot;
        }
        set
        {
            _selectSlot = value;
            OnPropertyChanged("SelectSlot");
        }
    }

    /// <summary>
    /// Only closes the community popup; its parameter is ignored.
    /// </summary>
    public ICommand PopupClosed { get; set; }

    public bool CommunityPopupOpen
    {
        get
        {
            return _communityPopupOpen;
        }
        set
        {
            _communityPopupOpen = value;
            OnPropertyChanged("CommunityPopupOpen");
        }
    }

    /// <summary>
    /// Hooks collection-change notifications before anything fills the lists, then builds the three
    /// commands. BtnGame maps BtnClient0 to client 1, BtnClient1 to client 2 and BtnUpdate to an
    /// update; the remaining names move, minimize or close the window, open the option dialog or
    /// open the community popup, and a null or unknown parameter does nothing.
    /// </summary>
    public MainViewModel(ContentControl rootWin)
        : base(rootWin)
    {
        _BGImageList = new ObservableCollection<BitmapImage>();
        _BGImageList.CollectionChanged += OnBGImageList_CollectionChanged;
        CommunityList = new ObservableCollection<CommunityModel>();
        CommunityList.CollectionChanged += OnCommunityList_CollectionChanged;
        BtnGame = new Command_Base(delegate (object n)
        {
            if (n != null)
            {
                string command = n.ToString();
                if (command == "BtnClient0")
                {
                    // The view's buttons are zero-based but StartGameRun takes 1 or 2; ClientRun
                    // subtracts 1 again to get the process slot.
                    StartGameRun(1);
                }
                else if (command == "BtnClient1")
                {
                    StartGameRun(2);
                }
                else if (command == "BtnUpdate")
                {
                    OnStartUpdate();
                }
                else if (command == "BtnTitle")
                {
                    // DragMove runs only when the registered main-window control is a MainWindow;
                    // it must be called while the mouse button is down on the title.
                    if (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) is MainWindow mainWindow)
                    {
                        mainWindow.DragMove();
                    }
                }
                else if (command == "BtnDown")
                {
                    if (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) is MainWindow mainWindow2)
                    {
                        mainWindow2.WindowState = WindowState.Minimized;
                    }
                }
                else if (command == "BtnClose")
                {
                    App.OnLauncherClose();
                }
                else if (command == "Option")
                {
                    if (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) is MainWindow mainWindowCtrl)
                    {
                        PopupOption popupOption = new PopupOption
                        {
                            Owner = mainWindowCtrl,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        // ShowDialog keeps this command handler waiting until the option dialog is
                        // dismissed.
                        popupOption.ShowDialog();
                        popupOption.Close();
                    }
                }
                else if (command.Equals("BtnCommunity"))
                {
                    // Only ever opens the popup; PopupClosed is the path that sets the flag back
                    // to false.
                    if (!CommunityPopupOpen)
                    {
                        CommunityPopupOpen = true;
                    }
                }
            }
        });
        // The command parameter is used as the URL to open, so a null parameter opens nothing.
        BtnWebLink = new Command_Base(delegate (object n)
        {
            if (n != null)
            {
                OpenBrowser(n.ToString());
            }
        });
        PopupClosed = new Command_Base(delegate (object n)
        {
            CommunityPopupOpen = false;
        });
    }

    /// <summary>
    /// Order matters: the buttons get a first state from the current status, then Init_Version sets
    /// GetLauncherVersion so the first tick starts the launcher check. The flag is cleared before
    /// the font update so its UpdateButtonState call is not skipped, and the font update last
    /// rebuilds strings and the community list.
    /// </summary>
    public override void InitViewModel()
    {
        UpdateButtonState(App.LauncherStatus);
        Init_Bg();
        Init_Version();
        _checkVersionOnly = false;
        UpdateFontFamily(RegionManager.NowFontPath());
    }

    /// <summary>
    /// Region strings are looked up by numeric id, so the texts follow the current region setting
    /// each time this runs.
    /// </summary>
    public override void InitString()
    {
        StrFirstClient = RegionManager.GetString(16);
        StrSecondClient = RegionManager.GetString(15);
        StrBtnOption = RegionManager.GetString(50);
        StrBtnCommunity = RegionManager.GetString(51);
    }

    /// <summary>
    /// Rebuilds everything that depends on the font: the base class applies it, strings are
    /// reloaded, buttons refreshed, and the community list is cleared and refilled with four
    /// entries whose names and URLs come from region strings. The Clear and four Adds raise
    /// CommunityList notifications five times per call.
    /// </summary>
    public override void UpdateFontFamily(string strFontPath)
    {
        base.UpdateFontFamily(strFontPath);
        InitString();
        UpdateButtonState(App.LauncherStatus);
        CommunityList.Clear();
        // OnWebBtnClick opens whatever the view passes as the command parameter, not this entry's
        // URL property.
        CommunityList.Add(new CommunityModel
        {
            Name = RegionManager.GetString(2001),
            TargetFont = strFontPath,
            URL = RegionManager.GetString(1001),
            WebBtnClick = new Command_Base(OnWebBtnClick),
            Tag = 0
        });
        CommunityList.Add(new CommunityModel
        {
            Name = RegionManager.GetString(2004),
            TargetFont = strFontPath,
            Tag = 1,
            URL = RegionManager.GetString(1002),
            WebBtnClick = new Command_Base(OnWebBtnClick)
        });
        CommunityList.Add(new CommunityModel
        {
            Name = RegionManager.GetString(2002),
            TargetFont = strFontPath,
            Tag = 1,
            URL = RegionManager.GetString(1003),
            WebBtnClick = new Command_Base(OnWebBtnClick)
        });
        CommunityList.Add(new CommunityModel
        {
            Name = RegionManager.GetString(2003),
            TargetFont = strFontPath,
            Tag = 4,
            URL = RegionManager.GetString(1004),
            WebBtnClick = new Command_Base(OnWebBtnClick)
        });
    }

    /// <summary>
    /// Re-raising the property name makes bindings on the whole collection refresh after every add,
    /// remove or clear.
    /// </summary>
    private void OnBGImageList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged("BGImageList");
    }

    private void OnCommunityList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged("CommunityList");
    }

    /// <summary>
    /// Visibility is reset first so either the two client buttons or the update button are shown:
    /// the client buttons only when the status is Complete.
    /// </summary>
    public void UpdateButtonState(App.LAUNCHER_STATUS launcherStatus)
    {
        // Returns without touching any button while StartGameRun is re-checking versions; its
        // polling timer clears the flag before calling this again.
        if (_checkVersionOnly)
        {
            return;
        }

        BtnVisibleClientFirst = false;
        BtnVisibleClientSecond = false;
        BtnVisibleClientUpdate = false;
        if (launcherStatus == App.LAUNCHER_STATUS.Complete)
        {
            BtnVisibleClientFirst = true;
            BtnVisibleClientSecond = true;
        }
        else
        {
            BtnVisibleClientUpdate = true;
        }

        // The update button is disabled while the launcher version is fetched or an update runs,
        // and enabled when an install or update is needed. Complete leaves StrUpdate as it was and
        // enables each client button only if that slot's process is not running. Any other status,
        // such as GetVersion_Wait, changes only visibility.
        switch (launcherStatus)
        {
            case App.LAUNCHER_STATUS.None:
            case App.LAUNCHER_STATUS.GetLauncherVersion:
                StrUpdate = RegionManager.GetString(33);
                BtnEnableUpdate = false;
                break;
            case App.LAUNCHER_STATUS.NeedClientInstall:
                StrUpdate = RegionManager.GetString(34);
                BtnEnableUpdate = true;
                break;
            case App.LAUNCHER_STATUS.NeedUpdate:
                StrUpdate = RegionManager.GetString(17);
                BtnEnableUpdate = true;
                break;
            case App.LAUNCHER_STATUS.Update:
                StrUpdate = RegionManager.GetString(17);
                BtnEnableUpdate = false;
                break;
            case App.LAUNCHER_STATUS.Complete:
                BtnEnableFirst = !ProcessChecker.IsClientRun(0);
                BtnEnableSecond = !ProcessChecker.IsClientRun(1);
                break;
        }
    }

    /// <summary>
    /// A null tag is ignored; anything else is opened through its ToString form.
    /// </summary>
    public void OnWebBtnClick(object tag)
    {
        if (tag != null)
        {
            OpenBrowser(tag.ToString());
        }
    }

    /// <summary>
    /// Unlike OnWebBtnClick, this opens the model's own URL property.
    /// </summary>
    public void OpenCommunity(CommunityModel targetModel)
    {
        if (targetModel != null)
        {
            OpenBrowser(targetModel.URL);
        }
    }

    /// <summary>
    /// Any exception from Process.Start is swallowed, so a link that cannot be opened does nothing
    /// visible.
    /// </summary>
    private void OpenBrowser(string URL)
    {
        try
        {
            Process.Start(URL);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds a per-launch token, writes the client's command-line file and starts the client in
    /// slot iRunIndex - 1. The token is the native hash of the machine name followed by a fresh
    /// GUID with its four dashes removed, 32 characters, and that GUID is also written as the
    /// instance id. Any failure loading or calling the native routine shows a popup and returns
    /// before the file is written or the client started.
    /// </summary>
    public void ClientRun(int iRunIndex)
    {
        string instanceId = Guid.NewGuid().ToString().Replace("-", "");
        StringBuilder data = new StringBuilder(Environment.MachineName + instanceId);
        StringBuilder outdata = new StringBuilder(64);

        try
        {
            SHA256(data, outdata);
        }
        catch (DllNotFoundException ex)
        {
            Console.WriteLine("DLL not found: " + ex.Message);
            App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
            return;
        }
        catch (EntryPointNotFoundException ex)
        {
            Console.WriteLine("Function not found in DLL: " + ex.Message);
            App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
            return;
        }
        catch (Exception ex)
        {
            Console.WriteLine("An error occurred: " + ex.Message);
            App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
            return;
        }

        // DirectX 11 is the default flag; only a DirectX12 engine setting switches it.
        string dx = "-dx11";
        // The executable is root/ClientRunPath/execname.exe, and MakeCommandLineFile writes into a
        // folder named execname beside it.
        string clientPath = Path.Combine(MirUtil.GetRootPath(), Properties.Resources.ClientRunPath, App.LauncherData.execname + ".exe");
        if (App.GetGraphicEngine() == GraphicEngine.DirectX12)
        {
            dx = "-dx12";
        }

        string commandLineFile = MakeCommandLineFile(outdata.ToString(), instanceId, iRunIndex, dx);
        // Only the bare file name CommandLine.txt goes on the command line; the full path it was
        // written to is not passed.
        string arguments = $"-GM=0 -CmdLauncherFile={commandLineFile}";
        // RunClient gets the zero-based slot, so index 1 maps to slot 0 and 2 to slot 1, matching
        // IsClientRun(0), IsClientRun(1) and the slot ClientExited receives.
        ProcessChecker.RunClient(iRunIndex - 1, clientPath, arguments, ClientExited);

        // Disables the button for the slot just started so it stays off until ClientExited
        // re-enables it.
        if (iRunIndex == 1)
        {
            if (!BtnEnableFirst)
            {
                return;
            }

            BtnEnableFirst = false;
        }
        else if (iRunIndex == 2)
        {
            if (!BtnEnableSecond)
            {
                return;
            }

            BtnEnableSecond = false;
        }
    }

    /// <summary>
    /// Re-checks the game version before every launch: it forces the status to GetVersion and
    /// restarts the version timer, which goes through CheckUpdate and stops itself at Complete. The
    /// _bReadyGameRun guard ignores further calls while a check is pending, and any exception
    /// during setup is shown in a popup.
    /// </summary>
    public void StartGameRun(int iRunIndex)
    {
        try
        {
            if (_bReadyGameRun)
            {
                _bReadyGameRun = false;
                _checkVersionOnly = true;
                App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
                _versionTick.Start();
                // This second timer polls the status left by the version timer until it settles on
                // NeedClientInstall, NeedUpdate or Complete; it keeps ticking while the status is
                // any other value, including while a failed request is retried.
                DispatcherTimer timerCheckVer = new DispatcherTimer();
                timerCheckVer.Tick += delegate
                {
                    App.LAUNCHER_STATUS launchStatus = App.LauncherStatus;
                    if (launchStatus == App.LAUNCHER_STATUS.NeedClientInstall || launchStatus == App.LAUNCHER_STATUS.NeedUpdate || launchStatus == App.LAUNCHER_STATUS.Complete)
                    {
                        timerCheckVer.Stop();
                        _checkVersionOnly = false;
                        _bReadyGameRun = true;
                        // Only Complete launches the client; otherwise the buttons are refreshed
                        // so the install or update button shows instead.
                        if (App.LauncherStatus == App.LAUNCHER_STATUS.Complete)
                        {
                            ClientRun(iRunIndex);
                        }
                        else
                        {
                            _checkVersionOnly = false;
                            UpdateButtonState(App.LauncherStatus);
                        }
                    }
                };
                timerCheckVer.Start();
            }
        }
        catch (Exception ex)
        {
            App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
        }
    }

    /// <summary>
    /// Writes all launch options as one line in CommandLine.txt, replacing any earlier file, and
    /// returns only the file name. URLs are wrapped in double quotes while codes and ids are
    /// written bare. The values come from App, which UpdateJVParams may have changed from the last
    /// launcher-info response; with ClientIdx 2 and DX -dx12 the line holds -ClientIndex=2 -dx12
    /// between the instance id and the client versions.
    /// </summary>
    private string MakeCommandLineFile(string Token, string InstanceId, int ClientIdx, string DX)
    {
        string fileName = "CommandLine.txt";
        string filePath = Path.Combine(MirUtil.GetRootPath(), Properties.Resources.ClientRunPath, App.LauncherData.execname, fileName);

        int clientMainVersion = App.GetClientMainVersion();
        int clientSubVersion = App.GetClientSubVersion();
        string bundleURL = App.GetBundleURL();
        string authURL = App.GetAuthURL();
        string bannerURL = App.GetBannerURL();
        string tdChannelCode = App.GetTDChannelCode();
        string qkProductCode = App.GetQKProductCode();
        string qkOpenID = App.GetQKOpenId();
        string qkLoginURL = App.GetQKLoginURL();
        string qkChannelCode = App.GetQKChannelCode();
        string contents = $"-LauncherToken={Token} -LaunchGameInstanceID={InstanceId} -ClientIndex={ClientIdx} {DX} -ClientMainVersion={clientMainVersion} -ClientSubVersion={clientSubVersion} -BundleURL=\"{bundleURL}\" -AuthURL=\"{authURL}\" -BannerURL=\"{bannerURL}\" -TDChannelCode={tdChannelCode} -QKProductCode={qkProductCode} -QKOpenId={qkOpenID} -QKLoginURL=\"{qkLoginURL}\" -QKChannelCode={qkChannelCode}";

        File.WriteAllText(filePath, contents);
        return fileName;
    }

    /// <summary>
    /// Converts the UTF-8 bytes to the ASCII code page and decodes them as ASCII, so each non-ASCII
    /// character comes back as '?'.
    /// </summary>
    private string UTF82EUCKR(string strUTF8)
    {
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();
        byte[] bytes = Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(asciiEncoding.CodePage), Encoding.UTF8.GetBytes(strUTF8));
        return asciiEncoding.GetString(bytes);
    }

    /// <summary>
    /// Encodes the text with the ASCII code page, turning non-ASCII characters into '?', then
    /// converts those bytes to UTF-8 and decodes them, so the result matches that ASCII form.
    /// </summary>
    private string EUCKR2UTF8(string strEUCKR)
    {
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();
        byte[] bytes = Encoding.Convert(Encoding.GetEncoding(asciiEncoding.CodePage), Encoding.UTF8, Encoding.GetEncoding(asciiEncoding.CodePage).GetBytes(strEUCKR));
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Reads a zero-terminated UTF-8 string from unmanaged memory: it scans byte by byte for the
    /// first zero to get the length, copies that many bytes and decodes them. A zero pointer and a
    /// buffer starting with zero both give an empty string; bytes 'A', 'B', 0 give length 2 and
    /// "AB".
    /// </summary>
    private static string PtrToStringUtf8(IntPtr ptr)
    {
        if (ptr == IntPtr.Zero)
        {
            return "";
        }

        int length = 0;
        while (Marshal.ReadByte(ptr, length) != 0)
        {
            length++;
        }

        if (length == 0)
        {
            return "";
        }

        byte[] bytes = new byte[length];
        Marshal.Copy(ptr, bytes, 0, length);
        return Encoding.UTF8.GetString(bytes);
    }

    public int LastUpdateMainVersion
    {
        get
        {
            return _lastUpdateMainVersion;
        }
        set
        {
            _lastUpdateMainVersion = value;
        }
    }

    public int LastUpdateSubVersion
    {
        get
        {
            return _lastUpdateSubVersion;
        }
        set
        {
            _lastUpdateSubVersion = value;
        }
    }

    /// <summary>
    /// Creates the version timer with a 1 ms interval, so it ticks about as often as the dispatcher
    /// allows. Setting the status after Start still works because ticks run on this dispatcher
    /// thread only after this method returns. ClientExited is registered for slots 0 and 1 so a
    /// client exit re-enables its button.
    /// </summary>
    public void Init_Version()
    {
        _versionTick = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(1.0)
        };
        _versionTick.Tick += TickVersion;
        _versionTick.Start();
        App.LauncherStatus = App.LAUNCHER_STATUS.GetLauncherVersion;
        ProcessChecker.SetProcessExitedEvent(0, ClientExited);
        ProcessChecker.SetProcessExitedEvent(1, ClientExited);
    }

    /// <summary>
    /// Each status that starts a request is switched to its _Wait form before the call is made, so
    /// later ticks do nothing until the completion handler sets the next status; without that, a 1
    /// ms timer would start a new request on nearly every tick. NeedClientInstall and NeedUpdate
    /// leave the timer running idle, while Complete stops it.
    /// </summary>
    private void TickVersion(object sender, EventArgs e)
    {
        switch (App.LauncherStatus)
        {
            case App.LAUNCHER_STATUS.None:
                break;
            case App.LAUNCHER_STATUS.GetLauncherVersion:
                App.LauncherStatus = App.LAUNCHER_STATUS.GetLauncherVersion_Wait;
                CheckLauncherVersion();
                break;
            case App.LAUNCHER_STATUS.GetLauncherVersion_Wait:
                break;
            // A failed launcher-version request is retried on the next tick with no delay or retry
            // limit; a failed game-version request goes back to GetVersion in the same way.
            case App.LAUNCHER_STATUS.GetLauncherVersion_Failed:
                App.LauncherStatus = App.LAUNCHER_STATUS.GetLauncherVersion_Wait;
                CheckLauncherVersion();
                break;
            case App.LAUNCHER_STATUS.GetVersion:
                App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion_Wait;
                CheckVersion();
                break;
            case App.LAUNCHER_STATUS.GetVersion_Wait:
                break;
            case App.LAUNCHER_STATUS.CheckUpdate:
                App.LauncherStatus = App.LAUNCHER_STATUS.CheckUpdate_Wait;
                CheckUpdate();
                break;
            case App.LAUNCHER_STATUS.CheckUpdate_Wait:
                break;
            case App.LAUNCHER_STATUS.NeedClientInstall:
                break;
            case App.LAUNCHER_STATUS.NeedUpdate:
                break;
            case App.LAUNCHER_STATUS.Complete:
                _versionTick.Stop();
                break;
        }
    }

    /// <summary>
    /// Sends ServiceID to /getLauncherInfo.json at the current launcher URL;
    /// WorkerGetLauncherVersionComplete handles the result. A failure to start the call shows a
    /// popup and marks the status failed, which the next tick retries.
    /// </summary>
    private void CheckLauncherVersion()
    {
        try
        {
            Dictionary<string, string> param = new Dictionary<string, string> { { "ServiceID", App.SYDENO_GAME_INDEX } };
            CallApi callApi = MirUtil.CreateWorker(Application.Current, "/getLauncherInfo.json", App.SYDENO_GAME_INDEX, App.GetLauncherURL(), param);
            callApi.ResultEvent += WorkerGetLauncherVersionComplete;
            callApi.DoCallGetAsync();
        }
        catch (Exception)
        {
            App.ShowCommonPopup(RegionManager.GetString(38), PopupCommon.ButtonType.BtnOne);
            Failed_GetLauncherVersion();
        }
    }

    /// <summary>
    /// For each of nine keys, a non-empty server value that differs from the current one replaces
    /// the App setting and is logged; empty or unchanged values keep the current setting.
    /// Launcher_URL is applied too, so later calls such as CheckVersion go to the new host.
    /// </summary>
    private void UpdateJVParams(JObject obj)
    {
        string serverValue = MirUtil.GetObject(obj, "Launcher_URL");
        if (serverValue.Length > 0 && serverValue != App.GetLauncherURL())
        {
            App.SetLauncherURL(serverValue);
            MirUtil.WRITE_LOG("Launcher Update LauncherURL = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Bundle_URL");
        if (serverValue.Length > 0 && serverValue != App.GetBundleURL())
        {
            App.SetBundleURL(serverValue);
            MirUtil.WRITE_LOG("Launcher Update BundleURL = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Auth_URL");
        if (serverValue.Length > 0 && serverValue != App.GetAuthURL())
        {
            App.SetAuthURL(serverValue);
            MirUtil.WRITE_LOG("Launcher Update AuthURL = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Banner_URL");
        if (serverValue.Length > 0 && serverValue != App.GetBannerURL())
        {
            App.SetBannerURL(serverValue);
            MirUtil.WRITE_LOG("Launcher Update BannerURL = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Td_Channel_Code");
        if (serverValue.Length > 0 && serverValue != App.GetTDChannelCode())
        {
            App.SetTDChannelCode(serverValue);
            MirUtil.WRITE_LOG("Launcher Update TDChannelCode = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Qk_Product_Code");
        if (serverValue.Length > 0 && serverValue != App.GetQKProductCode())
        {
            App.SetQKProductCode(serverValue);
            MirUtil.WRITE_LOG("Launcher Update QKProductCode = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Qk_Open_Id");
        if (serverValue.Length > 0 && serverValue != App.GetQKOpenId())
        {
            App.SetQKOpenId(serverValue);
            MirUtil.WRITE_LOG("Launcher Update QKOpenId = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Qk_Login_URL");
        if (serverValue.Length > 0 && serverValue != App.GetQKLoginURL())
        {
            App.SetQKLoginURL(serverValue);
            MirUtil.WRITE_LOG("Launcher Update QKLoginURL = " + serverValue);
        }

        serverValue = MirUtil.GetObject(obj, "Qk_Channel_Code");
        if (serverValue.Length > 0 && serverValue != App.GetQKChannelCode())
        {
            App.SetQKChannelCode(serverValue);
            MirUtil.WRITE_LOG("Launcher Update QKChannelCode = " + serverValue);
        }
    }

    /// <summary>
    /// On a 200 response it applies the server parameters first, then compares launcher versions;
    /// any other code, a "-1" result or an exception shows a popup and marks the launcher check
    /// failed so the timer retries. In the update branch the status stays GetLauncherVersion_Wait,
    /// so the timer idles until the launcher closes.
    /// </summary>
    private void WorkerGetLauncherVersionComplete(CallApi api)
    {
        try
        {
            if (api.ResultString != "-1")
            {
                JObject jObject = JObject.Parse(api.ResultString);
                if (int.Parse(jObject["Code"].ToString()) == 200)
                {
                    UpdateJVParams(jObject);
                    // int.Parse throws on a missing or non-numeric LauncherVersion, and the catch
                    // treats that like a failed request. With a local version of 12, a server
                    // value of 12 continues to GetVersion and 13 starts the updater.
                    int serverLauncherVersion = int.Parse(MirUtil.GetObject(jObject, "LauncherVersion"));
                    if (serverLauncherVersion <= App.GetLauncherVersion())
                    {
                        App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
                    }
                    else
                    {
                        App.ShowCommonPopup(RegionManager.GetString(32), PopupCommon.ButtonType.BtnOne, delegate
                        {
                            // The running updater is force-closed before its files are copied over
                            // any older copies in updater_temp, and the copy in updater_temp is
                            // the one started.
                            MirUtil.ForceCloseProcess(Properties.Resources.LauncherUpdaterName);
                            string updaterPath = Path.Combine(MirUtil.GetLauncherInstallPath(), "updater");
                            string updaterTempPath = Path.Combine(MirUtil.GetLauncherInstallPath(), "updater_temp");
                            MirUtil.WRITE_LOG("updater : " + updaterPath);
                            MirUtil.WRITE_LOG("updater_temp : " + updaterTempPath);
                            if (!Directory.Exists(updaterTempPath))
                            {
                                Directory.CreateDirectory(updaterTempPath);
                            }

                            Thread.Sleep(10);
                            if (Directory.Exists(updaterPath))
                            {
                                string[] files = Directory.GetFiles(updaterPath);
                                foreach (string file in files)
                                {
                                    string fileName = Path.GetFileName(file);
                                    string destFileName = Path.Combine(updaterTempPath, fileName);
                                    File.Copy(file, destFileName, overwrite: true);
                                }
                            }

                            Thread.Sleep(10);
                            string updaterFilePath = Path.Combine(updaterTempPath, Properties.Resources.LauncherUpdaterName + ".exe");
                            // The updater receives the host URL this launcher used for the
                            // request, in quotes.
                            string arguments = "-StartLauncher -PatchApiUrl=\"" + api.Hosturl + "\"";
                            MirUtil.WRITE_LOG("updaterFilePath : " + updaterFilePath);
                            try
                            {
                                if (File.Exists(updaterFilePath))
                                {
                                    ProcessStartInfo startInfo = new ProcessStartInfo(updaterFilePath, arguments);
                                    startInfo.CreateNoWindow = true;
                                    startInfo.RedirectStandardOutput = false;
                                    startInfo.UseShellExecute = false;
                                    startInfo.Verb = "runas";
                                    Process.Start(startInfo);
                                    // The launcher closes whether or not the updater starts; a
                                    // missing executable is thrown into the catch below, which
                                    // shows its message first.
                                    App.OnLauncherClose();
                                }
                                else
                                {
                                    MirUtil.WRITE_LOG("Error Not Found Launcher Updater Path = " + updaterFilePath);
                                    throw new Exception("Not Found Launcher Updater Path = " + updaterFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                App.ShowCommonPopup(ex.Message, PopupCommon.ButtonType.BtnOne);
                                App.OnLauncherClose();
                            }
                        });
                    }
                }
                else
                {
                    string code = MirUtil.GetObject(jObject, "Code");
                    string msg = MirUtil.GetObject(jObject, "Msg");
                    App.ShowCommonPopup($"{code}\n{msg}", PopupCommon.ButtonType.BtnOne);
                    Failed_GetLauncherVersion();
                }
            }
            else
            {
                // A "-1" result shows the region-48 format string filled with the API's error
                // message.
                App.ShowCommonPopup(string.Format(RegionManager.GetString(48), api.ErrorMsg), PopupCommon.ButtonType.BtnOne);
                Failed_GetLauncherVersion();
            }
        }
        catch (Exception ex)
        {
            App.ShowCommonPopup(string.Format(RegionManager.GetString(48), ex.Message), PopupCommon.ButtonType.BtnOne);
            Failed_GetLauncherVersion();
        }
    }

    /// <summary>
    /// TickVersion reacts to this status on its next tick by restarting the launcher request.
    /// </summary>
    private void Failed_GetLauncherVersion()
    {
        App.LauncherStatus = App.LAUNCHER_STATUS.GetLauncherVersion_Failed;
    }

    /// <summary>
    /// Requests /getGameVersion.json with no parameters; a failure to start the call resets the
    /// status to GetVersion so the timer tries again.
    /// </summary>
    private void CheckVersion()
    {
        try
        {
            CallApi callApi = MirUtil.CreateWorker(Application.Current, "/getGameVersion.json", App.SYDENO_GAME_INDEX, App.GetLauncherURL(), null);
            callApi.ResultEvent += RunWorkerGetVersionCompleted;
            callApi.DoCallGetAsync();
        }
        catch (Exception)
        {
            App.ShowCommonPopup(RegionManager.GetString(38), PopupCommon.ButtonType.BtnOne);
            App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
        }
    }

    /// <summary>
    /// A 200 response stores the server's main and sub game versions and hands over to CheckUpdate;
    /// every other outcome shows a popup before resetting the status, so repeated failures show a
    /// popup each time.
    /// </summary>
    private void RunWorkerGetVersionCompleted(CallApi api)
    {
        try
        {
            if (api.ResultString != "-1")
            {
                JObject jObject = JObject.Parse(api.ResultString);
                if (int.Parse(jObject["Code"].ToString()) == 200)
                {
                    LastUpdateMainVersion = int.Parse(MirUtil.GetObject(jObject, "GameMainVersion"));
                    LastUpdateSubVersion = int.Parse(MirUtil.GetObject(jObject, "GameSubVersion"));
                    App.LauncherStatus = App.LAUNCHER_STATUS.CheckUpdate;
                }
                else
                {
                    string code = MirUtil.GetObject(jObject, "Code");
                    string msg = MirUtil.GetObject(jObject, "Msg");
                    App.ShowCommonPopup($"{code}\n{msg}", PopupCommon.ButtonType.BtnOne);
                    App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
                }
            }
            else
            {
                App.ShowCommonPopup(api.ErrorMsg, PopupCommon.ButtonType.BtnOne);
                App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
            }
        }
        catch (Exception ex)
        {
            App.ShowCommonPopup(string.Format("{0}({1})", RegionManager.GetString(42), ex), PopupCommon.ButtonType.BtnOne);
            App.LauncherStatus = App.LAUNCHER_STATUS.GetVersion;
        }
    }

    /// <summary>
    /// A missing client folder is created and reported as NeedClientInstall without comparing
    /// versions. Otherwise both installed numbers must equal the server numbers: installed 3.7
    /// against server 3.8 gives NeedUpdate, as would a server version older than the installed one,
    /// since only equality counts.
    /// </summary>
    private void CheckUpdate()
    {
        string clientInstallPath = MirUtil.GetClientInstallPath();
        if (!Directory.Exists(clientInstallPath))
        {
            Directory.CreateDirectory(clientInstallPath);
            App.LauncherStatus = App.LAUNCHER_STATUS.NeedClientInstall;
        }
        else if (App.GetClientMainVersion() == LastUpdateMainVersion
            && App.GetClientSubVersion() == LastUpdateSubVersion)
        {
            App.LauncherStatus = App.LAUNCHER_STATUS.Complete;
        }
        else
        {
            App.LauncherStatus = App.LAUNCHER_STATUS.NeedUpdate;
        }
        // Refreshes the buttons at once; while StartGameRun has _checkVersionOnly set this call
        // does nothing and the polling timer refreshes them later.
        UpdateButtonState(App.LauncherStatus);
    }

    /// <summary>
    /// Reads the "mode" app setting, falling back to Release when it is missing, empty or
    /// unreadable, and appends GameVersion, so no setting gives ReleaseGameVersion.
    /// </summary>
    private string GetMode()
    {
        string mode = "";
        try
        {
            mode = ConfigurationManager.AppSettings["mode"];
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.ToString());
        }

        if (mode == null || mode.Length == 0)
        {
            mode = "Release";
        }

        mode += "GameVersion";
        Console.WriteLine("Launche Mode : " + mode);
        return mode;
    }

    /// <summary>
    /// Checks free space on the drive of the root path, then runs the update. If either client is
    /// running, the user must confirm in a two-button popup and the game is killed before updating;
    /// cancelling does nothing.
    /// </summary>
    public void OnStartUpdate()
    {
        // Substring(0, 3) keeps a drive root such as C:\ from a path like C:\Games\; a root path
        // shorter than three characters throws.
        string driveRoot = MirUtil.GetRootPath().Substring(0, 3);
        long diskFreeSpace = MirUtil.GetDiskFreeSpace(driveRoot);
        // If the resource value does not parse, minDiskSpace stays 0 and the check below only stops
        // the update when the free space is 0 or less.
        int.TryParse(Properties.Resources.MinDiskSpaceSizeValue, out int minDiskSpace);
        if (minDiskSpace >= diskFreeSpace)
        {
            string message = string.Format(RegionManager.GetString(36), Properties.Resources.StrMinDiskSpaceSize);
            App.ShowCommonPopup(message, PopupCommon.ButtonType.BtnOne, delegate
            {
            });
            App.LauncherStatus = App.LAUNCHER_STATUS.NeedUpdate;
            return;
        }

        // Order inside the action: clients are killed before the status becomes Update, and the
        // buttons are refreshed before the log folder is deleted and the patch window starts
        // patching to the stored server version.
        Action actUpdateProcess = delegate
        {
            ProcessChecker.GameKill();
            App.LauncherStatus = App.LAUNCHER_STATUS.Update;
            UpdateButtonState(App.LauncherStatus);
            App.DeleteClientLogsFolder();
            if (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.PatchWindow) is PatchWindow patchWindow)
            {
                patchWindow.StartUpdate(LastUpdateMainVersion, LastUpdateSubVersion);
            }
        };
        if (ProcessChecker.IsClientRun(0) || ProcessChecker.IsClientRun(1))
        {
            App.ShowCommonPopup(RegionManager.GetString(37), PopupCommon.ButtonType.BtnTwo, delegate (object ok)
            {
                actUpdateProcess();
            }, delegate
            {
            });
        }
        else
        {
            actUpdateProcess();
        }
    }

    /// <summary>
    /// A sender that is not a Process is ignored. ExitClient maps the process id to its slot; 0
    /// re-enables the first button and any other value re-enables the second.
    /// </summary>
    private void ClientExited(object sender, EventArgs e)
    {
        if (sender is Process process)
        {
            int slot = ProcessChecker.ExitClient(process.Id);
            if (slot == 0)
            {
                BtnEnableFirst = true;
            }
            else
            {
                BtnEnableSecond = true;
            }
        }
    }
}
