/*
 * The constructor shows its labels in the current language, lists every language by its own name,
 * and preselects the saved language and engine. OK stores both choices in LauncherData and writes
 * the file. It then switches the region and passes the new font to the main and patch windows when
 * they are open.
 */
using ZenmeRia.Util;
using System.Windows;

namespace ZenmeRia
{
    /// <summary>
    /// The language and the graphics engine. OK saves both into 1_gamedata.mgd and makes every
    /// text and font follow the language.
    /// </summary>
    public partial class PopupOption : Window
    {
        public PopupOption()
        {
            InitializeComponent();
            FontFamily = new System.Windows.Media.FontFamily(RegionManager.NowFontPath());
            Title = RegionManager.GetString(50);
            TxtLanguage.Text = RegionManager.GetString(52);
            TxtGraphicEngine.Text = RegionManager.GetString(53);
            BtnOk.Content = RegionManager.GetString(54);
            BtnCancel.Content = RegionManager.GetString(55);
            ComboLanguage.ItemsSource = RegionManager.GetLanguageNames();
            ComboLanguage.SelectedIndex = RegionManager.GetCurrentIndex();
            // Uses the enum's value as the combo index, DirectX 0 and DirectX12 1, so the combo's
            // items must follow the enum's order.
            ComboGraphicEngine.SelectedIndex = (int)App.GetGraphicEngine();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Saves the index as text, such as "2". From then on the region is a fixed language
            // and no longer "-1", which follows the system.
            App.LauncherData.region = ComboLanguage.SelectedIndex.ToString();
            App.LauncherData.dx_version = ((GraphicEngine)ComboGraphicEngine.SelectedIndex).ToString();
            GameInfo.WriteGameData(App.SYDENO_GAME_INDEX, App.LauncherData);

            // The region is switched first so that NowFontPath returns the new language's font.
            RegionManager.SetRegion(App.LauncherData.region);
            string fontPath = RegionManager.NowFontPath();
            (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.MainWindow) as MainWindow)?.SetRegionFont(fontPath);
            (WindowManager.Instance.GetContentcontrol(WindowManager.EWindowType.PatchWindow) as PatchWindow)?.SetRegionFont(fontPath);
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
