/*
 * Fetches launcher background images through a single shared instance. UpdateBgImageList sends the
 * service id and current locale key to the launcher's getMainImage.json endpoint and hands the
 * result to the caller's handler. ImageDownload blocks while it reads a whole image URL into
 * memory, builds a BitmapImage from those bytes and passes it to a callback. Failures in either
 * method are swallowed, so on error no handler or callback is reached.
 */
using ZenmeRia.Util;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ZenmeRia
{
    public sealed class ImageDownloader : Window
    {
        public delegate void ImageEventHandler(BitmapImage image);

        private static ImageDownloader _instance;
        public ImageDownloader()
        {

        }
        /// <summary>
        /// The instance is created on the first get. The constructor is public, so other instances
        /// can still be made directly.
        /// </summary>
        public static ImageDownloader Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ImageDownloader();
                return _instance;
            }
        }
        List<BitmapImage> _mainImages = new List<BitmapImage>();
        public List<BitmapImage> MainImages { get => _mainImages; set => _mainImages = value; }
        public void UpdateBgImageList(CallApi.ResultEventHandler resultEventHandler)
        {
            try
            {
                string localeKey = RegionManager.GetCurrentLocaleKey();
                Dictionary<string, string> parameters = new Dictionary<string, string>()
                {
                    { "ServiceID", App.SYDENO_GAME_INDEX },
                    { "LanguageCode", localeKey }
                };
                CallApi worker = MirUtil.CreateWorker(Application.Current, "/getMainImage.json", App.SYDENO_GAME_INDEX, App.GetLauncherURL(), parameters);
                worker.ResultEvent += resultEventHandler;
                worker.DoCallGetAsync();
            }
            catch (Exception ex)
            {
            }
        }

        public void ImageDownload(string imgURL, ImageEventHandler imgEvent)
        {
            try
            {

                BitmapImage bitmapImage = new BitmapImage();
                int chunkSize = 100;

                WebRequest request = WebRequest.Create(new Uri(imgURL, UriKind.Absolute));

                // A timeout of -1 means no limit, so GetResponse can block the calling thread for
                // as long as the server takes.
                request.Timeout = -1;
                using WebResponse wr = request.GetResponse();

                using System.IO.Stream s = wr.GetResponseStream();
                using System.IO.BinaryReader br = new System.IO.BinaryReader(s);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();

                // Reads 100 bytes at a time until Read returns 0; a 1000-byte image takes ten
                // reads plus the final empty one.
                byte[] chunk = new byte[chunkSize];
                int bytesRead = br.Read(chunk, 0, chunkSize);
                while (bytesRead > 0)
                {
                    ms.Write(chunk, 0, bytesRead);
                    bytesRead = br.Read(chunk, 0, chunkSize);
                }
                bitmapImage.BeginInit();
                // Writing left the position at the end, so without this seek the bitmap decoder
                // would find no bytes to read.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();

                // With no callback, the image is still downloaded and decoded, then dropped.
                if (imgEvent == null)
                    return;
                imgEvent(bitmapImage);

            }
            catch (Exception ex)
            {

            }

        }

    }
}
