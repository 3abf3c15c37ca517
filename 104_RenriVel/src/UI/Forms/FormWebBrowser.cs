using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// A window that shows a page in a browser filling it; the derived window loads the page.
	/// </summary>
	public class FormWebBrowser : BorderlessBaseForm
	{
		protected CefWebBrowserEx webBrowser;

		public FormWebBrowser()
		{
			webBrowser = new CefWebBrowserEx();
			SuspendLayout();
			webBrowser.Dock = DockStyle.Fill;
			webBrowser.Name = "webBrowser";
			Controls.Add(webBrowser);
			ResumeLayout(false);
		}
	}
}
