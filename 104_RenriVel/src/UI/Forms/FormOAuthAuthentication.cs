/*
 * Hosts a login page in an embedded browser and captures the first request that matches a given
 * success address as the dialog's result. The constructor clears cookies and starts loading the
 * login address, and OnLoad sizes the window and attaches two request hooks. Both hooks compare
 * only host, path and explicit port, case-insensitively, then cancel the matching request, store
 * its full address and set DialogResult to OK, which closes the modal dialog. Closing without that
 * result first asks the user to confirm, then reports Cancel.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xilium.CefGlue;

namespace RenriVel.UI.Forms
{
    internal sealed class FormOAuthAuthentication : BorderlessBaseForm
    {
        private Uri oauthResultUri = null;
        private readonly Uri successUri;
        /// <summary>
        /// Stays null until a matching request is seen, so callers should read it only after the
        /// dialog returns OK; it keeps the query string the provider appended.
        /// </summary>
        public Uri OAuthResultUri => oauthResultUri;
        private FormOAuthAuthentication()
        {
            InitializeComponent();
        }
        internal FormOAuthAuthentication(Uri loginUrl, Uri successUri)
            : this()
        {
            Icon = BrandingUtils.ApplicationIcon;
            this.successUri = successUri;

            AllowIconInvert = false;

            wbFacebookLogin.UseStyledScrollbars = false;

            // Lets clear browser's cookies as we need to make sure that we are at the palce where
            // user was not logged in the past.
            wbFacebookLogin.ClearCookies();

            wbFacebookLogin.Load(loginUrl.ToString());
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Screen currentScreen = Screen.FromControl(this);

            Padding border = Padding;

            // Width is 600 scaled; height is 810 scaled plus vertical padding, capped at the
            // working-area height. For example, at 100% scale with zero padding, a 768-pixel-high
            // working area gives a height of 768.
            Size = new Size(
                ScaleUtils.Scale(this, 600),
                Math.Min(
                    currentScreen.WorkingArea.Height,
                    ScaleUtils.Scale(this, 810) + border.Vertical
                )
            );

            // Only the vertical position is recentred on the working area; the horizontal position
            // is left as placed by CenterParent.
            Top = currentScreen.WorkingArea.Top + (currentScreen.WorkingArea.Height - Height) / 2;

            // Detaching before attaching keeps one subscription per event even if OnLoad runs more
            // than once.
            wbFacebookLogin.BeforeResourceLoad -= wbFacebookLogin_BeforeResourceLoad;
            wbFacebookLogin.BeforeBrowse -= wbFacebookLogin_BeforeBrowse;
            
            wbFacebookLogin.BeforeResourceLoad += wbFacebookLogin_BeforeResourceLoad;
            wbFacebookLogin.BeforeBrowse += wbFacebookLogin_BeforeBrowse;
        }

        private void wbFacebookLogin_BeforeResourceLoad(object sender, ResourceLoadEventArgs e)
        {
            Uri requestUri = new(e.Request.Url);
            if (Uri.Compare(requestUri, successUri,
                    UriComponents.Host | UriComponents.Path | UriComponents.StrongPort,
                    UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Cancelling stops the browser from fetching the success address, so that page is
                // never requested.
                e.Action = CefReturnValue.Cancel;

                oauthResultUri = requestUri;

                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Repeats the resource check at the navigation stage, so a match is caught by whichever of
        /// the two events reports it.
        /// </summary>
        private void wbFacebookLogin_BeforeBrowse(object sender, BrowseEventArgs e)
        {
            Uri requestUri = new Uri(e.Request.Url);
            if (Uri.Compare(requestUri, successUri,
                    UriComponents.Host | UriComponents.Path | UriComponents.StrongPort,
                    UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0)
            {
                e.Cancel = true;

                oauthResultUri = requestUri;

                DialogResult = DialogResult.OK;
            }
        }
        private void FacebookAuthentication_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The underlying browser can be null if it was never created, so loading is only
            // stopped when it exists.
            if (wbFacebookLogin.Browser != null)
            {
                wbFacebookLogin.Browser.StopLoad();
            }

            // Any result other than OK, including None, is reported to the caller as Cancel.
            if (DialogResult != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        private void FormOAuthAuthentication_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt is skipped during system shutdown, after disposal, or once success was
            // captured; any answer but Yes keeps the form open.
            if (CloseReason != CloseReason.WindowsShutDown && !IsDisposed && DialogResult != DialogResult.OK)
            {
                if (RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.AuthenticationProcessIsNotFinished, Resources.UI.Forms.AccountSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        #region Designer
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            wbFacebookLogin = new global::RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // wbFacebookLogin
            // 
            wbFacebookLogin.Dock = DockStyle.Fill;
            wbFacebookLogin.Location = new Point(1, 35);
            wbFacebookLogin.MinimumSize = new Size(20, 20);
            wbFacebookLogin.Name = "wbFacebookLogin";
            wbFacebookLogin.Size = new Size(624, 400);
            wbFacebookLogin.TabIndex = 0;
            // 
            // FormOAuthAuthentication
            // 
            ClientSize = new Size(626, 436);
            Controls.Add(wbFacebookLogin);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormOAuthAuthentication";
            Padding = new Padding(0);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Login";
            FormClosing += FormOAuthAuthentication_FormClosing;
            FormClosed += FacebookAuthentication_FormClosed;
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
        

        private System.ComponentModel.IContainer components = null;
        private global::RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx wbFacebookLogin;
        #endregion
    }
}
