using System;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Signs in through an embedded browser. When the login returns to the desktop app page, it
    /// registers a Facebook account.
    /// </summary>
    public class FormFacebookLogin : Form
    {
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser;
        private FacebookAPI fapi;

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
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(469, 326);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            // 
            // FormFacebookLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(469, 326);
            this.Controls.Add(this.webBrowser);
            this.Name = "FormFacebookLogin";
            this.Text = "FormFacebookLogin";
            this.Load += new System.EventHandler(this.FormFacebookLogin_Load);
            this.ResumeLayout(false);

        }

        public FormFacebookLogin()
        {
            this.InitializeComponent();
        }

        private void FormFacebookLogin_Load(object sender, EventArgs e)
        {
            this.fapi = new FacebookAPI();
            // Use YOUR key and secret from facebook
            this.fapi.ApplicationKey = "YOUR_FACEBOOK_APPLICATION_KEY";
            this.fapi.Secret = "YOUR_FACEBOOK_APPLICATION_SECRET";

            // API Step 1: Create the Token
            this.fapi.SetAuthenticationToken();
            // In order to create the web link, we need the token from step 
            // one, so we can only construct the string at runtime
            string loginWebLink = string.Format("http://api.new.facebook.com/login.php?api_key={0}&auth_token={1}&v=1.0&popup", this.fapi.ApplicationKey, this.fapi.AuthToken);
            this.webBrowser.Navigate(loginWebLink);
        }

        /// <summary>
        /// Fires on every navigation, including redirects and the authorize page opened below.
        /// </summary>
        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Make sure we only process the URL that facebook gives back to 
            // us after login, since the WebBrowser control is prone to redirections
            if (e.Url.AbsoluteUri.Contains("desktopapp.php"))
            {
                // Ask for permission to change status. This need to be done between
                // step 2 and step 3.
                this.webBrowser.Navigate(string.Format("http://www.facebook.com/authorize.php?api_key={0}&v=1.0&ext_perm=status_update", this.fapi.ApplicationKey));

                //now we can finaly ask for a session
                this.fapi.CreateSession(this.fapi.AuthToken);

				// Built after CreateSession so that it carries the session key. The user id,
				// secret and token all come from the same API object.
				RenriVel.SocialNrenralor.FacebookService.FacebookAccountConfiguration configuration = new RenriVel.SocialNrenralor.FacebookService.FacebookAccountConfiguration("Facebook", fapi.UserId, fapi.Secret, true, fapi.AuthToken, fapi.SessionKey);
				Accounts.IStandaloneAccount account = configuration.Account as Accounts.IStandaloneAccount;
                
				// For now, simply add it to the account manager and quit
				Accounts.AccountManager.Instance.LocalAccounts.Add(account);
				account.Load();

				// The new account goes online only when the manager already is. Otherwise it stays
				// loaded but offline.
				if(Accounts.AccountManager.Instance.Online)
					account.GoOnline();
            }
        }
    }
}
