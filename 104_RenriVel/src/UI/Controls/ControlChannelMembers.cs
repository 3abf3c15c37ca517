/*
 * Draws a compact channel-member strip: overlapping round avatars of the first few members, the
 * total member count, a separator line and an add-member icon. The owner sets Account and Channel.
 * The control then listens to the account's member-change event and to the channel folder's item
 * refreshes, and re-fetches the count asynchronously when either reports a change for this
 * channel. A new count triggers layout, and UpdateClientSize resizes the control to fit exactly
 * what OnPaint draws, so the two must stay in step. Avatar images are cached per contact, and the
 * tinted icon is rebuilt after theme or DPI changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Themes;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace RenriVel.UI.Controls
{
    public class ControlChannelMembers : Control
    {
        /// <summary>
        /// Rendered avatar images keyed by contact ComponentUid. Only the key is checked, so the
        /// size first requested for a contact is kept until the cache is cleared. Entries are
        /// disposed when the channel changes or the control is disposed.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, Image> avatarCache =
            new System.Collections.Generic.Dictionary<string, Image>();

        private ContactItem channel;
        private int maxAvatars;
        private int avatarSize;
        /// <summary>
        /// Background to restore when the mouse leaves; it is refreshed on mouse enter and on theme
        /// change.
        /// </summary>
        private Color defaultBackColor;
        private int avatarDistance;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Tinted add-member icon built lazily in OnPaint. It is disposed and set to null after
        /// theme or DPI changes so the next paint rebuilds it.
        /// </summary>
        private Image addUserImage;
        /// <summary>
        /// Unscaled icon size; it is scaled for DPI before layout and drawing.
        /// </summary>
        private Size addUserImageSize = new Size(20, 20);
        /// <summary>
        /// Member total shown as text, filled by UpdateAvatarsCount; it is separate from the number
        /// of avatars drawn.
        /// </summary>
        private int avatarsCount;
        private IIMAccount account;

        public ControlChannelMembers()
        {
            // Theme events are hooked only at run time and unhooked in Dispose.
            if (!UIUtils.DesignMode) {
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            }

            // Allows BackColor to carry transparency.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
        }

        [DefaultValue(3)]
        [Category("Custom")]
        [Description("Maximum number of avatars to render")]
        public int MaxAvatars
        {
            get
            {
                return maxAvatars;
            }
            set
            {
                // Each of these size settings re-measures the control only when its value actually
                // changes.
                if (maxAvatars != value)
                {
                    maxAvatars = value;
                    UpdateClientSize();
                }
            }
        }

        [DefaultValue(24)]
        [Category("Custom")]
        [Description("Avatar size")]
        public int AvatarSize
        {
            get
            {
                return avatarSize;
            }
            set
            {
                if (avatarSize != value)
                {
                    avatarSize = value;
                    UpdateClientSize();
                }
            }
        }

        [DefaultValue(15)]
        [Category("Custom")]
        [Description("Avatar distance")]
        public int AvatarDistance
        {
            get
            {
                return avatarDistance;
            }
            set
            {
                if (avatarDistance != value)
                {
                    avatarDistance = value;
                    UpdateClientSize();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IIMAccount Account
        {
            get
            {
                return account;
            }
            set
            {
                // Moves the member-change subscription from the old account to the new one. The
                // count is not re-fetched here, only when Channel is set or an event arrives.
                if (account != value)
                {
                    if (account != null)
                    {
                        account.ChannelMembersChanged -= Account_ChannelMembersChanged;
                    }
                    account = value;

                    if (account != null)
                    {
                        account.ChannelMembersChanged += Account_ChannelMembersChanged;
                    }
                }
            }
        }

        private SizeF ScaleFactor
        {
            get
            {
                return ScaleUtils.GetScaleFactor(this);
            }
        }

        /// <summary>
        /// Horizontal step between avatar left edges, scaled by the horizontal DPI factor; for
        /// example, 15 at a factor of 1.5 gives 22.
        /// </summary>
        private int AvatarDistanceDpi
        {
            get
            {
                return (int)(ScaleFactor.Width * AvatarDistance);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContactItem Channel
        {
            get
            {
                return channel;
            }
            set
            {
                // Switching channels unhooks the old folder's refresh event, drops every cached
                // avatar and hooks the new folder. It then starts an unawaited count fetch and
                // resizes for the members now known.
                if (channel != value)
                {
                    if (channel != null)
                    {
                        channel.Folder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
                    }

                    ClearAvatarCache();

                    if (value != null)
                    {
                        value.Folder.ContactItems.RefreshItems += ContactItems_RefreshItems;
                    }
                    channel = value;

                    UpdateAvatarsCount();
                    UpdateClientSize();
                }
            }
        }

        private void ContactItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ContactItem> e)
        {
            // Reacts only when the refreshed items include this channel and one of the changed
            // properties is sendCount or homePages; the recount is handed to SafeBeginInvoke.
            if (e.Items.FirstOrDefault(c => c.ComponentUid == channel?.ComponentUid) != null)
            {
                if (e.PropertyNames.Contains("sendCount") || e.PropertyNames.Contains("homePages"))
                {
                    this.SafeBeginInvoke(async () => await UpdateAvatarsCount());
                }
            }
        }

        private void Account_ChannelMembersChanged(object sender, IMChannelMembersChangedEventArgs e)
        {
            // The check runs inside the invoked delegate, so it reads Account and Channel as they
            // are at that time. Events for other accounts, or for channels with a different
            // primary IM Uin, are ignored.
            this.SafeBeginInvoke(async () => {
                if (e.Account == Account && e.Channel?.PrimaryIM?.Uin == Channel?.PrimaryIM?.Uin) 
                {
                    await UpdateAvatarsCount();
                }
            });
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Unhooks every event this control subscribed to, so the theme manager, account and
            // folder no longer reference it, then disposes the cached avatars.
            if (disposing)
            {
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
                if (account != null) {
                    account.ChannelMembersChanged -= Account_ChannelMembersChanged;
                }
                if (channel != null) 
                {
                    channel.Folder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
                }
                ClearAvatarCache();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes every cached image before clearing, since the cache owns them.
        /// </summary>
        private void ClearAvatarCache()
        {
            foreach (var a in avatarCache)
            {
                a.Value.Dispose();
            }
            avatarCache.Clear();
        }

        /// <summary>
        /// Drops the icon so it is retinted and reapplies the theme. Once the main form exists, it
        /// also takes the form background as both the current and the saved back color.
        /// </summary>
        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            addUserImage?.Dispose();
            addUserImage = null;

            Themes.ThemeSetter.SetThemeForControl(this);

            if (RenriVel.Program.Context.MainForm != null)
            {
                this.defaultBackColor = ThemeManager.Instance.GetActiveTheme(this).FormBackground;
                BackColor = defaultBackColor;
            }
            Invalidate();
        }
        
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            UpdateClientSize();
        }
        
        /// <summary>
        /// Fetches the member total from the account and then forces layout, which runs
        /// UpdateClientSize so the control resizes for the new number text. Does nothing until both
        /// Account and Channel are set.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateAvatarsCount()
        {
            if (Account is not null && Channel is not null)
            {
                avatarsCount = await Account.GetChannelMembersCount(Channel);
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Sets the client size from the same pieces OnPaint draws, from left to right.
        /// </summary>
        private void UpdateClientSize()
        {  
            // Counts the members that resolve to a contact, at most MaxAvatars; with no account or
            // channel this is zero.
            var avatarCount = Enumerable.Count(GetMembers(MaxAvatars));
            var memberCountSize = TextRenderer.MeasureText(avatarsCount.ToString(), Font);

            // Left part: padding plus one, one avatar step per avatar, 10 before the count and 5
            // after it. Example with no padding, 3 avatars, a step of 15 and count text 12 wide: 1
            // + 45 + 10 + 12 + 5 = 73.
            var leftSideWidth = this.Padding.Left + 1 + (avatarCount * AvatarDistanceDpi) + 10 + memberCountSize.Width + 5;
            // Right part: 5 after the separator plus the scaled icon. At 100% scale with no
            // padding that is 25, for a total width of 98 in the example.
            var rightSideWidth = 5 + ScaleUtils.Scale(this, addUserImageSize.Width) + Padding.Right;
            var heightPadding = Math.Max(memberCountSize.Height, ScaleUtils.Scale(this, addUserImageSize.Height));

            var width = leftSideWidth + rightSideWidth;
            // Height fits the taller of the unscaled AvatarSize and the text or icon height, plus
            // vertical padding and 4.
            var height = Math.Max(AvatarSize, heightPadding) + Padding.Top + Padding.Bottom + 4;

            SetClientSizeCore(width, height);
            Invalidate();
        }

        /// <summary>
        /// After a DPI change the cached icon is at the old size, so it is dropped and the control
        /// is resized.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            addUserImage?.Dispose();
            addUserImage = null;
            UpdateClientSize();

            base.OnDpiChangedAfterParent(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // In the designer no theme is read, so ForeColor and a radius of 5 are used; at run
            // time the theme supplies the line color and corner radius.
            var borderColor = ForeColor;
            var borderWidth = 5;

            if (!UIUtils.DesignMode)
            {
                var theme = ThemeManager.Instance.GetActiveTheme(this);
                borderColor = theme.DarkLine;
                borderWidth = theme.RoundedCornersRadius;
            }

            using (var p = new Pen(borderColor))
            using (var backgroundBrush = new SolidBrush(BackColor))
            {
                const int padding = 2;
                var left = Padding.Left + 1;

                // Content is drawn only once both Account and Channel are set, or in the designer;
                // otherwise only base painting runs.
                if ((Account is not null && Channel is not null) || UIUtils.DesignMode)
                {
                    CommonPaintUtils.DrawControlBorder(pe.Graphics, this, borderWidth, BorderStyle.FixedSingle, () => base.OnPaintBackground(pe));

                    var avatarSize = ScaleUtils.Scale(ScaleFactor, new Size(AvatarSize, AvatarSize));

                    // Draw avatars to left side of the control
                    var oldsmoothing = pe.Graphics.SmoothingMode;
                    pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    foreach (var member in GetMembers(MaxAvatars))
                    {
                        var avatar = GetAvatar(member, avatarSize);
                        int top = GetCenter(avatarSize.Height);

                        // A background-colored disc 2 pixels wider on each side is painted under
                        // each avatar. Because the step can be smaller than the avatar, this draws
                        // a ring where each avatar overlaps the one before it.
                        pe.Graphics.FillEllipse(backgroundBrush, left - padding, top - padding, avatarSize.Width + padding*2, avatarSize.Height + padding*2);
                        AvatarPaintUtils.DrawAvatar(pe.Graphics, avatar, new Rectangle(new Point(left, top), avatarSize));

                        // Moves by the DPI-scaled step, not by the avatar width, which is what
                        // makes the avatars overlap.
                        left += AvatarDistanceDpi;
                    }

                    pe.Graphics.SmoothingMode = oldsmoothing;

                    left += 10;

                    // Draw channel member count
                    var memberCountString = avatarsCount.ToString();
                    var memberCountSize = TextRenderer.MeasureText(memberCountString, Font);
                    var topMemberCount = GetCenter(memberCountSize.Height);
                    TextRenderer.DrawText(pe.Graphics, memberCountString, Font, new Point(left, topMemberCount), ForeColor);
                    left += memberCountSize.Width + 5;

                    // Draw line to separate members count and add member button
                    var linex = left;
                    // The separator sits 5 pixels after the count text and runs from the top to
                    // two pixels above the bottom.
                    pe.Graphics.DrawLine(p, linex, 0, linex, ClientSize.Height - 2);

                    left += 5;

                    // Draw "Add Member" button
                    var addUserImageSize = ScaleUtils.Scale(ScaleFactor, this.addUserImageSize);
                    if (addUserImage is null)
                    {
                        var img = MultiResImageResources.NewContact.GetSuitableImageForSize(pe.Graphics, addUserImageSize, false);
                        addUserImage = CommonPaintUtils.MakeTintedImage(img, ThemeManager.Instance.GetActiveTheme(this).ChatAddMemberIconColor);
                    }

                    // The icon is centred in the area from the separator to the right edge.
                    // Example: width 98 and a separator at 68 give a 30-pixel area, so a 20-pixel
                    // icon starts at 68 + 15 - 10 = 73.
                    var r = new Rectangle(linex, 0, base.Width - linex, base.Height);
                    int x = (int)(r.Left + (r.Width / 2.0) - (addUserImageSize.Width / 2.0));
                    int y = (int)(r.Top + (r.Height / 2.0) - (addUserImageSize.Height / 2.0));

                    var imgrect = new Rectangle(new Point(x, y), addUserImageSize);
                    pe.Graphics.DrawImage(addUserImage, imgrect);
                }
                base.OnPaint(pe);
            }
        }

        /// <summary>
        /// Lazily yields the contacts for the channel's first limit URIs, looking up each URL as a
        /// ComponentUid in the account's first contact home set. URIs with no matching contact are
        /// skipped, so fewer than limit may come back. Nothing is returned without an account, a
        /// channel or a home set, and each enumeration repeats the lookups.
        /// </summary>
        private IEnumerable<IContact> GetMembers(int limit)
        {
            if (Account is not null)
            {
                if (Channel is null)
                {
                    yield break;
                }
                var contactHomesets = Account.GetHomeSet(FolderType.Contact);
                var contactHomeset = contactHomesets.FirstOrDefault();
                if (contactHomeset is null)
                {
                    yield break;
                }
                foreach (var channelMember in Channel.URIs.Take(limit))
                {
                    var member = contactHomeset.ContactItems.FindItemByComponentUid(channelMember.Url);
                    if (member is not null)
                    {
                        yield return member;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the top offset that centres an item of the given height inside the client area,
        /// less padding and a one-pixel inset on each side. Example: client height 32, no padding,
        /// height 24: (30 / 2) - 12 + 1 = 4.
        /// </summary>
        private int GetCenter(int height)
        {
            var top = this.Padding.Top + 1;
            var bottom = this.Padding.Bottom + 1;

            return ((this.ClientSize.Height - top - bottom) / 2) - (height / 2) + top;
        }

        /// <summary>
        /// Returns the cached image when there is one. Otherwise it renders the contact's chat
        /// avatar at the requested size and caches the result; the using block disposes only the
        /// helper object.
        /// </summary>
        private Image GetAvatar(IContact contact, Size size)
        {
            if (avatarCache.TryGetValue(contact.ComponentUid, out var img))
            {
                return img;
            }

            using (var contactAvatar = AvatarHelper.GetChatAvatar(contact))
            {
                var avatar = contactAvatar.GetImage(size);
                avatarCache[contact.ComponentUid] = avatar;
                return avatar;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Saves the current color before the hover color is applied, so leaving restores it;
            // the hover color is used only while a channel is set.
            defaultBackColor = BackColor;
            if (Channel is not null)
            {
                BackColor = ThemeManager.Instance.GetActiveTheme(this).ButtonColors.ButtonHoverBackColor;
            }
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackColor = defaultBackColor;
            Invalidate();
            base.OnMouseLeave(e);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
