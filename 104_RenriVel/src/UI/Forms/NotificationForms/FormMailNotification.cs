/*
 * Shows incoming-mail popups on top of the generic notification form. Each displayed notification
 * is either a single MailItem or a NewMailsCount summary. A MailItem shows the sender as title,
 * the subject as content, an avatar and up to five action buttons, with the subject prefixed when
 * the mail was ever snoozed. Clicking an action button raises MailNotificationAction, after a
 * confirmation when the action deletes. Previous/next buttons and a counter label show only when
 * more than one notification is queued. The avatar image is replaced when the avatar manager
 * reports a new image for the shown sender; that subscription is added on handle creation and
 * removed on dispose.
 */
using RenriVel.Accounts;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail.Notifications;
using RenriVel.UI.Notifications;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Strings = RenriVel.Resources.UI.Notifications;

namespace RenriVel.UI.Forms.NotificationForms
{
    public class FormMailNotification : FormGenericNotification
    {
        public delegate void MailNotificationActionEventHandler(object sender, MailNotificationActionEventArgs e);
        /// <summary>
        /// Event payload for a clicked action button: the notification that was on screen and the
        /// action stored in the button's Tag.
        /// </summary>
        public class MailNotificationActionEventArgs : EventArgs
        {
            public MailNotificationActionEventArgs(Notification notification, MailNotificationAction action)
            {
                Notification = notification;
                Action = action;
            }

            public Notification Notification { get; }
            public MailNotificationAction Action { get; }

            /// <summary>
            /// Direct cast: null when Notification or its Item is null, InvalidCastException when
            /// Item is another type.
            /// </summary>
            public MailItem MailItem => (MailItem)Notification?.Item;
        }

        public event MailNotificationActionEventHandler MailNotificationAction;

        private readonly DesktopAvatarManager avatarManager;

        ControlToolStripButton button_action0;
        ControlToolStripButton button_action1;
        ControlToolStripButton button_action2;
        ControlToolStripButton button_action3;
        ControlToolStripButton button_action4;
        /// <summary>
        /// Ordered so that index i holds the button for the i-th action, which caps the visible
        /// actions at five.
        /// </summary>
        ControlToolStripButton[] actionButtons;
        ControlToolStripButton button_Previous;
        ControlToolStripButton button_Next;
        TableLayoutPanelEx tableLayoutPanel1;
        LabelEx lblCount;

        /// <summary>
        /// True only while a delete confirmation is open in MailAction, so the popup stays up
        /// during the dialog.
        /// </summary>
        bool suppressFadeout;

        readonly Size avatarSize;

        public MailItem CurrentMailItemNotification => CurrentNotification?.Item as MailItem;

        /// <summary>
        /// Uses the account named by the mail item's AccountId and falls back to the base account
        /// when the item is not mail or no account has that id.
        /// </summary>
        public override IAccount CurrentNotificationAccount
        {
            get
            {
                var notification = CurrentNotification;
                if (notification?.Item is MailItem mailItem && Program.AccountManager
                        .GetAccountById(mailItem.AccountId) is { } account)
                    return account;
                return base.CurrentNotificationAccount;
            }
        }

        protected override bool CanConfigureAccountNotificationSettings => true;

        protected override bool SuppressFadeout => base.SuppressFadeout || suppressFadeout;

        protected override string NotificationDisplayName => Strings.IncomingMail;

        RenriVel.Common.UI.ImageList.ImageList flagImageList1 = new RenriVel.Common.UI.ImageList.ImageList();
        RenriVel.Common.UI.ImageList.ImageList flagImageList2 = new RenriVel.Common.UI.ImageList.ImageList();

        /// <summary>
        /// OnLayout can run during InitializeComponent. Until this is set, it leaves contentRect
        /// alone.
        /// </summary>
        bool loaded;

        public FormMailNotification()
        {
            avatarManager = Program.AvatarManager;
            InitializeComponent();

            // Must follow InitializeComponent, which creates the buttons; before that these fields
            // are null.
            actionButtons = new[] { button_action0, button_action1, button_action2, button_action3, button_action4 };
            if (!UIUtils.DesignMode)
            {
                button_Next.ImageList = ImageResources.ArrowRightGray;
                button_Next.MouseOverImageList = ImageResources.ArrowRight;
                button_Previous.ImageList = ImageResources.ArrowLeftGray;
                button_Previous.MouseOverImageList = ImageResources.ArrowLeft;
                // On a dark notification background the arrow images are always inverted.
                if (ThemeManager.Instance.GetActiveTheme(this).NotificationWindowBackgroundEnd.IsDarkColor())
                {
                    button_Next.AllowImageInvert = button_Previous.AllowImageInvert = true;
                    button_Next.ImageInvertBehavior = button_Previous.ImageInvertBehavior = ImageInvertBehavior.Always;
                }

                foreach (var actionButton in actionButtons)
                {
                    actionButton.AllowImageInvert = true;
                    actionButton.ForeColor = Color.FromArgb(180, 180, 180);
                }

                lblCount.ForeColor = BackColor.IsDarkColor() ? Color.FromArgb(180, 180, 180) : Color.FromArgb(100, 100, 100);
            }
            loaded = true;

            // Minimum height is the header, two text lines plus 2px, the button row and the
            // padding. For example, 30 + 2*15 + 2 + 24 + 10 = 96.
            Height = Math.Max(Height,
                HeaderHeight + 2 * Font.Height + 2 + button_Next.Height + Padding.Vertical);
            avatarSize = new Size(ImageHeight, ImageHeight);

            // Gray list for unflagged, coloured list for flagged; see setFlagImage.
            flagImageList1 = MultiResImageResources.FlagGray;
            flagImageList2 = MultiResImageResources.Flag;
            updateBackgroundBitmap();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            if (!UIUtils.DesignMode)
            {
                avatarManager.AvatarUpdated += AvatarManager_AvatarUpdated;
            }

            base.OnHandleCreated(e);
        }

        protected override void Dispose(bool shouldDisposeManagedObjects)
        {
            if (!UIUtils.DesignMode)
            {
                avatarManager.AvatarUpdated -= AvatarManager_AvatarUpdated;
            }

            base.Dispose(shouldDisposeManagedObjects);
        }

        /// <summary>
        /// Returns early when there is no handle or the form is disposed. Disposal is checked again
        /// inside SafeInvoke because the form may close in between. ObjectDisposedException and
        /// InvalidOperationException from a closing form are swallowed.
        /// </summary>
        private void AvatarManager_AvatarUpdated(object sender, AvatarUpdatedEventArgs e)
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            try
            {
                this.SafeInvoke(() =>
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    string email = CurrentMailItemNotification?.Envelope.From?.Address;
                    if (email != null && e.Emails.Contains(email))
                    {
                        // The downloaded avatar is disposed once its round image has been taken.
                        using var avatar = UIAvatar.FromDownloadedAvatar(email, e);
                        Image = avatar.GetRoundImage(avatarSize);
                        Invalidate();
                    }
                });
            }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        [MemberNotNull(
            nameof(button_action1), nameof(button_action2), nameof(button_action3),
            nameof(button_action4), nameof(button_action0),
            nameof(button_Previous), nameof(button_Next), nameof(tableLayoutPanel1), nameof(lblCount))]
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMailNotification));
            button_action0 = new ControlToolStripButton();
            button_action1 = new ControlToolStripButton();
            button_action2 = new ControlToolStripButton();
            button_action3 = new ControlToolStripButton();
            button_action4 = new ControlToolStripButton();
            button_Previous = new ControlToolStripButton();
            button_Next = new ControlToolStripButton();
            tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            lblCount = new RenriVel.Common.UI.Controls.LabelEx();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // button_action0
            // 
            resources.ApplyResources(button_action0, "button_action0");
            button_action0.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_action0.Name = "button_Reply";
            button_action0.Style = ButtonDisplayStyle.Vertical;
            button_action0.Click += MailAction;
            // 
            // button_action1
            // 
            resources.ApplyResources(button_action1, "button_action1");
            button_action1.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_action1.Name = "button_Flag";
            button_action1.Style = ButtonDisplayStyle.Vertical;
            button_action1.Click += MailAction;
            // 
            // button_action2
            // 
            resources.ApplyResources(button_action2, "button_action2");
            button_action2.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_action2.Name = "button_Delete";
            button_action2.Style = ButtonDisplayStyle.Vertical;
            button_action2.Click += MailAction;
            // 
            // button_action3
            // 
            resources.ApplyResources(button_action3, "button_action3");
            button_action3.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_action3.Name = "button_action3";
            button_action3.Style = ButtonDisplayStyle.Vertical;
            button_action3.Click += MailAction;
            // 
            // button_action4
            // 
            resources.ApplyResources(button_action4, "button_action4");
            button_action4.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_action4.Name = "button_action4";
            button_action4.Style = ButtonDisplayStyle.Vertical;
            button_action4.Click += MailAction;
            // 
            // button_Previous
            // 
            resources.ApplyResources(button_Previous, "button_Previous");
            button_Previous.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_Previous.Name = "button_Previous";
            button_Previous.Style = ButtonDisplayStyle.Image;
            button_Previous.Click += button_Previous_Click;
            // 
            // button_Next
            // 
            resources.ApplyResources(button_Next, "button_Next");
            button_Next.ColorStyle = Common.UI.Controls.ControlToolStrip.Colors.ColorStyle.Blue;
            button_Next.Name = "button_Next";
            button_Next.Style = ButtonDisplayStyle.Image;
            button_Next.Click += button_Next_Click;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.BackColor = Color.Transparent;
            tableLayoutPanel1.Controls.Add(button_Previous, 0, 0);
            tableLayoutPanel1.Controls.Add(lblCount, 1, 0);
            tableLayoutPanel1.Controls.Add(button_Next, 2, 0);
            tableLayoutPanel1.Controls.Add(button_action0, 4, 0);
            tableLayoutPanel1.Controls.Add(button_action1, 5, 0);
            tableLayoutPanel1.Controls.Add(button_action2, 6, 0);
            tableLayoutPanel1.Controls.Add(button_action3, 7, 0);
            tableLayoutPanel1.Controls.Add(button_action4, 8, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblCount
            // 
            resources.ApplyResources(lblCount, "lblCount");
            lblCount.Name = "lblCount";
            // 
            // FormMailNotification
            // 
            AutoHeight = false;
            resources.ApplyResources(this, "$this");
            Controls.Add(tableLayoutPanel1);
            HandCursorOverText = true;
            Name = "FormMailNotification";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        void button_Previous_Click(object sender, EventArgs e)
        {
            showPreviousNotification();
        }

        void button_Next_Click(object sender, EventArgs e)
        {
            showNextNotification();
        }

        protected override void menu_customizeNotificationsForAccount_Click(object sender, EventArgs e)
        {
            UISettingsManager.ShowMailSettingsOnNotifications(CurrentNotificationAccount);
        }

        protected override void menu_CustomizeNotifications_Click(object sender, EventArgs e)
        {
            UISettingsManager.ShowMailSettingsOnNotifications(null);
        }

        /// <summary>
        /// Hides and untags every button first, so buttons unused by this notification carry no
        /// stale action. If the item is neither mail nor a count, the method returns before
        /// updating the counter or calling base.
        /// </summary>
        protected override void OnDisplayedNotificationChanged(EventArgs e)
        {
            foreach (ControlToolStripButton actionButton in actionButtons)
            {
                actionButton.Tag = null;
                actionButton.Hide();
            }

            var mailItem = CurrentNotification?.Item as MailItem;
            if (mailItem is not null)
            {
                // Actions attached to the notification win; otherwise the handler's current
                // actions are used.
                var mailNotificationActions = (CurrentNotification as MailNotification)?.NotificationActions ?? RenriVel.UI.Notifications.Notifier.Instance.MailNotificationHandler.CurrentActions;

                var address = mailItem.Envelope.From;
                // Prefers contacts with a caption, then contacts with an avatar. For example, A
                // has only an avatar and B has only a caption: B is chosen.
                var bestMatch = Program.AccountManager.FindContactByEmailAndDisplayName(address.Address, address.Name)
                    .OrderBy(ci => ci.BaseCaption is null ? 1 : 0)
                    .ThenBy(ci => ci.Avatar is null ? 1 : 0)
                    .FirstOrDefault();
                // Title falls back in order: the contact caption (only when ShowNameFromContact is
                // on), the sender name if not blank, then the address. A name of "  " therefore
                // yields the address.
                Title = (Program.Settings.ShowNameFromContact ? bestMatch?.BaseCaption : null)
                        ?? (address.Name.Trim().Length > 0
                            ? address.Name
                            : address.Address);
                Content = "";
                if (mailItem is { EverSnoozed: true })
                {
                    Content += Strings.SnoozedMailSubjectPrefix + " ";
                }

                Content += string.IsNullOrEmpty(mailItem.Envelope.Subject.Trim()) ? RenriVel.Resources.UI.Controls_base.NoSubject : mailItem.Envelope.Subject;
                // Pairs each of the first five actions with its button index.
                foreach (var (action, i) in mailNotificationActions.Take(actionButtons.Length).WithIndex())
                {
                    var actionButton = actionButtons[i];
                    // The other actions are passed along when computing the short title.
                    actionButton.Text = action.GetShortButtonTitle(mailNotificationActions.Where(a => a != action));
                    actionButton.ToolTipText = action.FullTitle;
                    actionButton.Tag = action;

                    var hasImage = false;
                    // The Flag action shows an image for the mail's current flag state instead of
                    // the handler's image list.
                    if (action is SimpleMailNotificationAction { Name: "Flag" })
                    {
                        hasImage = true;
                        setFlagImage(actionButton);
                        actionButton.AllowImageInvert = false;
                    }
                    else
                    {
                        actionButton.AllowImageInvert = true;
                        actionButton.ImageInvertBehavior = ImageInvertBehavior.Always;
                        var img = MailNotificationHandler.GetNotificationButtonImageListForAction(action);

                        actionButton.ImageList = img;
                        hasImage = img is not null;
                    }

                    // Image-only when the action has an image and no other action shares its name.
                    // With duplicate names, for example two "Move" actions, image plus text is
                    // used so the buttons differ. Text-only when there is no image.
                    if (hasImage && mailNotificationActions.Count(a => a.Name == action.Name) == 1)
                    {
                        actionButton.Style = ButtonDisplayStyle.Image;
                    }
                    else if (hasImage)
                    {
                        actionButton.Style = ButtonDisplayStyle.Vertical;
                    }
                    else
                    {
                        actionButton.Style = ButtonDisplayStyle.Text;
                    }

                    actionButton.Show();
                }

                // Uses the contact or sender avatar, with fallback, while notifications are
                // queued; otherwise the default avatar.
                if (notifications.Count > 0)
                {
                    using var avatar = AvatarHelper.GetAvatarWithFallback(bestMatch, address.Address, avatarManager, address.Name);
                    Image = avatar.GetRoundImage(avatarSize);
                }
                else
                {
                    using var avatar = UIAvatar.Default;
                    Image = avatar.GetRoundImage(avatarSize);
                }
            }
            else if (CurrentNotification is { } notification && notification.Item is NewMailsCount newMailsCount)
            {
                int count = newMailsCount.Value;

                // Summary title is the account name, or the short brand name when there is no
                // account or configuration.
                Title = notification.Account?.Configuration?.AccountName ?? BrandingUtils.ShortBrandName;
                Content = string.Format(Strings.YouHaveNewEmails, count);
                using var icon = new Icon(BrandingUtils.ApplicationIcon, avatarSize);
                Image = icon.ToBitmap();
            }
            else
            {
                return;
            }

            // The counter is 1-based: index 0 of 3 shows "1/3".
            lblCount.Text = $"{currentNotificationIndex + 1}/{notifications.Count}";
            base.OnDisplayedNotificationChanged(e);
        }

        protected override void OnNotificationCountChanged(EventArgs e)
        {
            base.OnNotificationCountChanged(e);
            // Navigation and counter appear only for two or more notifications.
            button_Previous.Visible = button_Next.Visible = lblCount.Visible = notifications.Count > 1;
            lblCount.Text = $"{currentNotificationIndex + 1}/{notifications.Count}";
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (!loaded)
            {
                return;
            }
            // Content area is fixed to two text lines plus 2px.
            contentRect.Height = (Font.Height * 2) + 2;
        }

        private void setFlagImage(ControlToolStripButton button)
        {
            // Flagged when bit 0b100 of Flags is set. With no mail item it counts as unflagged.
            bool flagged = CurrentMailItemNotification != null && ((long)CurrentMailItemNotification.Flags & 0b100) == 0b100;

            button.ImageList = flagged ? flagImageList2 : flagImageList1;
            // Hovering shows the image list of the opposite state.
            button.MouseOverImageList = flagged ? flagImageList1 : flagImageList2;
            button.AllowImageInvert = true;
            button.ImageInvertBehavior = flagged ? ImageInvertBehavior.Always : ImageInvertBehavior.Never;
        }

        /// <summary>
        /// Does nothing with no current mail, in ReadOnly mode, or when the sender's Tag holds no
        /// action.
        /// </summary>
        void MailAction(object sender, EventArgs ea)
        {
            MailItem mailItem = CurrentMailItemNotification;
            if (mailItem == null || ReadOnly)
            {
                return;
            }

            if (!(sender is Control control && control.Tag is MailNotificationAction action)) return;

            var args = new MailNotificationActionEventArgs(CurrentNotification, action);

            suppressFadeout = true;
            // Asks for confirmation when the action is a delete, or a custom action containing
            // one. Holding Shift alone is passed to the confirmation. If the user declines, no
            // event is raised.
            if (action.ActionType is RenriVel.QuickActions.ActionType.Delete or RenriVel.QuickActions.ActionType.DeletePermanently || (
                                  action is CustomMailNotificationAction custom
                                  && custom.Actions.Any(a => a.ActionType is RenriVel.QuickActions.ActionType.Delete or RenriVel.QuickActions.ActionType.DeletePermanently)))
            {
                // The confirmation gets an invisible owner form, which is disposed at the end of
                // this block.
                using var _ = InvisibleForm.Create(out var mainForm);
                if (!UIUtils.AllowDeleteMails(mainForm, mailItem, ModifierKeys == Keys.Shift))
                {
                    suppressFadeout = false;
                    return;
                }
            }
            suppressFadeout = false;
            MailNotificationAction?.Invoke(this, args);
        }
    }
}
