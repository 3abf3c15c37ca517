/*
 * Shows an IM contact's profile and, for the account's own profile, lets the user edit and publish
 * it. The constructor picks viewing or editing mode, then LoadFromContact copies the contact's
 * fields into the tab pages. Refresh re-fetches the profile through the long-operation service and
 * feeds it back into LoadFromContact. Publish builds a new contact from the text boxes and sends
 * it with SetProfile. The avatar choice made by clicking the picture lives in imageFilename and
 * avatarChanged until publish reads it.
 */
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.TaskDialog;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI.Forms
{
    public partial class FormIMProfile : BorderlessBaseForm
    {
        /// <summary>
        /// Ids passed to the task dialog and compared against its result. NoAvatarActionButtonId
        /// matches no switch case, so choosing it changes nothing.
        /// </summary>
        const int ChangeAvatarButtonId = 100;
        const int RemoveAvatarButtonId = 101;
        const int NoAvatarActionButtonId = 102;

        readonly IIMAccount account;
        /// <summary>
        /// Null means the account's own profile. The same value goes to GetProfile on refresh and
        /// is shown in the JID field.
        /// </summary>
        readonly string uin;
        /// <summary>
        /// True only when an account was given and uin is null. It decides whether text boxes are
        /// read-only and whether clicking the picture does anything.
        /// </summary>
        readonly bool editingMode;
        /// <summary>
        /// Set when the user picks or removes an image. Publish reads it only when imageFilename is
        /// empty, and then sends an empty avatar.
        /// </summary>
        bool avatarChanged;
        /// <summary>
        /// Path of the image the user picked. Empty means no new image to upload; publish re-reads
        /// the file from this path.
        /// </summary>
        string imageFilename = string.Empty;

        /// <summary>
        /// if 'uin' == null we will try to load our own contact.
        /// </summary>
        public FormIMProfile(IIMAccount account, IContact contact, string uin = null)
        {
            // Must run first, because the code below touches designer controls such as
            // buttonPublish.
            InitializeComponent();

            this.account = account;
            this.uin = uin;

            // With no account the form stays empty: editingMode stays false and nothing is loaded.
            if (account == null)
                return;

            if (uin == null)
            {
                editingMode = true;
                buttonPublish.Visible = true;
            }
            else
            {
                editingMode = false;
            }

            // A null contact makes LoadFromContact show an error and call Close.
            LoadFromContact(contact);
        }

        /// <summary>
        /// Visits only direct children that are ControlTextBox, so labels keep their state and
        /// nested containers are not visited. The third argument is assigned straight to ReadOnly.
        /// </summary>
        void SetEnableStateForContainer(Control container, bool enable, bool enablereadonly)
        {
            foreach (Control c in container.Controls)
            {
                if (c is RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox)
                {
                    var ctl = c as RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;
                    c.Enabled = enable;
                    ctl.ReadOnly = enablereadonly;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            /* HACK! We first have to remember what size the other container has.
             This will help us in the future to set the correct size.
             */
            var otherheight = 0;

            foreach (Control c in tabSwitcher.Controls)
            {
                // Height 0 in the proposed size leaves height unconstrained, so each tab page
                // reports the height its content needs at its current width.
                otherheight = Math.Max(otherheight, c.GetPreferredSize(new Size(c.ClientSize.Width, 0)).Height);
            }

            // Grows or shrinks the form by the gap between the General tab's height and the
            // tallest page. Example: form 400, General client height 250, tallest page 300 gives
            // 400 - 250 + 300 = 450.
            Height = Height - tabGeneral.ClientSize.Height + otherheight;
            // Setting both minimum and maximum to the new height lets the user resize only the
            // width.
            MinimumSize = new Size(MinimumSize.Width, Height);
            MaximumSize = new Size(int.MaxValue, Height);
        }

        /// <summary>
        /// Disables the text boxes while the profile loads, then blocks on GetProfile inside a long
        /// operation. LoadFromContact re-enables them, or shows an error and closes if the result
        /// is null.
        /// </summary>
        void ReloadData()
        {
            SuspendLayout();
            SetEnableStateForContainer(tableLayoutPanel_General, false, !editingMode);
            SetEnableStateForContainer(tableLayoutPanel_Work, false, !editingMode);
            SetEnableStateForContainer(tableLayoutPanel_Location, false, !editingMode);
            text_AboutMe_Text.Enabled = false;
            ResumeLayout();

            IContact contact = null;

            contact = Program.LongOperationService.AwaitTaskAsLongOperation(
                Resources.UI.Forms.FormIMProfileLoadingProfile,
                ct => account.GetProfile(uin, ct));

            LoadFromContact(contact);
        }

        void LoadFromContact(IContact contact)
        {
            if (contact == null)
            {
                MessageBox.Show(this, Resources.UI.Forms.RetrievingUserProfileFailed, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Close();
                return;
            }

            SuspendLayout();
            SetEnableStateForContainer(tableLayoutPanel_General, true, !editingMode);
            SetEnableStateForContainer(tableLayoutPanel_Work, true, !editingMode);
            SetEnableStateForContainer(tableLayoutPanel_Location, true, !editingMode);
            text_AboutMe_Text.Enabled = true;
            text_AboutMe_Text.ReadOnly = !editingMode;
            text_General_JID.ReadOnly = true;

            // Null fields become empty strings so no stale text or null reaches the boxes.
            text_General_Name.Text = contact.FileAs ?? string.Empty;
            text_General_Nick.Text = contact.Name.NickName ?? string.Empty;
            // DateTime.MinValue counts as no birthday. The short date format "d" uses the current
            // culture, which matches the DateTime.TryParse used when publishing.
            text_General_Birthday.Text = contact.Birthday != DateTime.MinValue
                ? contact.Birthday.Date.ToString("d")
                : string.Empty;

            // Only the first telephone, URI and email are shown, and publish sends at most one of
            // each.
            text_General_Telephone.Text = contact.Telephones.FirstOrDefault()?.Telephone ?? string.Empty;
            text_General_Web.Text = contact.URIs.FirstOrDefault()?.Url ?? string.Empty;
            text_General_Email.Text = contact.Emails.FirstOrDefault()?.Email.Address ?? string.Empty;
            // Falls back to the account's own UserUin when viewing its own profile.
            text_General_JID.Text = uin ?? account.UserUin ?? string.Empty;

            text_Work_Company.Text = contact.Organization ?? string.Empty;
            text_Work_Department.Text = contact.Department ?? string.Empty;
            text_Work_Role.Text = contact.Title ?? string.Empty;
            text_Work_Job.Text = contact.Profession ?? string.Empty;

            // With no address the location boxes are left unchanged, so after a refresh they keep
            // their earlier text.
            var address = contact.Addresses.FirstOrDefault();
            if (address != null)
            {
                text_Location_Street.Text = address.Street ?? string.Empty;
                text_Location_City.Text = address.City ?? string.Empty;
                // The State box shows the address's County.
                text_Location_State.Text = address.County ?? string.Empty;
                text_Location_ZIP.Text = address.Zip ?? string.Empty;
                text_Location_Country.Text = address.Country ?? string.Empty;
            }

            text_AboutMe_Text.Text = contact.Description;

            pictureBox_General_Image.Image = AvatarHelper.FromData(contact.Avatar);

            // A ReadOnlyProfile capability disables publishing and all four tab pages in either
            // mode.
            bool enableEdit = !account.Capabilities.HasFlag(IMAccountCapabilities.ReadOnlyProfile);

            buttonPublish.Enabled = tabGeneral.Enabled = tabAboutMe.Enabled = tabWork.Enabled = tabLocation.Enabled = enableEdit;

            ResumeLayout();
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            ReloadData();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonPublish_Click(object sender, EventArgs e)
        {
            // Only the nickname is filled into the structured name; the other name parts are
            // empty. Role maps to Title and Job to Profession.
            var contact = new ContactComposer(ContactType.Contact)
            {
                FileAs = text_General_Name.Text,
                Name = new ContactName(
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    text_General_Nick.Text,
                    string.Empty,
                    string.Empty),
                Title = text_Work_Role.Text,
                Profession = text_Work_Job.Text,
                Description = text_AboutMe_Text.Text
            };

            // Blank or whitespace-only fields add no entry.
            if (!string.IsNullOrWhiteSpace(text_General_Telephone.Text))
            {
                contact.Telephones.Add(new ContactTelephone(string.Empty, text_General_Telephone.Text, string.Empty,
                    string.Empty, string.Empty));
            }

            if (!string.IsNullOrWhiteSpace(text_General_Web.Text))
            {
                contact.URIs.Add(new ContactHomepage(text_General_Web.Text, string.Empty, string.Empty));
            }

            // An email that MailAddress cannot parse is dropped without a message.
            if (!string.IsNullOrWhiteSpace(text_General_Email.Text) &&
                MailAddress.TryCreate(text_General_Email.Text, out var email))
            {
                contact.Emails.Add(new ContactEmail(email, string.Empty, string.Empty));
            }

            // Company and Department are set together when either one has text.
            if (!string.IsNullOrWhiteSpace(text_Work_Company.Text) ||
                !string.IsNullOrWhiteSpace(text_Work_Department.Text))
            {
                contact.Organization = text_Work_Company.Text;
                contact.Department = text_Work_Department.Text;
            }

            // One address is added when any location box has text; empty boxes go in as empty
            // strings.
            if (!string.IsNullOrWhiteSpace(text_Location_Street.Text) ||
                !string.IsNullOrWhiteSpace(text_Location_City.Text) ||
                !string.IsNullOrWhiteSpace(text_Location_State.Text) ||
                !string.IsNullOrWhiteSpace(text_Location_Country.Text) ||
                !string.IsNullOrWhiteSpace(text_Location_ZIP.Text))
            {
                contact.Addresses.Add(new ContactAddress(
                    string.Empty,
                    text_Location_Street.Text,
                    text_Location_City.Text,
                    text_Location_State.Text,
                    text_Location_Country.Text,
                    text_Location_ZIP.Text,
                    string.Empty,
                    string.Empty,
                    string.Empty));
            }

            // A birthday that does not parse is left unset.
            if (!string.IsNullOrWhiteSpace(text_General_Birthday.Text) &&
                DateTime.TryParse(text_General_Birthday.Text, out var birthday))
            {
                contact.Birthday = birthday;
            }

            if (imageFilename != string.Empty)
            {
                // Any failure while loading, scaling or encoding the image leaves Avatar unset,
                // and publishing goes on without it.
                try
                {
                    using (var avatarBitmap = new Bitmap(imageFilename))
                    {
                        const int maxSize = 128; // 128x128 for avatar

                        // Scales the longer side down to 128 and keeps the aspect ratio,
                        // truncating the other side. Example: 400x200 becomes 128x64, 100x300
                        // becomes 42x128, and a 300x300 square takes the else branch and becomes
                        // 128x128.
                        if (avatarBitmap.Width > maxSize || avatarBitmap.Height > maxSize)
                        {
                            int newwidth, newheight;

                            if (avatarBitmap.Width > avatarBitmap.Height)
                            {
                                newwidth = maxSize;
                                newheight = (int)((float)avatarBitmap.Height / avatarBitmap.Width * maxSize);
                            }
                            else
                            {
                                newheight = maxSize;
                                newwidth = (int)((float)avatarBitmap.Width / avatarBitmap.Height * maxSize);
                            }

                            using (var resizedAvatarBitmap = new Bitmap(avatarBitmap, newwidth, newheight))
                            using (var ms = new MemoryStream())
                            {
                                resizedAvatarBitmap.Save(ms, ImageFormat.Png);
                                contact.Avatar = ms.ToArray();
                            }
                        }
                        else
                        {
                            // Images already within 128x128 keep their size but are still
                            // re-encoded as PNG.
                            using (var ms = new MemoryStream())
                            {
                                avatarBitmap.Save(ms, ImageFormat.Png);
                                contact.Avatar = ms.ToArray();
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            else if (avatarChanged)
            {
                // An empty array is what publish sends for a removed avatar.
                contact.Avatar = Array.Empty<byte>();
            }

            // On success the form closes. On failure an error is shown and the form stays open, so
            // the user can try again.
            if (Program.LongOperationService.AwaitTaskAsLongOperation(
                    Resources.UI.Forms.YourProfilePublished,
                    ct => account.SetProfile(contact)))
            {
                MessageBox.Show(this, Resources.UI.Forms.YourProfilePublished,
                    Application.ProductName.EnsureNotNull(),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                Close();
            }
            else
            {
                MessageBox.Show(this, Resources.UI.Forms.PublishingYourProfileFailed,
                    Application.ProductName.EnsureNotNull(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only an OK result changes state. The picture box shows the new image at once, but
        /// nothing is uploaded until Publish.
        /// </summary>
        void LoadAvatar()
        {
            if (UIUtils.ShowChooseImageDialog(out var image, out var filename, false) == DialogResult.OK)
            {
                pictureBox_General_Image.Image = image;
                imageFilename = filename ?? string.Empty;
                avatarChanged = true;
            }
        }

        /// <summary>
        /// Does nothing outside editing mode. With an image already set it offers change, remove or
        /// no action; without one it goes straight to the image picker.
        /// </summary>
        private void pictureBox_General_Image_Click(object sender, EventArgs e)
        {
            if (!editingMode)
            {
                return;
            }

            if (pictureBox_General_Image != null && pictureBox_General_Image.Image != null)
            {
                var taskDlg = new TaskDialog
                {
                    MainIcon = MessageBoxIcon.Question,
                    MainInstruction = Resources.UI.Forms.PhotoIsAlreadySet,
                    WindowTitle = Resources.UI.Forms.AvatarAction,
                    Buttons = new[]
                    {
                        new TaskDialogButton(ChangeAvatarButtonId, Resources.UI.Forms.Change),
                        new TaskDialogButton(RemoveAvatarButtonId, Resources.UI.Forms.Remove),
                        new TaskDialogButton(NoAvatarActionButtonId, Resources.UI.Forms.NoAction)
                    }
                };

                switch (taskDlg.Show(this))
                {
                    case ChangeAvatarButtonId: // change
                        LoadAvatar();
                        break;
                    // Clears the filename and the picture and flags the change, so publish sends
                    // an empty avatar.
                    case RemoveAvatarButtonId: // delete
                        imageFilename = string.Empty;
                        pictureBox_General_Image.Image = null;
                        avatarChanged = true;
                        break;
                }
            }
            else
            {
                LoadAvatar();
            }
        }
    }
}
