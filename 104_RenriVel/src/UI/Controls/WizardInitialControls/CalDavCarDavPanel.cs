using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.Common.UI.Controls.TextBoxEx;

namespace RenriVel.UI.Controls.WizardInitialControls
{
    public partial class CalDavCarDavPanel : UserControl
    {
        public CalDavCarDavPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised on every keystroke in the address field, with this panel as sender.
        /// </summary>
        [Browsable(true)]
        public event EventHandler OnLocationTextChanged;

        private void CalDavCarDavPanel_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Intro label text.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        public string IntroLabelText
        {
            get { return label_CalDav_EnterYourAccountSettings.Text; }
            set { label_CalDav_EnterYourAccountSettings.Text = value; }
        }

        /// <summary>
        /// Location label text.
        /// </summary>
        [Browsable(true)]
        [Localizable(true)]
        public string LocationLabelText
        {
            get { return label_CalDav_Location.Text; }
            set { label_CalDav_Location.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether url field is required.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("If false, validation succeeds with empty fields. If true, Url and password are requied")]
        public bool UrlRequired { get; set; }

        /// <summary>
        /// Gets or sets the password of the currently selected account.
        /// </summary>
        [Browsable(false)]
        public string Password
        {
            get { return text_CalDav_Password.Text; }
            set { text_CalDav_Password.Text = value; }
        }

        /// <summary>
        /// Gets or sets the login value of the currently selected account.
        /// </summary>
        [Browsable(false)]
        public string Login
        {
            get { return text_CalDav_Login.Text; }
            set { text_CalDav_Login.Text = value; }
        }

        /// <summary>
        /// Gets or sets the url of the currently selected account.
        /// </summary>
        [Browsable(false)]
        public string Url
        {
            get { return text_CalDav_Location.Text; }
            set { text_CalDav_Location.Text = value; }
        }

        /// <summary>
        /// Returns true if all fields are valid, otherwise false. 
        /// </summary>
        public bool IsValid()
        {
            // Only used as the out target of TryCreate; its value is not kept.
            Uri address = null;

            // An empty address passes when UrlRequired is false; a non-empty one is always
            // checked, even when it is optional.
            if (UrlRequired || Url.NotNullOrEmpty())
            {
                // Uri.TryCreate alone accepts other absolute schemes such as ftp or file, so the
                // scheme test limits the address to http and https. Relative input like
                // "example.com/dav" fails the Absolute check.
                if (Uri.TryCreate(Url, UriKind.Absolute, out address) == false || (address.Scheme != "http" && address.Scheme != "https"))
                {
                    RenriVel.Common.UI.MessageBox.Show(RenriVel.Resources.UI.Forms.PleaseEnterValidServerUrl, RenriVel.Resources.UI.Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    // Focus goes to the failing field so the user can correct it after closing the
                    // warning; only the first failing field is reported.
                    text_CalDav_Location.Focus();
                    return false;
                }
            }

            // Whitespace-only user names count as empty. The password is never checked here,
            // whatever UrlRequired says.
            if (UrlRequired && String.IsNullOrEmpty(Login.Trim()))
            {
                RenriVel.Common.UI.MessageBox.Show(RenriVel.Resources.UI.Forms.PleaseEnterValidUserName, RenriVel.Resources.UI.Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                text_CalDav_Login.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Invoked when text is changed in the location field.
        /// </summary>
        private void text_CalDav_Location_TextChanged(object sender, EventArgs e)
        {
            // Copy-free null check: with no subscribers the event is null and raising it would
            // throw.
            if (OnLocationTextChanged != null)
                OnLocationTextChanged(this, e);
        }
    }
}
