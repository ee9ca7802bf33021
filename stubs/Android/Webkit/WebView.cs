// Stand-in of Android.Webkit (no Android runs here): a WebView loads nothing; it records the URL (and
// posted data) it was asked to load and calls its WebViewClient's page callbacks on the UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public enum CacheModes { Default = -1, Normal = 0, CacheElseNetwork = 1, NoCache = 2, CacheOnly = 3 }

	public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8, Io = -7, BadUrl = -12 }

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public CacheModes CacheMode { get; set; } = CacheModes.Default;
		public bool SupportMultipleWindows { get; private set; }
		public void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
	}

	public interface IWebResourceRequest
	{
		Android.Net.Uri Url { get; }
		string Method { get; }
		bool IsForMainFrame { get; }
		IDictionary<string, string> RequestHeaders { get; }
	}

	public class WebResourceResponse : Java.Lang.Object
	{
		public WebResourceResponse(string mimeType, string encoding, Stream data) { MimeType = mimeType; Encoding = encoding; Data = data; }
		public string MimeType { get; }
		public string Encoding { get; }
		public Stream Data { get; }
	}

	public class SslErrorHandler : Java.Lang.Object
	{
		public bool? Proceeded { get; private set; }
		public void Cancel() => Proceeded = false;
		public void Proceed() => Proceeded = true;
	}

	public class HttpAuthHandler : Java.Lang.Object
	{
		public bool? Proceeded { get; private set; }
		public void Cancel() => Proceeded = false;
		public void Proceed(string username, string password) => Proceeded = true;
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
		public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url?.ToString());
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
		public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error) => handler.Cancel();
		public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
		public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
		public virtual void OnReceivedHttpAuthRequest(WebView view, HttpAuthHandler handler, string host, string realm) => handler.Cancel();
	}

	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings();
		public WebViewClient WebViewClient { get; private set; } = new WebViewClient();
		public void SetWebViewClient(WebViewClient client) => WebViewClient = client ?? new WebViewClient();

		public string Url { get; private set; }
		public byte[] PostData { get; private set; }
		public bool IsLoading { get; private set; }
		int loadSerial;

		public void LoadUrl(string url) => Load(url, null);
		public void PostUrl(string url, byte[] postData) => Load(url, postData);
		public void StopLoading() { loadSerial++; IsLoading = false; }

		// Follows a link or redirect inside the page: the client may take it over, otherwise it is loaded.
		internal void Navigate(string url)
		{
			if (WebViewClient.ShouldOverrideUrlLoading(this, new Request(url))) return;
			Load(url, null);
		}

		/// <summary>
		/// No request goes out and no error callback is made: each load that isn't stopped or
		/// replaced is reported as started with a null favicon and then finished. Android fetches
		/// the page and may report OnReceivedError instead.
		/// </summary>
		void Load(string url, byte[] postData)
		{
			Url = url; PostData = postData; IsLoading = true;
			int serial = ++loadSerial;
			Post(() =>
			{
				if (serial != loadSerial) return;
				WebViewClient.OnPageStarted(this, url, null);
				if (serial != loadSerial) return;
				IsLoading = false;
				WebViewClient.OnPageFinished(this, url);
			});
		}

		sealed class Request : Java.Lang.Object, IWebResourceRequest
		{
			public Request(string url) { Url = Android.Net.Uri.Parse(url); }
			public Android.Net.Uri Url { get; }
			public string Method => "GET";
			public bool IsForMainFrame => true;
			public IDictionary<string, string> RequestHeaders { get; } = new Dictionary<string, string>();
		}
	}
}
