/*
 * The list lives in a dependency property. Its change callback moves the CollectionChanged handler
 * from the old list to the new one and shows the first image. A five-second timer steps the index
 * forward. ShowImage wraps the index by the list's count and clears the picture when there is
 * nothing to show.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ZenmeRia
{
    /// <summary>
    /// Shows the images of ImageList one after another on a timer, and follows the list as images
    /// are added or it is cleared.
    /// </summary>
    public partial class MMImageSlider : UserControl
    {
        public static readonly DependencyProperty ImageListProperty = DependencyProperty.Register(
           "ImageList", typeof(ObservableCollection<BitmapImage>), typeof(MMImageSlider),
           new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnImageListChanged)));

        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so Tick can set SlideImage.Source
        /// directly. It starts in the constructor and runs for the control's lifetime.
        /// </summary>
        private readonly DispatcherTimer _slideTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };

        private int _index;

        public MMImageSlider()
        {
            InitializeComponent();
            _slideTimer.Tick += delegate
            {
                // Past the last image the index wraps: with three images, _index 2 becomes
                // ShowImage(3), and 3 % 3 = 0.
                ShowImage(_index + 1);
            };
            _slideTimer.Start();
        }

        public ObservableCollection<BitmapImage> ImageList
        {
            get
            {
                return (ObservableCollection<BitmapImage>)GetValue(ImageListProperty);
            }
            set
            {
                SetValue(ImageListProperty, value);
            }
        }

        private static void OnImageListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MMImageSlider slider = d as MMImageSlider;
            if (e.OldValue is ObservableCollection<BitmapImage> oldList)
            {
                // Detaching the handler keeps a replaced list from still moving this slider.
                oldList.CollectionChanged -= slider.OnImageList_CollectionChanged;
            }
            if (e.NewValue is ObservableCollection<BitmapImage> newList)
            {
                newList.CollectionChanged += slider.OnImageList_CollectionChanged;
            }
            slider.ShowImage(0);
        }

        /// <summary>
        /// The shown image stays while it is still in the list; otherwise the first one is shown.
        /// </summary>
        private void OnImageList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // After a Clear, Source is null and Contains(null) is false, so the first image added
            // is shown at once.
            if (!ImageList.Contains(SlideImage.Source as BitmapImage))
            {
                ShowImage(0);
            }
        }

        private void ShowImage(int index)
        {
            ObservableCollection<BitmapImage> list = ImageList;
            // This guard also keeps the modulo below from dividing by zero.
            if (list == null || list.Count == 0)
            {
                _index = 0;
                SlideImage.Source = null;
                return;
            }
            _index = index % list.Count;
            SlideImage.Source = list[_index];
        }
    }
}
