/*
 * Shows version release notes for a set of update files inside an embedded browser form. The
 * private constructor subscribes to the browser's load-end event and loads a blank page. When that
 * load finishes, the handler adds reset and layout CSS, builds HTML from every history entry of
 * every file, and puts it into the page. The files are read only when the handler runs.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Forms
{
	public class FormWebVersionHistory : FormWebBrowser
	{
		private ControlWaiting controlWaiting1;

		/// <summary>
		/// Defaults to an empty sequence, so the page stays empty when no files are given.
		/// </summary>
		private readonly IEnumerable<RenriVel.Updates.UpdateFileItem> files = Array.Empty<RenriVel.Updates.UpdateFileItem>();

		private FormWebVersionHistory()
		{
			InitializeComponent();

			if (!UIUtils.DesignMode)
			{
				webBrowser.LoadEnd += this.WebBrowser_LoadEnd;
				// Loading a blank page raises LoadEnd, where the real content is written.
				webBrowser.Load("about:blank");
			}
		}

		public FormWebVersionHistory(IEnumerable<RenriVel.Updates.UpdateFileItem> files) : this()
		{
			this.files = files;
		}

		private void WebBrowser_LoadEnd(object? sender, LoadEndEventArgs e)
		{
			MailCss.AppendCss(webBrowser, Mail.MailCssType.SimpleReset);
			MailCss.AppendCss(webBrowser, Mail.MailCssType.NoSelect);
			webBrowser.AppendStyle(
			"\r\n\t\t\tbody { margin: 15px;  font-size: 12pt; font-family: Segoe UI, Tahoma, Verdana, Helvetica;}" +
			"\r\n\t\t\th1 { font-size: 18pt;  margin-bottom: 2px; margin-top: 20px; font-weight: 500;}" +
			"\r\n\t\t\th2 { font-size: 12pt; color: darkgray; margin-top: 0; font-weight: normal;}",
			e.Frame);

			var stringBuilder = new StringBuilder();

			// Entries appear in the order the files and their histories yield them, with no
			// sorting.
			foreach (var item in files)
			{
				AppendFileInfo(stringBuilder, item);
			}

			webBrowser.SetInnerHtml(stringBuilder.ToString());
		}

		private void AppendFileInfo(StringBuilder htmlBuilder, RenriVel.Updates.UpdateFileItem item)
		{		
			foreach (var historyItem in item.History)
			{
				htmlBuilder.AppendLine("<div class='history_item'>");
				htmlBuilder.Append("<h1>");
				htmlBuilder.Append(historyItem.Version.ToString());
				htmlBuilder.AppendLine("</h1>");
				htmlBuilder.Append("<h2>");
				// ToLongDateString formats the date with the current culture.
				htmlBuilder.Append(historyItem.ReleaseDate.ToLongDateString());
				htmlBuilder.AppendLine("</h2>");
				htmlBuilder.Append("<div class='history_content'>");

				// The release text is HTML-escaped, so its characters show as plain text instead
				// of being read as markup.
				HtmlConversion.HtmlConversion.AppendAsHtmlEscapedString(htmlBuilder, historyItem.Text.AsSpan());

				htmlBuilder.AppendLine("</div>");
				htmlBuilder.AppendLine("</div>");
			}
		}

		/// <summary>
		/// Setting child index 0 on the waiting control last puts it in front of the browser.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(FormWebVersionHistory));
			controlWaiting1 = new ControlWaiting();
			SuspendLayout();
			resources.ApplyResources(webBrowser, "webBrowser");
			resources.ApplyResources(controlWaiting1, "controlWaiting1");
			controlWaiting1.Name = "controlWaiting1";
			controlWaiting1.ShowInAutomationContentView = false;
			controlWaiting1.TabStop = false;
			resources.ApplyResources(this, "$this");
			Controls.Add(controlWaiting1);
			FormBorderStyle = FormBorderStyle.Sizable;
			Name = "FormWebVersionHistory";
			Controls.SetChildIndex(webBrowser, 0);
			Controls.SetChildIndex(controlWaiting1, 0);
			ResumeLayout(false);
		}
	}
}
