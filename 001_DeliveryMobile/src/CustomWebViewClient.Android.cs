/*
 * Routes a WebView's link navigation and page events. ShouldOverrideUrlLoading first checks the
 * URL against the wildcard prefixes in the app URL list and hands any match to Util.OpenAppByUrl.
 * Otherwise the external-load flag decides between loading the URL in the WebView and stopping it
 * to open the link elsewhere. Page start and finish events reach the PageStarted and PageFinished
 * actions only when their trace flags are set, and SSL or load errors report a finish with a null
 * URL. The flags and the list are write-only, and the owner sets them before navigation.
 */
using Android.App;
using Android.Graphics;
using Android.Webkit;
using System;
using Android.Net.Http;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DeliveryMobile
{
    public class CustomWebViewClient : WebViewClient
    {
        private Activity _activity;

        public Action<string> PageStarted;

        public Action<string> PageFinished;

        /// <summary>
        /// Invoked with the URL just before a link that matches the app URL list is handed off.
        /// </summary>
        public Action<string> OnAppOpened;

        private bool _isTracePageStarted;
        public bool IsTracePageStarted
        {
            set { _isTracePageStarted = value; }
        }

        private bool _isTracePageFinished;
        public bool IsTracePageFinished
        {
            set { _isTracePageFinished = value; }
        }

        private bool _isExternalLoad;
        public bool IsExternalLoad
        {
            set { _isExternalLoad = value; }
        }

        private List<string> _appUrlList;
        public List<string> AppUrlList
        {
            set { _appUrlList = value; }
        }

        /// <summary>
        /// Last URL seen by ViewPageStarted, kept to drop a repeated start event for the same URL.
        /// </summary>
        private string _urlStarted;

        public CustomWebViewClient(Activity context)
        {
            _activity = context;
        }

        private void ViewPageStarted(WebView view, string url)
        {
            // A second start for the same URL in a row returns here before tracing or hand-off. A
            // different URL in between resets the check.
            if (url == _urlStarted)
                return;

            _urlStarted = url;

            if (_isTracePageStarted)
                PageStarted?.Invoke(url);

            // In external mode a page that has begun loading is stopped and passed to
            // Util.OpenAppByUrl on the UI thread. Exceptions from scheduling that call are
            // discarded.
            if (!_isExternalLoad)
                return;

            view.StopLoading();

            try
            {
                _activity.RunOnUiThread(() =>
                {
                    Util.OpenAppByUrl(url, _activity);
                });
            }
            catch
            {
            }
        }

        private void WebPageFinished(string url)
        {
            if (_isTracePageFinished)
                PageFinished?.Invoke(url);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            //если ссылки для открытия в других приждоениях
            if (_appUrlList != null)
            {
                //проверить есть ли такая ссылка в списке
                foreach (var appUrl in _appUrlList)
                {
                    //заменяем placeholder на regex
                    string pattern = "^" + Regex.Escape(appUrl).Replace("\\*", ".*") + ".*$";

                    // Each entry becomes an anchored, case-insensitive prefix pattern in which *
                    // matches anything. For example "tel:*" escapes to "tel:\*", becomes
                    // "^tel:.*.*$" and matches "tel:123". A null url is tested as an empty string.
                    if (Regex.IsMatch(url ?? "", pattern, RegexOptions.IgnoreCase))
                    {
                        //срабатывание события
                        OnAppOpened?.Invoke(url);

                        Util.OpenAppByUrl(url, _activity);
                        view?.StopLoading();

                        // A matched link is handed to another app, and returning true stops the
                        // WebView from loading it itself.
                        return true;
                    }
                }
            }

            // In the default mode the WebView loads the URL itself, and returning true stops it
            // from loading the same URL a second time.
            if (!_isExternalLoad) //открыть в webview
            {
                view?.LoadUrl(url ?? "");

                return true;
            }
            else //открыть в другом приложении
            {
                view?.StopLoading();

                try
                {
                    _activity.RunOnUiThread(() =>
                    {
                        Util.OpenAppByUrl(url, _activity);
                    });
                }
                catch
                {
                }

                // Returning false leaves the navigation to the WebView's default handling, even
                // though the link was also handed off.
                return false;
            }
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            ViewPageStarted(view, url);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            WebPageFinished(url);
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            // Errors still signal a finish, with a null URL, so any PageFinished handler must
            // accept null. The SSL request is then cancelled rather than allowed to proceed.
            WebPageFinished(null);

            handler?.Cancel();
        }

        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            // Load errors report a finish with a null URL, the same as SSL errors.
            WebPageFinished(null);
        }

        public override WebResourceResponse ShouldInterceptRequest(WebView view, Android.Webkit.IWebResourceRequest request)
        {
            return base.ShouldInterceptRequest(view, request);
        }

        public override void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm)
        {
            base.OnReceivedHttpAuthRequest(view, handler, host, realm);
        }
    }
}
