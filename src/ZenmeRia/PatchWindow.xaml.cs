/*
 * A patch status control that registers itself with WindowManager and uses a PatchViewModel as its
 * DataContext. The TextFromBinding dependency property passes each new bound value to
 * ViewModel.ServerURL. UpdatePatchStatus maps a launcher status to a RegionManager string and a
 * loading-image visibility. SetRegionFont updates the font and then applies the status again, so
 * the text is fetched once more.
 */
using ZenmeRia.Util;
using System.Windows;
using System.Windows.Controls;

namespace ZenmeRia
{
    public partial class PatchWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults to null; OnTextBindingChanged runs only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty TextFromBindingProperty = DependencyProperty.Register(
           "TextFromBinding", typeof(string), typeof(PatchWindow),
           new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTextBindingChanged)));

        public PatchWindow()
        {
            WindowManager.Instance.AddWindow(WindowManager.EWindowType.PatchWindow, this);
            InitializeComponent();
            ViewModel = new PatchViewModel(this);
        }

        public PatchViewModel ViewModel
        {
            get
            {
                return DataContext as PatchViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        public string TextFromBinding
        {
            get
            {
                return (string)GetValue(TextFromBindingProperty);
            }
            set
            {
                SetValue(TextFromBindingProperty, value);
            }
        }

        private static void OnTextBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PatchWindow patchWindow = d as PatchWindow;
            // The property is registered on PatchWindow, so d is this control; a non-string value
            // becomes a null ServerURL.
            patchWindow.ViewModel.ServerURL = e.NewValue as string;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitViewModel();
        }

        public void StartUpdate(int iLastMainVersion, int iLastSubVersion)
        {
            ViewModel.StartUpdate(iLastMainVersion, iLastSubVersion);
        }

        public void UpdatePatchStatus(App.LAUNCHER_STATUS launcherStatus)
        {
            // The loading image is hidden first, so only CheckUpdate, Update and ExtractZip show
            // it and every other status leaves it hidden.
            ViewModel.VisibleLoadingImg = "Hidden";
            switch (launcherStatus)
            {
                case App.LAUNCHER_STATUS.AllClear:
                    ViewModel.StrStatus = string.Empty;
                    break;
                case App.LAUNCHER_STATUS.CheckUpdate:
                    ViewModel.StrStatus = RegionManager.GetString(4);
                    ViewModel.VisibleLoadingImg = "Visible";
                    break;
                case App.LAUNCHER_STATUS.NeedUpdate:
                    ViewModel.StrStatus = RegionManager.GetString(3);
                    break;
                case App.LAUNCHER_STATUS.Update:
                    ViewModel.StrStatus = RegionManager.GetString(6);
                    ViewModel.VisibleLoadingImg = "Visible";

                    break;
                case App.LAUNCHER_STATUS.ExtractZip:
                    ViewModel.StrStatus = RegionManager.GetString(1);
                    ViewModel.VisibleLoadingImg = "Visible";
                    break;
                case App.LAUNCHER_STATUS.Complete:
                    ViewModel.StrStatus = RegionManager.GetString(5);
                    break;
                default:
                    ViewModel.StrStatus = string.Empty;
                    break;
            }
        }

        public void SetRegionFont(string path)
        {
            ViewModel.UpdateFontFamily(path);
            // Running UpdatePatchStatus again fetches StrStatus from RegionManager once more, so
            // the current status text is redrawn with the new font.
            UpdatePatchStatus(App.LauncherStatus);
        }

    }
}
