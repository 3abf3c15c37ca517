/*
 * Provides a panel for entering a server URL, login and password, exposing the three texts as
 * properties and forwarding location text changes through its own LocationTextChanged event.
 * IsValid checks the URL, and also the login when UrlRequired is set, warning the user and
 * focusing the first bad field. InitializeComponent builds two labeled groups inside an outer
 * table and wires the location box to the forwarding handler.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel;

namespace RenriVel.UI.Controls.WizardInitialControls
{
	public class CalDavCardDavPanel : UserControl
	{
		private IContainer components;

		private TableLayoutPanelEx tableLayoutPanel2;

		private LabelEx label_CalDav_EnterYourAccountSettings;

		private LabelWithColon label_CalDav_Location;

		private ControlTextBox text_CalDav_Location;

		private ControlTextBox text_CalDav_Login;

		private LabelWithColon label_CalDav_Login;

		private LabelWithColon label_CalDav_Password;

		private ControlTextBox text_CalDav_Password;

		private SeparatorBox separatorBox_Address;

		private TableLayoutPanelEx tableLayoutPanelEx1;

		private SeparatorBox separatorBox_Authentication;

		private TableLayoutPanelEx tableLayoutPanelEx2;

		/// <summary>
		/// Key under which LocationTextChanged handlers are stored in the inherited Events list;
		/// created once in the static constructor.
		/// </summary>
		private static readonly object s_locationTextChanged;

		[Browsable(true)]
		public event EventHandler LocationTextChanged
		{
			add
			{
				base.Events.AddHandler(CalDavCardDavPanel.s_locationTextChanged, value);
			}
			remove
			{
				base.Events.RemoveHandler(CalDavCardDavPanel.s_locationTextChanged, value);
			}
		}

		[Browsable(true)]
		[DefaultValue("")]
		[Localizable(true)]
		public string IntroLabelText
		{
			get
			{
				return this.label_CalDav_EnterYourAccountSettings.Text;
			}
			set
			{
				this.label_CalDav_EnterYourAccountSettings.Text = value;
			}
		}

		[Browsable(true)]
		[DefaultValue("")]
		[Localizable(true)]
		public string LocationLabelText
		{
			get
			{
				return this.separatorBox_Address.Text;
			}
			set
			{
				this.separatorBox_Address.Text = value;
			}
		}

		/// <summary>
		/// When true, IsValid requires a valid URL and a login that is not blank after trimming;
		/// the password is not examined. When false, an empty URL passes.
		/// </summary>
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("If false, validation succeeds with empty fields. If true, Url and password are requied")]
		public bool UrlRequired
		{
			get;
			set;
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string Password
		{
			get
			{
				return this.text_CalDav_Password.Text;
			}
			set
			{
				this.text_CalDav_Password.Text = value;
			}
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string Login
		{
			get
			{
				return this.text_CalDav_Login.Text;
			}
			set
			{
				this.text_CalDav_Login.Text = value;
			}
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string Url
		{
			get
			{
				return this.text_CalDav_Location.Text;
			}
			set
			{
				this.text_CalDav_Location.Text = value;
			}
		}

		public CalDavCardDavPanel()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Checks run in order and stop at the first failure. A URL must parse as absolute with an
		/// http or https scheme, so a bare host name or an ftp URL both fail.
		/// </summary>
		public bool IsValid()
		{
			Uri uri = null;
			if ((this.UrlRequired || this.Url.NotNullOrEmpty()) && (!Uri.TryCreate(this.Url, UriKind.Absolute, out uri) || uri.Scheme != "http" && uri.Scheme != "https"))
			{
				RenriVel.Common.UI.MessageBox.Show(base.ParentForm, RenriVel.Resources.UI.Forms.PleaseEnterValidServerUrl, RenriVel.Resources.UI.Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.text_CalDav_Location.Focus();
				return false;
			}
			if (this.UrlRequired && string.IsNullOrEmpty(this.Login.Trim()))
			{
				RenriVel.Common.UI.MessageBox.Show(base.ParentForm, RenriVel.Resources.UI.Forms.PleaseEnterValidUserName, RenriVel.Resources.UI.Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.text_CalDav_Login.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Re-raises the location box change with this panel as sender, passing the original event
		/// args on to subscribers.
		/// </summary>
		private void text_CalDav_Location_TextChanged(object sender, EventArgs e)
		{
			(base.Events[CalDavCardDavPanel.s_locationTextChanged] as EventHandler)?.Invoke(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each container's layout is suspended while children and resources are applied, then
		/// resumed, so sizing is worked out once at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CalDavCardDavPanel));
			this.tableLayoutPanel2 = new TableLayoutPanelEx();
			this.separatorBox_Authentication = new SeparatorBox();
			this.tableLayoutPanelEx2 = new TableLayoutPanelEx();
			this.label_CalDav_Login = new LabelWithColon();
			this.text_CalDav_Login = new ControlTextBox();
			this.label_CalDav_Password = new LabelWithColon();
			this.text_CalDav_Password = new ControlTextBox();
			this.label_CalDav_EnterYourAccountSettings = new LabelEx();
			this.separatorBox_Address = new SeparatorBox();
			this.tableLayoutPanelEx1 = new TableLayoutPanelEx();
			this.label_CalDav_Location = new LabelWithColon();
			this.text_CalDav_Location = new ControlTextBox();
			this.tableLayoutPanel2.SuspendLayout();
			this.separatorBox_Authentication.SuspendLayout();
			this.tableLayoutPanelEx2.SuspendLayout();
			this.separatorBox_Address.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label_CalDav_EnterYourAccountSettings, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.separatorBox_Address, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.separatorBox_Authentication, 0, 5);
			this.tableLayoutPanel2.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			componentResourceManager.ApplyResources(this.separatorBox_Authentication, "separatorBox_Authentication");
			this.separatorBox_Authentication.BoxStyle = SeparatorBox.Style.LabelThenHorizontalLineThenBox;
			this.separatorBox_Authentication.Controls.Add(this.tableLayoutPanelEx2);
			this.separatorBox_Authentication.Name = "separatorBox_Authentication";
			componentResourceManager.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
			this.tableLayoutPanelEx2.Controls.Add(this.label_CalDav_Login, 0, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.text_CalDav_Login, 1, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.label_CalDav_Password, 0, 1);
			this.tableLayoutPanelEx2.Controls.Add(this.text_CalDav_Password, 1, 1);
			this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
			componentResourceManager.ApplyResources(this.label_CalDav_Login, "label_CalDav_Login");
			this.label_CalDav_Login.Name = "label_CalDav_Login";
			componentResourceManager.ApplyResources(this.text_CalDav_Login, "text_CalDav_Login");
			this.text_CalDav_Login.Name = "text_CalDav_Login";
			componentResourceManager.ApplyResources(this.label_CalDav_Password, "label_CalDav_Password");
			this.label_CalDav_Password.Name = "label_CalDav_Password";
			componentResourceManager.ApplyResources(this.text_CalDav_Password, "text_CalDav_Password");
			this.text_CalDav_Password.Name = "text_CalDav_Password";
			this.text_CalDav_Password.UseSystemPasswordChar = true;
			componentResourceManager.ApplyResources(this.label_CalDav_EnterYourAccountSettings, "label_CalDav_EnterYourAccountSettings");
			this.label_CalDav_EnterYourAccountSettings.Name = "label_CalDav_EnterYourAccountSettings";
			componentResourceManager.ApplyResources(this.separatorBox_Address, "separatorBox_Address");
			this.separatorBox_Address.BoxStyle = SeparatorBox.Style.LabelThenHorizontalLineThenBox;
			this.separatorBox_Address.Controls.Add(this.tableLayoutPanelEx1);
			this.separatorBox_Address.Name = "separatorBox_Address";
			componentResourceManager.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.label_CalDav_Location, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.text_CalDav_Location, 1, 0);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			componentResourceManager.ApplyResources(this.label_CalDav_Location, "label_CalDav_Location");
			this.label_CalDav_Location.Name = "label_CalDav_Location";
			componentResourceManager.ApplyResources(this.text_CalDav_Location, "text_CalDav_Location");
			this.text_CalDav_Location.Name = "text_CalDav_Location";
			this.text_CalDav_Location.TextChanged += new EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_CalDav_Location_TextChanged);
			base.Controls.Add(this.tableLayoutPanel2);
			componentResourceManager.ApplyResources(this, "$this");
			base.Name = "CalDavCardDavPanel";
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.separatorBox_Authentication.ResumeLayout(false);
			this.separatorBox_Authentication.PerformLayout();
			this.tableLayoutPanelEx2.ResumeLayout(false);
			this.tableLayoutPanelEx2.PerformLayout();
			this.separatorBox_Address.ResumeLayout(false);
			this.separatorBox_Address.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			base.ResumeLayout(false);
		}

		static CalDavCardDavPanel()
		{
			CalDavCardDavPanel.s_locationTextChanged = new object();
		}
	}
}
