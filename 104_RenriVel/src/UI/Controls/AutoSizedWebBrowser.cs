/*
 * Embeds a CEF browser that grows or shrinks to fit its content instead of scrolling. After each
 * load end it registers a "heightChanged" callback and injects script that reports the content
 * height once. Where ResizeObserver exists, the script reports again whenever the body resizes.
 * Each reported height reaches webBrowser_JsFunctionCallback, which sets Height on the UI thread.
 * Document changes other than LoadEnd reapply the font CSS and body styles, and navigation
 * requests go to CommonOperations.HandleBrowseAction, whose result cancels or allows them.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Controls
{
	public class AutoSizedWebBrowser : CefWebBrowserEx
	{
		public override bool Scrollable
		{
			get { return false; }
		}


		public AutoSizedWebBrowser()
		{
			AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);

			this.BeforeBrowse += AutoSizedWebBrowser_BeforeBrowse;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// Set before base.OnHandleCreated runs, so the base sees the control's current
			// BackColor during creation.
			DefaultBackColor = BackColor;

			base.OnHandleCreated(e);
		}


		private void AutoSizedWebBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
		{
			e.Cancel = CommonOperations.HandleBrowseAction(this, e);
		}

		protected internal override void OnLoadEnd(LoadEndEventArgs e)
		{
			base.OnLoadEnd(e);

			RegisterFunctionCallback("heightChanged");

			ExecuteJavaScript(
				@"
				if (document.body)
				{
					function getHeight()
					{
						var dummydiv = document.createElement('div');
						document.body.appendChild(dummydiv);

						var h = dummydiv.getBoundingClientRect().y;

						document.body.removeChild(dummydiv);

						return h;
					}

					if (typeof ResizeObserver !== 'undefined') {
						var bodySizeObserver = new ResizeObserver(entries => {
							var h = getHeight();
							heightChanged(h);

						});
						bodySizeObserver.observe(document.body);
					}
					heightChanged(getHeight());
				}");
		}

		protected override void OnDocumentChange(DocumentChangeEventArgs e)
		{
			base.OnDocumentChange(e);

			if (e.ChangeType == DocumentChangeType.LoadEnd) return;

			// Divides the point size by the horizontal relative scale factor, so a 12 pt font at
			// factor 1.5 gives 8 pt in the CSS.
			MailCss.AppendFontStyleAsCss(this, FontCache.CreateFont(this.Font.FontFamily, this.Font.SizeInPoints / ScaleUtils.GetScaleFactorRelative(this).Width));

			var bcString = this.BackColor.ToHtml();
			var fcString = this.ForeColor.ToHtml();
			// Hides vertical overflow so the page never shows its own scrollbar, and copies the
			// control's colours into the body.
			ExecuteJavaScript($@"
					if (document.body) {{
						document.body.style.overflowY = ""hidden"";
						document.body.style.marginLeft = ""2px"";
						document.body.style.backgroundColor = ""{bcString}"";
						document.body.style.color = ""{fcString}""; }}");
		}

		private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			using (var args = message.Arguments.EnsureNotNull())
			{
				// Argument 0 holds the callback name and argument 1 holds the reported height.
				if (args.GetString(0) == "heightChanged")
				{
					var height = (int)args.GetNumber(1);

					this.SafeBeginInvoke(
							() =>
							{
								// A height below 50 is raised to 50 before DPI scaling, so a
								// report of 30 gives 75 px at 150%.
								this.Height = RenriVel.Common.UI.ScaleUtils.Scale(this, Math.Max(50, height));
							}
						);
				}
			}
		}
	}
}
