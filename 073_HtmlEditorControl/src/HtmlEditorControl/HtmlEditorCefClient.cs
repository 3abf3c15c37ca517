using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;

namespace HtmlEditorControl
{
	/// <summary>
	/// The editor browser's CEF client: the common handlers, and touch-menu actions going to the editor.
	/// </summary>
	public class HtmlEditorCefClient : CefWebClientEx
	{
		private readonly CefTouchActionHandler touchActionHandler;

		public HtmlEditorCefClient(HtmlEditorBrowser browser) : base(browser)
		{
			touchActionHandler = new HtmlEditorCefTouchActionHandler(browser);
		}

		protected override CefTouchActionHandler GetTouchActionHandler()
		{
			return touchActionHandler;
		}
	}
}
