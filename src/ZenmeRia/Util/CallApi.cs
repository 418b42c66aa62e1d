/*
 * The constructor stores the host, path and parameters. DoCallGetAsync builds the query URL,
 * downloads on the thread pool, and stores either the body or "-1" with the error message. It then
 * posts ResultEvent to the application's dispatcher, where handlers read ResultString. Handlers
 * must be attached before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace ZenmeRia.Util
{
    /// <summary>
    /// One GET request to the launcher server. The request runs off the UI thread and ResultEvent
    /// is raised on the application's dispatcher.
    /// </summary>
    public class CallApi
    {
        public delegate void ResultEventHandler(CallApi api);

        public event ResultEventHandler ResultEvent;

        /// <summary>
        /// Used only for its dispatcher.
        /// </summary>
        private readonly Application _app;

        private readonly string _api;

        private readonly Dictionary<string, string> _param;

        public CallApi(Application app, string api, string hostUrl, Dictionary<string, string> param)
        {
            _app = app;
            _api = api;
            _param = param;
            Hosturl = hostUrl;
        }

        public string Hosturl { get; private set; }

        /// <summary>
        /// The response body, or "-1" when the request failed.
        /// </summary>
        public string ResultString { get; private set; }

        public string ErrorMsg { get; private set; }

        public void DoCallGetAsync()
        {
            string url = Hosturl + _api;
            if (_param != null && _param.Count > 0)
            {
                // Hosturl and _api are joined as they are, so the slash between them must come
                // from one of the two. For example, the parameters {game: "1", id: null} add
                // "?game=1&id=", with keys and values escaped.
                url += "?" + string.Join("&", _param.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            }

            Task.Run(delegate
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        ResultString = client.DownloadString(url);
                    }
                }
                catch (Exception ex)
                {
                    // A failed request and a body that is literally "-1" look the same; ErrorMsg
                    // is set only on failure.
                    ResultString = "-1";
                    ErrorMsg = ex.Message;
                }
                // BeginInvoke does not wait, so the worker ends right away and the handlers run
                // later on the UI thread.
                _app.Dispatcher.BeginInvoke(new Action(delegate
                {
                    ResultEvent?.Invoke(this);
                }));
            });
        }
    }
}
