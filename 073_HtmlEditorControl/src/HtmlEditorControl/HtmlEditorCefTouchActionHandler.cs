/*
 * Routes copy, cut and paste touch action strings from the CEF base handler to the matching editor
 * browser commands.
 */
using Xilium.CefGlue;

namespace HtmlEditorControl
{
	public class HtmlEditorCefTouchActionHandler : CefTouchActionHandler
	{
		private HtmlEditorBrowser browser;


		public HtmlEditorCefTouchActionHandler(HtmlEditorBrowser browser)
		{
			this.browser = browser;
		}


		protected override void HandleAction(string action)
		{
			// Any other action string is ignored.
			switch (action)
			{
				case "copy":
					browser.Copy();
					break;
				case "cut":
					browser.Cut();
					break;
				case "paste":
					browser.Paste();
					break;
			}
		}
	}
}
