/*
 * ColumnSpanConverter turns a bound bool into a grid column span. MainWindow registers itself with
 * WindowManager, sets a MainViewModel as its DataContext and renders in software only.
 * UpdateStatus reads App.LauncherStatus, passes it to PatchView and the view model, and records
 * the last update versions once the status is Complete. Closing the window hands off to
 * App.OnLauncherClose.
 */
using ZenmeRia.Util;
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace ZenmeRia
{
    /// <summary>
    /// A false value gives span 2; true, null or any non-bool gives 1. The conversion is one-way,
    /// because ConvertBack throws.
    /// </summary>
    public class ColumnSpanConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool && (bool)value == false)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Registration runs before InitializeComponent, so the window is in WindowManager
            // before its XAML controls exist.
            WindowManager.Instance.AddWindow(WindowManager.EWindowType.MainWindow, this);
            InitializeComponent();
            this.ViewModel = new MainViewModel(this);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Forces software rendering for this window's HWND; if the window has no HwndSource,
            // rendering is left as it is.
            HwndSource presentationSource = PresentationSource.FromVisual(this) as HwndSource;
            if (presentationSource != null)
                presentationSource.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            base.OnSourceInitialized(e);
        }


        protected override void OnClosed(EventArgs e)
        {
            App.OnLauncherClose();
        }

        /// <summary>
        /// Backed by DataContext; the getter returns null if DataContext holds anything other than
        /// a MainViewModel.
        /// </summary>
        public MainViewModel ViewModel
        {
            get
            {
                return DataContext as MainViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitViewModel();
        }

        /// <summary>
        /// Only the Complete case does more than forward the status: it stores the view model's
        /// LastUpdateMainVersion and LastUpdateSubVersion as the client versions through App.
        /// </summary>
        public void UpdateStatus()
        {
            PatchView.UpdatePatchStatus(App.LauncherStatus);
            ViewModel.UpdateButtonState(App.LauncherStatus);

            switch (App.LauncherStatus)
            {
                case App.LAUNCHER_STATUS.AllClear:
                    break;
                case App.LAUNCHER_STATUS.CheckUpdate:
                    break;
                case App.LAUNCHER_STATUS.NeedUpdate:
                    break;
                case App.LAUNCHER_STATUS.Update:
                    break;
                case App.LAUNCHER_STATUS.ExtractZip:
                    break;
                case App.LAUNCHER_STATUS.Complete:
                    App.SetClientMainVersion(ViewModel.LastUpdateMainVersion);
                    App.SetClientSubVersion(ViewModel.LastUpdateSubVersion);
                    break;
                default:
                    break;
            }
        }

        public void SetRegionFont(string path)
        {
            ViewModel.UpdateFontFamily(path);
        }

        private void PatchView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void MMImageSlider_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }

}
