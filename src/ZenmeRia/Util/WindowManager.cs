using System.Collections.Generic;
using System.Windows.Controls;

namespace ZenmeRia.Util
{
    /// <summary>
    /// Lets the view models and App reach the main window and the patch view, which register
    /// themselves in their constructors.
    /// </summary>
    public class WindowManager
    {
        public enum EWindowType
        {
            MainWindow,
            PatchWindow
        }

        private static WindowManager _instance;

        private readonly Dictionary<EWindowType, ContentControl> _windows = new Dictionary<EWindowType, ContentControl>();

        public static WindowManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new WindowManager();
                return _instance;
            }
        }

        public void AddWindow(EWindowType type, ContentControl control)
        {
            _windows[type] = control;
        }

        /// <summary>
        /// Returns null when no control of that type has been added.
        /// </summary>
        public ContentControl GetContentcontrol(EWindowType type)
        {
            ContentControl control;
            _windows.TryGetValue(type, out control);
            return control;
        }
    }
}
