/*
 * A dialog that runs the Facebook login in an embedded browser and captures the OAuth result. Each
 * navigation is checked for Facebook's login success page. When it is reached, the URL is parsed
 * into OAuthResult and DialogResult is set to OK, or to No if parsing fails. Any other way of
 * closing also leaves No, so callers only ever see OK or No.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using FacebookAPI;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Represents form for performing Facebook authentication and retrieving OAuth token.
	/// </summary>
	internal sealed class FormFacebookAuthentication : ThemeForm
	{
		#region Members

		private FacebookOAuthResult oauthResult;
		private WebBrowser wbFacebookLogin;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Properties

		/// <summary>
		/// Result of OAuth.
		/// </summary>
		public FacebookOAuthResult OAuthResult
		{
			get
			{
				return oauthResult;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The public constructors chain from string to Uri to this one, then start navigation to
		/// the login URL.
		/// </summary>
		private FormFacebookAuthentication()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand)]
		internal FormFacebookAuthentication(string loginUrl)
			: this(new Uri(loginUrl))
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand)]
		internal FormFacebookAuthentication(Uri loginUrl)
			: this()
		{
			this.wbFacebookLogin.Navigate(loginUrl);
		}

		#endregion

		#region Methods

		private void wbFacebookLogin_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{
			// Both the https and http forms of the success page are accepted.
			if (e.Url.OriginalString.StartsWith("https://www.facebook.com/connect/login_success.html") || e.Url.OriginalString.StartsWith("http://www.facebook.com/connect/login_success.html"))
			{
				// TryParse writes straight into the field read by OAuthResult. Setting
				// DialogResult closes the modal dialog.
				if (FacebookOAuthResult.TryParse(e.Url, out this.oauthResult))
				{
					this.DialogResult = DialogResult.OK;
					return;
				}

				this.DialogResult = DialogResult.No;
			}
		}

		private void FacebookAuthentication_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (this.DialogResult != DialogResult.OK)
				this.DialogResult = DialogResult.No;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.wbFacebookLogin = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// wbFacebookLogin
			// 
			this.wbFacebookLogin.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wbFacebookLogin.Location = new System.Drawing.Point(0, 0);
			this.wbFacebookLogin.MinimumSize = new System.Drawing.Size(20, 20);
			this.wbFacebookLogin.Name = "wbFacebookLogin";
			this.wbFacebookLogin.ScrollBarsEnabled = false;
			this.wbFacebookLogin.Size = new System.Drawing.Size(626, 436);
			this.wbFacebookLogin.TabIndex = 0;
			this.wbFacebookLogin.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbFacebookLogin_Navigated);
			// 
			// FormFacebookAuthentication
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(626, 436);
			this.Controls.Add(this.wbFacebookLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IsMdiContainer = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFacebookAuthentication";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Facebook Login";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FacebookAuthentication_FormClosed);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
