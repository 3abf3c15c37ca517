namespace RenriVel.UI.Controls
{
	using System;
	using System.Threading;
	using System.Text;
    using System.IO;
    using System.Windows.Forms;
    using Common.UI.Controls.CefWebBrowserEx;
    using Utils;
    using Utils.Threading;
    using Xilium.CefGlue;
	using Common.UI;
	using System.Linq;
	using System.Drawing;
	using HtmlOperations;
	using System.Web; // for HttpUtility.ParseQueryString

	/// <summary>
	/// An embedded PDF viewer using Cef CefWebBrowserEx control.
	/// </summary>
	public class PdfEmbed : CefWebBrowserEx, IPdfControl
	{
		/// <summary>
		/// Style sheet of thin scroll bars on <paramref name="background"/>, sized by <paramref name="scale"/>.
		/// </summary>
		private static string GetScrollBarStyle(float scale, string background)
		{
			int size = (int)Math.Round(10 * scale);
			return "::-webkit-scrollbar{width:" + size + "px;height:" + size + "px;background:" + background + ";}"
				+ "::-webkit-scrollbar-thumb{background:rgba(128,128,128,0.5);border-radius:" + size / 2 + "px;}"
				+ "::-webkit-scrollbar-corner{background:" + background + ";}";
		}

		public new event EventHandler PdfDidLoad;
		public event EventHandler PdfFrameLoaded;
        public event EventHandler<Controls.IntEventArgs> PageCountDidChange;
		public event EventHandler<Controls.IntEventArgs> CurrentPageDidChange;
		public event EventHandler<Controls.ErrorEventArgs> Error;
		public event EventHandler<StrEventArgs> PdfViewerContentLoaded;
		public event EventHandler<StrJsonEventArgs> UnknownPluginMessage;

		/// <summary>
		/// Cancelled when the control is disposed.
		/// </summary>
		private readonly CancellationTokenSource cts;

		/// <summary>
		/// Track registration of async callbacks to dispose correctly.
		/// </summary>
        private bool callbacksRegistered = false;

		/// <summary>
		/// Zoom to restore after resize.
		/// </summary>
		private string zoomStr = "100"; // Default zoom 100%

        /// <summary>
        /// Defines the changingPage.
        /// </summary>
        private bool changingPage; // prevent notifying about page changes
        
        /// <summary>
        /// Defines the stream of the pdf file.
        /// </summary>
        private Stream stream;

        /// <summary>
        /// Defines the current pdf file.
        /// </summary>
        private string pdfFilePath = string.Empty;

		public class IntEventArgs : Controls.IntEventArgs, IUrlScopedEventArgs
		{
			public string Url { get; }

			public IntEventArgs(int value, string url)
			{
				Value = value;
				Url = url;
			}
		}

		public class StrEventArgs : EventArgs, IUrlScopedEventArgs
		{
			public string Url { get; }
			public string Value { get; }

			public StrEventArgs(string value, string url)
			{
				Value = value;
				Url = url;
			}
		}

		public class StrJsonEventArgs : StrEventArgs, IUrlScopedEventArgs
		{
			public string JsonValue => base.Value;

			public StrJsonEventArgs(string jsonValue, string url)
				: base(jsonValue, url) { }
		}

		public class ErrorEventArgs : Controls.ErrorEventArgs, IUrlScopedEventArgs
		{
			public string Url { get; }

			public ErrorEventArgs(Exception exception, string url)
				: base(exception)
			{
				Url = url;
			}
		}

        /// <summary>
        /// New scheme handler. Returns PDF resource on file:// requests
        /// </summary>
        private class PdfResourceHandler : BaseProtocol
        {
            /// <summary>
            /// Action to take on error during read the pdf file.
            /// </summary>
            private readonly Action<Exception> onError;

            /// <summary>
            /// Initializes a new instance of the <see cref="PdfResourceHandler" /> class.
            /// </summary>
            /// <param name="stream">The stream of the pdf file.</param>
            /// <param name="onError">The action to take on a read error.</param>
            public PdfResourceHandler(Stream stream, Action<Exception> onError)
            {
                this.stream = stream;
                this.onError = onError;
            }

            /// <summary>
            /// Gets the response headers for the request.
            /// </summary>
            /// <param name="response">The response of the request.</param>
            /// <param name="responseLength">The response length.</param>
            /// <param name="redirectUrl">The redirect data url.</param>
            protected override void GetResponseHeaders(CefResponse response, ref long responseLength, ref string redirectUrl)
            {
                // A length of -1 means the length is unknown up front, so the body is read until
                // the stream ends.
                redirectUrl = null;
                responseLength = -1;

                response.SetMimeType("application/pdf");
                response.SetStatus(200); // OK
                response.SetStatusText("OK");
            }

            /// <summary>
            /// Processes a single request.
            /// </summary>
            /// <param name="request">The request.</param>
            /// <param name="callback">The processing callback.</param>
            /// <returns><c>true</c> if successfully completed; otherwise, <c>false</c>.</returns>
            protected override bool ProcessRequest(CefRequest request, CefCallback callback)
            {
                // Returning false cancels the request once the token is cancelled or the URL is
                // empty.
                if (cancellationTokenSource.IsCancellationRequested || string.IsNullOrEmpty(request.Url))
                {
                    return false;
                }

                callback.Continue();
                return true;
            }

            /// <summary>
            /// Models the action to take on error when reading the pdf file.
            /// </summary>
            /// <param name="ex">The exception that has occurred on loading the pdf file.</param>
            protected override void OnReadError(Exception ex)
            {
                onError(ex);
            }
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEmbed"/> class.
		/// </summary>
		public PdfEmbed()
		{
			// Cancelled in Dispose, which ends any pending resource reads.
			cts = new CancellationTokenSource();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
            stream?.Dispose();
            // The stream is null here if it was already handed to a resource handler, which then
            // owns it.
            cts.CancelSafely();

			// Handlers are only added in CreateHandle, so the flag prevents removing handlers that
			// were never added.
			if (callbacksRegistered)
			{
				BeforeBrowse -= WebBrowser_BeforeBrowse;
				LoadEnd -= WebBrowser_LoadEnd;
				LoadStarted -= WebBrowser_LoadStarted;
				ResourceHandler -= PdfEmbed_ResourceHandler;

				RemoveMessageReceiveDelegate("FunctionCallback");
				callbacksRegistered = false;
			}

			base.Dispose(disposing);
		}

		protected override void CreateHandle()
		{
			// Create the handle
			base.CreateHandle();

			// The handle can be created more than once, and the flag keeps handlers from being
			// subscribed twice.
			if (!callbacksRegistered)
			{
				BeforeBrowse += WebBrowser_BeforeBrowse;
				LoadEnd += WebBrowser_LoadEnd;
				LoadStarted += WebBrowser_LoadStarted;
				ResourceHandler += PdfEmbed_ResourceHandler;

				// Register the JS callback mechanism
				AddMessageReceiveDelegate("FunctionCallback", WebBrowser_JsFunctionCallback);
				callbacksRegistered = true;
			}
		}

        private void PdfEmbed_ResourceHandler(object sender, ResourceHandlerEventArgs e)
        {
            if (stream == null)
            {
                return;
            }

            // Only the request whose path matches the loaded PDF is served from the stream; other
            // requests fall through to default handling.
            string url = e.Request.Url;
            Uri uri = new Uri(url);

            // Only the path is compared, case-insensitively, so differences in query or fragment
            // still match the PDF.
            if (uri.Scheme == "file" && new Uri(pdfFilePath).AbsolutePath.Equals(uri.AbsolutePath, StringComparison.CurrentCultureIgnoreCase))
            {
                // The read error is raised on the UI thread, with the requested URL attached.
                e.Handler = new PdfResourceHandler(stream, ex => this.SafeBeginInvoke(() => Error?.Invoke(this, new ErrorEventArgs(ex, url))));
                // The stream is handed over once, so a second matching request finds it null and
                // is not served from it. Dispose only disposes a stream that was never handed
                // over.
                stream = null; // Holds locked resource; ownership transferred to the resource handler.
			}
        }

        /// <summary>
        /// Loads the pdf from the url.
        /// </summary>
        /// <param name="url">The url of the pdf file.</param>
        public virtual void LoadPdf(string url)
		{
			pdfFilePath = url;
			// A plain URL load serves the file directly, so no stream must be left for the
			// resource handler to pick up.
			stream = null;

			Load(url);
        }

        /// <summary>
        /// Loads the pdf file from the stream and url as the name of the file. 
        /// </summary>
        /// <param name="stream">The stream to the pdf file.</param>
        /// <param name="url">The url as the name of the file.</param>
        public virtual void LoadPdf(Stream stream, string url)
        {
            pdfFilePath = url;
            // The stream is kept until the browser requests the matching file URL in
            // PdfEmbed_ResourceHandler.
            this.stream = stream;

            Load(url);
        }

        /// <summary>
        /// Loads the pdf from the url.
        /// </summary>
        /// <param name="url">The url of the pdf file.</param>
        private void Load(string url)
		{
			UriBuilder builder = new UriBuilder(url);

			// The viewer background follows the control colour, unless the caller already set it
			// in the URL fragment.
			if (BackColor != Color.Empty)
			{
				// Masking as a long gives eight hex digits with alpha first, e.g. opaque white
				// becomes "0xFFFFFFFF".
				string backgroundColor = $"0x{(BackColor.ToArgb() & 0xFFFFFFFF):X8}";
				var query = HttpUtility.ParseQueryString(builder.Fragment.TrimStart('#'));

				if (string.IsNullOrWhiteSpace(query["background-color"]))
				{
					query["background-color"] = backgroundColor;
					builder.Fragment = query.ToString();
				}
			}

			url = builder.ToString();
			base.Load(url);
        }

        /// <summary>
        /// Zoom PDF viewer.
        /// </summary>
        /// <param name="zoom">The zoom setting.</param>
        public virtual void SetZoom(string zoom)
		{
			// Stored so OnResize can apply the same zoom again.
			zoomStr = zoom;
			ApplyZoom(zoomStr);
		}

        /// <summary>
        /// Set an existing page as the currently displayed page.
        /// </summary>
        /// <param name="index">One-based index into the document.</param>
        public virtual void SetCurrentPage(int index)
		{
			// Skipped while CurrentPageDidChange is being raised, so a handler that calls back
			// here does not send the page change back to the viewer.
			if (!changingPage)
			{
				string script = "var plugin = document.getElementsByTagName('embed')[0]; " +
					$"if (plugin) plugin.postMessage({{ type: 'goToPage', page: {index} }});";

				ExecuteJavaScript(script);
			}
		}

        /// <summary>
        /// Gets this viewer as a Windows Forms control.
        /// </summary>
        /// <returns>The form control.</returns>
        public Control AsControl()
        {
            return this;
        }

        /// <summary>
        /// Set the zoom.
        /// </summary>
        /// <param name="str">The zoom message.</param>
        protected virtual void ApplyZoom(string str)
		{
			string zoomJson;
			// A number is sent as a fraction: "150" gives 150/100, and "150.7" is truncated to
			// 150/100. Anything else is sent as a quoted string.
			if (double.TryParse(str, out double zoomNum))
				zoomJson = $"{(int)zoomNum}/100";
			else
				zoomJson = "'" + str + "'";

			string script = "var plugin = document.getElementsByTagName('embed')[0]; " +
				"if (plugin) plugin.postMessage({ type: 'zoom',  zoom: " + zoomJson + " });";

			ExecuteJavaScript(script);
        }

        /// <summary>
        /// Inserts styles into DOM.
        /// </summary>
        /// <param name="style">The css style.</param>
		/// <param name="id">The ID of the style element.</param>
		public void InsertStyle(string style, string id)
		{
			// Both values are encoded first because they go inside single-quoted JavaScript
			// strings.
			style = JsUtils.JavaScriptStringEncode(style);
			id = JsUtils.JavaScriptStringEncode(id);

			string script = "var plugin = document.getElementsByTagName('embed')[0]; " +
							"if (plugin) plugin.postMessage({ type: 'insertStyle',  style: '" + style + "', id: '" + id + "' });";

			ExecuteJavaScript(script);
        }

		protected override void OnResize(EventArgs args)
		{
			base.OnResize(args);

            // Zoom is applied again after every resize, using the last value given to SetZoom.
            ApplyZoom(zoomStr);
		}

        /// <summary>
        /// Registers the JS callbacks when the main frame starts loading.
        /// </summary>
        private void WebBrowser_LoadStarted(object sender, Xilium.CefGlue.WindowsForms.LoadStartEventArgs e)
		{
			// Callbacks are registered at load start, before the page script that calls them can
			// run.
			if (!e.Frame.IsMain)
				return;

			RegisterFunctionCallback("pageCountChanged");
			RegisterFunctionCallback("pageChanged");
			RegisterFunctionCallback("documentLoaded");
			RegisterFunctionCallback("unknownMessage");
		}

        private void WebBrowser_LoadEnd(object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
		{
            if (!e.Frame.IsMain)
                return;

            // A blank page has no embedded viewer, so no listener or style is injected.
            if (e.Frame.Url == "about:blank")
                return;

			// Need JS API callback to work
			string script = @"
				window.addEventListener('message', receiveMessage, false);

				function receiveMessage(message)
				{
					switch (message.data.type.toString()) 
					{
						case 'documentDimensionsChanged':
							pageCountChanged(message.data.pageCount);
							break;
						case 'viewport':
							if (typeof(message.data.firstPage) != 'undefined')
								pageChanged(message.data.firstPage);
							break;
						case 'documentLoaded':
							documentLoaded(message.data.load_state.toString());
							break;
						default:
							unknownMessage(JSON.stringify(message.data));
					}
			}";

			ExecuteJavaScript(script);

			// Styling scrollbars
			string background = this.BackColor != Color.Empty ? BackColor.ToHtml() : "transparent";
			string scrollBarStyle = GetScrollBarStyle(1.0f, background);

            if (!string.IsNullOrWhiteSpace(scrollBarStyle))
            {
                InsertStyle(scrollBarStyle, "scrollbars");
            }

			// Register for messages
			ExecuteJavaScript("var plugin = document.getElementsByTagName('embed')[0]; if (plugin) plugin.postMessage({ type: 'register' });");
			PdfFrameLoaded?.Invoke(this, EventArgs.Empty);
		}

        /// <summary>
        /// Handles the JS callbacks from the PDF viewer.
        /// </summary>
        private void WebBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			using (var args = message.Arguments.EnsureNotNull())
			{
				// Argument 0 is the event name and argument 1 is its value.
				string eventType = args.GetString(0);

				switch (eventType)
				{
					case "pageCountChanged":
                        PageCountDidChange?.Invoke(this, new IntEventArgs(args.GetInt(1), frame.Url));
                        break;
					case "pageChanged":
						// Set while handlers run, so SetCurrentPage calls made from them are
						// ignored.
						changingPage = true;
                        CurrentPageDidChange?.Invoke(this, new IntEventArgs(args.GetInt(1), frame.Url));
                        changingPage = false;
						break;
					case "documentLoaded":
						PdfViewerContentLoaded?.Invoke(this, new StrEventArgs(args.GetString(1).EnsureNotNull(), frame.Url));
						// PdfDidLoad is raised only when the load state is exactly "success".
						// PdfViewerContentLoaded is raised for every state.
						if (PdfDidLoad != null && args.GetString(1) == "success")
							PdfDidLoad(this, EventArgs.Empty);
						break;
					case "unknownMessage":
						UnknownPluginMessage?.Invoke(this, new StrJsonEventArgs(args.GetString(1).EnsureNotNull(), frame.Url));
						break;
				}
			}
		}

		/// <summary>
		/// Filters all the navigation requests to not allow visiting other pages inside this control.
		/// </summary>
		/// <param name="sender">The object which invoked the event.</param>
		/// <param name="e">The browse event argument.</param>
		private void WebBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
		{
            // Subframe navigations pass unfiltered, but a null frame is filtered like the main
            // frame.
            if (e.Frame?.IsMain == false)
                return;

            string strUrl = InternetProtocol.MsgProtocol.TranslateRequestUrl(e.Request.EnsureNotNull());

			// An address starting with "www" is given an http scheme so it can be parsed and
			// opened.
			if (strUrl?.StartsWith("www", StringComparison.CurrentCultureIgnoreCase) == true)
			{
				strUrl = "http://" + strUrl; // probably a link to internet with missing protocol part
			}

			Uri url;
			try
			{
				url = new Uri(strUrl ?? string.Empty);
			}
			catch
			{
				// don't proccess the invalid url !
				e.Cancel = true;
				return;
			}

			// The built-in viewer and blank pages must load inside the control.
			if (url.Scheme == "chrome-extension")
			{
				return;
			}

			if (url.Scheme == "about")
			{
				return;
			}

			// Only the loaded PDF file may open inside the control. Other files, or a path that
			// does not parse, are blocked.
			if (url.Scheme == "file")
			{
				try
				{
					Uri pdfFile = new Uri(pdfFilePath);

					// PDF background worker
					if (pdfFile.AbsolutePath.Equals(url.AbsolutePath, StringComparison.CurrentCultureIgnoreCase))
					{
                        return;
					}
				}
				catch { }

				e.Cancel = true;
				return;
			}

			// Every other navigation is cancelled here. Web links open externally and mailto opens
			// a compose window, and other schemes are dropped.
			e.Cancel = true; // default act - ignore browsing
			switch (url.Scheme)
			{
				case var scheme when scheme == "http" || scheme == "https" || scheme == "ftp":
					UIUtils.OpenUrl(url.AbsoluteUri);
					break;
				case var _ when url.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase):
					// Posted to the UI thread so the compose form is created there.
					this.SafeBeginInvoke(() =>
					{
						// Everything after the scheme is used as the address, including any query
						// part.
						var mailString = url.OriginalString.Substring("mailto:".Length);

						try
						{
							global::RenriVel.UI.Forms.formSendMail.CreateNew(global::RenriVel.Mail.MailAddress.Create(mailString)).Show();
						}
						catch (InvalidOperationException)
						{
							// pass, at least we tried
						}
					});
					break;
			}
		}

        public interface IUrlScopedEventArgs
        {
            string Url { get; }
        }
    }
}
