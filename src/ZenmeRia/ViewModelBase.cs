using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZenmeRia
{
    /// <summary>
    /// Base of the view models. The root control is the window or view whose font follows the
    /// language.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private readonly ContentControl _rootWin;

        public event PropertyChangedEventHandler PropertyChanged;

        protected ViewModelBase(ContentControl rootWin)
        {
            _rootWin = rootWin;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void InitViewModel()
        {
        }

        public virtual void InitString()
        {
        }

        public virtual void UpdateFontFamily(string path)
        {
            _rootWin.FontFamily = new FontFamily(path);
        }
    }
}
