/*
 * Fills the balloon with details of a contact item owned by an IM account, and sizes the balloon
 * to match. SetValue resolves the contact's online status through GetStatus, then sets the name,
 * status, status text, emoji, e-mail, mobile and local time, showing or hiding each row. The
 * contact is stored in the avatar panel's Tag so its Paint handler can draw the avatar later.
 * GetPreferredSize reads the same contact from Value and adds one row height per row, using the
 * same show conditions as SetValue, so a change to a condition in one method needs the same change
 * in the other.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Emoji.Slack;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.IM;
using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.IM;

namespace RenriVel.UI.Controls.DetailControls
{
    public partial class ControlBalloonDetailMember : ControlBalloonDetail
    {
        /// <summary>
        /// Unscaled width; GetPreferredSize passes it through ScaleUtils.Scale for the current DPI.
        /// </summary>
        public static int PreferredWidth
        {
            get { return 300; }
        }

        public static int PreferredHeight
        {
            get { return 260; }
        }

        public ControlBalloonDetailMember()
        {
            InitializeComponent();

            // The avatar is drawn by hand in this handler instead of by a child control.
            borderPanelAvatar.Paint += BorderPanelAvatar_Paint;
            buttonCopyEmail.Image = Resources_MultiResImages.Copy_16;
            buttonCopyMobile.Image = Resources_MultiResImages.Copy_16;
            // Set after InitializeComponent so this size replaces the one applied from resources.
            borderPanelAvatar.Size = AvatarHelper.StandardAvatarSize;
        }

        public override void SetValue(object value)
        {
            base.SetValue(value);

            if (value is ContactItem contact)
            {
                if (contact.Folder.Account is IIMAccount account)
                {
                    var status = GetStatus(account, contact);
                    // A snoozed status becomes Snooze only when the account has the Snooze4Hours
                    // capability; otherwise the plain status is shown even while snoozed.
                    var onlineStatus = (status.Snoozed && account.Capabilities.HasFlag(IMAccountCapabilities.Snooze4Hours))
                        ? OnlineStatus.Snooze
                        : status.Status;

                    // The status icon and text appear only for a primary IM of type IM that is not
                    // offline.
                    bool isIMContact = contact.PrimaryIM != null && contact.PrimaryIM.ContactType == IMContactType.IM;
                    bool showStatus = isIMContact && onlineStatus != OnlineStatus.Offline;
                    bool isTelegram = account.Capabilities.HasFlag(IMAccountCapabilities.ShowUserIds);

                    labelContactName.Text = contact.Caption;
                    labelStatus.Visible = showStatus || isTelegram;
                    // Accounts with ShowUserIds show the contact's Uin in place of the
                    // status text, and the label stays visible even when the contact is offline.
                    labelStatus.Text = isTelegram ? contact.PrimaryIM?.Uin : OnlineStatusLocalizer.Instance.GetLocalizedOnlineStatus(onlineStatus);
                    labelStatus.ForeColor = OnlineStatusManager.GetOnlineStatusColor(onlineStatus);
                    pictureBoxStatus.Visible = showStatus;
                    pictureBoxStatus.ImageList = OnlineStatusManager.GetOnlineStatusImageList(onlineStatus);

                    // E-mail
                    labelEmail.Text = contact.PrimaryEmailAddress;

                    // Mobile
                    labelMobile.Text = contact.MobilePhone;
                    // BorderPanelAvatar_Paint reads this Tag; the Invalidate at the end of this
                    // block repaints with the new contact.
                    borderPanelAvatar.Tag = contact;
                    labelStatusText.Visible = !string.IsNullOrEmpty(status.Text);
                    labelStatusText.Text = status.Text;

                    // Strips colons from both ends, so ":smile:" becomes "smile"; a null Emoji
                    // stays null.
                    string emojiString = status.Emoji?.Trim(':');
                    // A built-in Slack emoji is tried first, then the account's custom emoji with
                    // the same short name; a built-in image is rendered at 20 pixels scaled for
                    // DPI.
                    SlackEmojiParser.SlackEmoji emoji = SlackEmojiParser.Instance.GetEmojiByShortName(emojiString);
                    Image img = null;

                    if (emoji != null)
                    {
                        img = EmojiRenderer.Instance.GetEmojiImage(emoji.ToString(), ScaleUtils.Scale(this, 20));
                    }
                    else if (!string.IsNullOrEmpty(emojiString) && account.CustomEmoji.ContainsKey(emojiString))
                    {
                        img = InternetProtocol.ImageProtocol.GetImage(emojiString);
                    }

                    pictureBoxEmoji.Anchor = AnchorStyles.None;
                    // Visibility follows status.Emoji, not whether an image was found, so an
                    // unknown name leaves the box visible with a null image.
                    pictureBoxEmoji.Visible = !string.IsNullOrEmpty(status.Emoji);
                    pictureBoxEmoji.Image = img;

                    // The row is shown only when an address string exists and the parsed address
                    // differs from MailAddress.Invalid.
                    bool showEmail = !string.IsNullOrEmpty(contact.PrimaryEmailAddress) && contact.PrimaryEmail?.Email.Address != MailAddress.Invalid.Address;
                    labelEmail.Visible = showEmail;
                    labelEmailTitle.Visible = showEmail;
                    buttonCopyEmail.Visible = showEmail;
                    bool showMobile = !string.IsNullOrEmpty(contact.MobilePhone);
                    labelMobile.Visible = showMobile;
                    labelMobileTitle.Visible = showMobile;
                    buttonCopyMobile.Visible = showMobile;
                    var timeZone = contact.PrimaryIM.EnsureNotNull().TimeZone;
                    var showTimeZone = timeZone != null;
                    labelLocalTime.Visible = showTimeZone;
                    labelLocalTimeTitle.Visible = showTimeZone;

                    if (timeZone != null)
                    {
                        // Converts the current time once, at SetValue; the label does not update
                        // afterwards.
                        labelLocalTime.Text = TimeZoneInfo
                            .ConvertTime(DateTime.Now, timeZone)
                            .ToShortTimeString();
                    }

                    borderPanelAvatar.Invalidate();
                }
            }

        }

        /// <summary>
        /// When Uin differs from SpecificUin, looks up the contact with SpecificUin in the first
        /// contact home set and reads status from its primary IM; if none is found, the original IM
        /// is kept.
        /// </summary>
        private ExtendedOnlineStatus GetStatus(IIMAccount account, ContactItem contact)
        {
            ContactIM im = contact.PrimaryIM.EnsureNotNull();
            if (im.Uin != im.SpecificUin)
            {
                var metaContact = account.GetHomeSet(FolderType.Contact).First()
                    .ContactItems.FindItemByUniqueId(im.SpecificUin);

                if (metaContact != null)
                    im = metaContact.PrimaryIM.EnsureNotNull();
            }

            return account.GetUinOnlineStatus(im);
        }

        /// <summary>
        /// Starts from the fixed height of the header table plus padding and margins, then adds
        /// rows. Example: with a title 20 high plus margin 6, a value 18 plus 6 and a button 22
        /// plus 4, the e-mail row adds 26.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var result = Padding.Vertical + tableLayoutPanelEx3.Margin.Vertical + tableLayoutPanelEx2.Height + tableLayoutPanelEx2.Margin.Vertical +
                tableLayoutPanelExMain.Margin.Vertical;

            if (Value is ContactItem contact)
            {
                if (!string.IsNullOrEmpty(contact.PrimaryEmailAddress))
                {
                    if (contact.PrimaryEmail?.Email.Address != MailAddress.Invalid.Address)
                    {
                        result += GetRowHeight(labelEmailTitle, labelEmail, buttonCopyEmail);
                    }
                }
                if (!string.IsNullOrEmpty(contact.MobilePhone))
                {
                    result += GetRowHeight(labelMobileTitle, labelMobile, buttonCopyMobile);
                }
                if (contact.PrimaryIM.EnsureNotNull().TimeZone != null)
                {
                    result += GetRowHeight(labelLocalTimeTitle, labelLocalTime, null);
                }
            }

            return new Size(ScaleUtils.Scale(this, PreferredWidth), result);
        }

        /// <summary>
        /// Draws a square avatar at the clip's top-left corner with side equal to the smaller clip
        /// dimension; a 40x36 clip gives a 36x36 avatar. The UIAvatar and its image are both
        /// disposed right after drawing.
        /// </summary>
        private void BorderPanelAvatar_Paint(object sender, PaintEventArgs e)
        {
            if (borderPanelAvatar.Tag is ContactItem contact)
            {
                // Draw avatar
                int avatarSizeMin = Math.Min(e.ClipRectangle.Width, e.ClipRectangle.Height);
                var avatar = new Size(avatarSizeMin, avatarSizeMin);
                var avatarRect = new Rectangle(e.ClipRectangle.Location, avatar);
                using (UIAvatar uiAvatar = AvatarHelper.GetChatAvatar(contact))
                using (Image avatarImage = uiAvatar.GetImage(avatar))
                    AvatarPaintUtils.DrawAvatar(e.Graphics, avatarImage, avatarRect, 
                        new Rectangle(0, 0, avatar.Width, avatar.Height));
            }
        }

        private void slimSplitter1_Paint(object sender, PaintEventArgs e)
        {
            // The separator line is drawn only when at least one detail row below it is visible,
            // in the active theme's LightLine colour.
            if (labelEmail.Visible || labelLocalTime.Visible || labelMobile.Visible)
            {
                using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
                {
                    e.Graphics.DrawLine(pen, 0, 0, e.ClipRectangle.Width, 0);
                }
            }
        }

        /// <summary>
        /// Copies the label text, which SetValue filled with the contact's primary e-mail address.
        /// </summary>
        private void buttonCopyEmail_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(labelEmail.Text);
        }

        /// <summary>
        /// Copies the label text, which SetValue filled with the contact's mobile phone.
        /// </summary>
        private void buttonCopyMobile_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(labelMobile.Text);
        }

        /// <summary>
        /// Returns the tallest control height in a row, each height including its vertical margin;
        /// a null third control counts as 0, while the first two must not be null.
        /// </summary>
        internal static int GetRowHeight(Control control1, Control control2, Control control3)
        {
            int height1 = control1.Height + control1.Margin.Vertical;
            int height2 = control2.Height + control2.Margin.Vertical;
            int height3 = control3 == null ? 0 : control3.Height + control3.Margin.Vertical;
            return System.Math.Max(System.Math.Max(height1, height2), height3);
        }
    }
}
