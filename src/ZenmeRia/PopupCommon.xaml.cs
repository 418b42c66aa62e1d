using ZenmeRia.Util;
using System.Windows;

namespace ZenmeRia
{
    /// <summary>
    /// A message with OK alone (BtnOne) or OK and Cancel (BtnTwo). ShowDialog gives true for OK.
    /// </summary>
    public partial class PopupCommon : Window
    {
        public enum ButtonType
        {
            BtnOne,
            BtnTwo
        }

        public PopupCommon(string text, ButtonType type)
        {
            InitializeComponent();
            FontFamily = new System.Windows.Media.FontFamily(RegionManager.NowFontPath());
            TxtMessage.Text = text;
            BtnOk.Content = RegionManager.GetString(54);
            BtnCancel.Content = RegionManager.GetString(55);
            if (type == ButtonType.BtnOne)
            {
                BtnCancel.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
