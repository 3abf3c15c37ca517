using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact.Data;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.RightSpine
{
    /// <summary>
    /// Lines of text are not child controls but entries in linesToDraw, so hover, clicks, context
    /// menus and drops are all resolved by hit-testing that list; the only child control is the
    /// inline text box.
    /// </summary>
    public class ControlSidebarContactDetails : ControlSidebarTab
    {
        /// <summary>
        /// Cleared and refilled on every layout pass; getLineAtPosition returns the first entry
        /// whose rectangle holds a point, and rows are stacked one row height apart.
        /// </summary>
        private readonly List<LineDrawInfo> linesToDraw = new List<LineDrawInfo>();
        /// <summary>
        /// Stays null until InitFonts runs with the control created, so the caption font depends on
        /// OnLoad having happened.
        /// </summary>
        private Font boldFont;
        private Font underlinedFont;
        /// <summary>
        /// Compared by reference with entries of linesToDraw, because LineDrawInfo does not
        /// overload ==; a value left over from an earlier layout simply never matches again.
        /// </summary>
        private LineDrawInfo mouseOverLine;
        /// <summary>
        /// Fills the contact menu with mail, IM and phone entries; BoundObjectChanged gives it the
        /// focused contact.
        /// </summary>
        private readonly ContactContextMenuBuilder menuBuilder;
        /// <summary>
        /// Starts as the unscaled small size in the constructor; ResetAvatar replaces it with the
        /// DPI-scaled size that OnLayout, OnPaint and GetPreferredSizeInternal use. In design mode
        /// it stays empty until ResetAvatar runs.
        /// </summary>
        private Size maxAvatarSize;
        /// <summary>
        /// Created lazily in OnPaint at maxAvatarSize and disposed and nulled in ScaleControl, so
        /// the next paint rebuilds it at the new scale.
        /// </summary>
        private Image blankAvatar;
        /// <summary>
        /// Both rectangles are recomputed in OnLayout from Padding, maxAvatarSize and Width.
        /// </summary>
        private Rectangle imageRect;
        private Rectangle captionRect;
        /// <summary>
        /// Width of the "Mail:" label, widened to the "Phone:" label when a contact is shown; line
        /// values start at or after the end of this label column.
        /// </summary>
        private int maxLineCaptionWidth;
        /// <summary>
        /// Single line, left aligned and vertically centred, with ampersands drawn literally and an
        /// ellipsis when the text is clipped.
        /// </summary>
        private readonly TextFormatFlags captionFormat = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
        private readonly TextFormatFlags format = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding;
        /// <summary>
        /// Owned by this control: ResetAvatar disposes the previous image before replacing it, and
        /// Dispose releases the last one.
        /// </summary>
        private Image currentAvatar;
        private readonly DesktopAvatarManager avatarManager;
        /// <summary>
        /// Null in design mode because the constructor only assigns it outside design mode, which
        /// is why Dispose checks it.
        /// </summary>
        private readonly IMManager imManager;

        /// <summary>
        /// Designer container that owns both context menus and disposes them in Dispose.
        /// </summary>
        private IContainer components;
        private ContextMenuStripEx menuContact;
        private ToolStripMenuItem menuItem_Contact_EditContact;
        private ToolStripSeparator menuItem_Contact_Separator1;
        private ToolStripMenuItem menuItem_Contact_SendMail;
        private ToolStripMenuItemEx menuItem_Contact_CommunicationHistory;
        private ToolStripMenuItemEx menuItem_Contact_AttachmentHistory;
        private ToolStripSeparator menuItem_Contact_Separator2;
        private ToolStripMenuItem menuItem_Contact_AddToContacts;
        /// <summary>
        /// Inline editor placed over a NewMail or NewPhone line; its Tag holds the LineDrawInfo
        /// being edited so OnPaint can skip drawing that line underneath it.
        /// </summary>
        private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textBox;
        private ContextMenuStripEx menuLine;
        private ToolStripMenuItem menuItem_Line_Delete;
        private ToolStripSeparator menuItem_Contact_Separator3;

        /// <summary>
        /// Outside design mode the constructor subscribes to the process-wide culture and IM status
        /// events; these singletons keep a reference to the handler, so Dispose must remove them.
        /// </summary>
        public ControlSidebarContactDetails()
        {
            // Everything except the text box is painted in OnPaint; ResizeRedraw matters because
            // line draw widths are derived from Width on every paint.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);

            if (!UIUtils.DesignMode)
            {
                CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

                imManager = IMManager.Instance;
                imManager.IMStatusChanged += IMManager_IMStatusChanged;

                maxAvatarSize = AvatarHelper.SmallAvatarSize;
            }

            menuBuilder = new ContactContextMenuBuilder(this);

            avatarManager = Program.AvatarManager;
            // Must run before the next two lines, since the menu items they set exist only after
            // it.
            InitializeComponent();

            menuItem_Contact_CommunicationHistory.ImageList = MultiResImageResources.CommunicationHistory;
            menuItem_Contact_AttachmentHistory.ImageList = MultiResImageResources.AttachmentHistory;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            InitFonts();
        }

        /// <summary>
        /// Called from OnLoad and from every font change; the Created check ignores font changes
        /// that arrive before the control exists. The caption font is 10% larger than the base
        /// font, e.g. 9 pt becomes 9.9 pt.
        /// </summary>
        private void InitFonts()
        {
            if (Created)
            {
                boldFont = FontCache.TryCreateSemiboldFont(Font.Name, Font.SizeInPoints * 1.1f);
                underlinedFont = FontCache.CreateFont(Font, FontStyle.Underline);
            }
        }

        /// <summary>
        /// Subscribing only once a handle exists lets the handler marshal to the UI thread through
        /// BeginInvoke.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!UIUtils.DesignMode)
            {
                avatarManager.AvatarUpdated += AvatarManager_AvatarUpdated;
            }
        }

        /// <summary>
        /// Any avatar update, whichever contact it concerns, rebuilds this control's avatar and
        /// repaints; the event may come from another thread, so the work is marshalled to the UI
        /// thread.
        /// </summary>
        private void AvatarManager_AvatarUpdated(object? sender, AvatarUpdatedEventArgs e)
        {
            // BeginInvoke needs a live handle, so updates arriving before creation or after
            // disposal are dropped.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            // Disposal can race with the check above, so disposed and invalid-operation exceptions
            // from the invoke are swallowed, and IsDisposed is checked again once running on the
            // UI thread.
            try
            {
                this.SafeBeginInvoke(new Action(delegate
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    ResetAvatar();
                    Invalidate();
                }));
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Releases the designer components, unhooks every event attached in the constructor and
        /// OnHandleCreated, and disposes the two avatar images this control created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();

                CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

                if (imManager != null)
                {
                    imManager.IMStatusChanged -= IMManager_IMStatusChanged;
                }

                blankAvatar?.Dispose();
                currentAvatar?.Dispose();

                avatarManager.AvatarUpdated -= AvatarManager_AvatarUpdated;
            }

            base.Dispose(disposing);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            InitFonts();
        }

        /// <summary>
        /// Paints in a fixed order: avatar with status overlay, the bold caption beside it, then
        /// each line with its grey label and its value.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Built here rather than at construction so it uses the scaled maxAvatarSize current
            // at paint time.
            if (blankAvatar == null)
            {
                blankAvatar = UIAvatar.Default.GetImage(maxAvatarSize);
            }

            var avatarToDraw = currentAvatar ?? blankAvatar;
            // Stays Offline unless the contact has at least one instant messenger entry, in which
            // case the highest status across those entries is drawn.
            OnlineStatus imMapped = OnlineStatus.Offline;
            if (contact != null && contact.InstantMessengers.Count > 0)
            {
                imMapped = RenriVel.IM.Common.GetHighestIMOnlineStatus(contact);
            }

            // Edge colour for the status overlay is the theme's sidebar background start, or this
            // control's BackColor when that theme colour is transparent.
            var edge = ThemeManager.Instance.GetActiveTheme(this).SidebarMaximizedBackgroundStart.ARGBEquals(Color.Transparent) ? BackColor : ThemeManager.Instance.GetActiveTheme(this).SidebarMaximizedBackgroundStart;
            AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, avatarToDraw, imMapped, imageRect, edge, ScaleUtils.GetScaleFactor(this), false);

            // Caption priority: the contact's caption, else the address's display name or a
            // name-not-set placeholder when it is empty, else a no-selection placeholder.
            string caption;
            if (contact != null)
            {
                caption = contact.Caption;
            }
            else if (mailAddress != null)
            {
                caption = string.IsNullOrEmpty(mailAddress.Name) ? ControlSidebar_base.NameNotSet : mailAddress.Name;
            }
            else
            {
                caption = ControlSidebar_base.NoContactSelected;
            }

            TextRendererEx.DrawText(e.Graphics, caption, boldFont, captionRect, ThemeManager.Instance.GetActiveTheme(this).SidebarContactDetailsCaptionForeground, captionFormat);

            foreach (var line in linesToDraw)
            {
                Font font = Font;

                // Only actionable lines underline on hover; None and Group lines are plain labels.
                if (mouseOverLine == line && line.Type != LineDrawType.None && line.Type != LineDrawType.Group)
                {
                    font = underlinedFont;
                }

                var rect = line.Rect;
                // Rectangle is a struct, so this widens only the local copy: text is drawn up to
                // the right padding with an ellipsis, while hit testing keeps using the stored,
                // narrower Rect.
                rect.Width = Width - rect.Left - Padding.Right;

                // The label column starts at the left padding and is maxLineCaptionWidth wide, to
                // the left of where values begin.
                var rect2 = new Rectangle(Padding.Left, rect.Top, maxLineCaptionWidth, rect.Height);

                if (line.Type is LineDrawType.Mail or LineDrawType.NewMail)
                {
                    TextRenderer.DrawText(e.Graphics, Controls_base.Mail + ":", Font, rect2, Color.DarkGray, format);
                }
                else if (line.Type is LineDrawType.Phone or LineDrawType.NewPhone)
                {
                    TextRenderer.DrawText(e.Graphics, Controls_base.Phone + ":", Font, rect2, Color.DarkGray, format);
                }

                // Skips the value of the line currently being edited so it does not show through
                // the text box; the match uses LineDrawInfo.Equals.
                if (!textBox.Visible || !textBox.Tag.EnsureNotNull().Equals(line))
                {
                    Color color = ForeColor;

                    // Prompts and the group label are grey, the add-to-contacts line uses the
                    // theme link colour, and real values use ForeColor.
                    if (line.Type is LineDrawType.NewMail or LineDrawType.NewPhone or LineDrawType.Group)
                    {
                        color = Color.DarkGray;
                    }
                    else if (line.Type == LineDrawType.AddContact)
                    {
                        color = ThemeManager.Instance.GetActiveTheme(this).Link;
                    }

                    TextRendererEx.DrawText(e.Graphics, line.Text, font, rect, color, format);
                }
            }
        }

        /// <summary>
        /// Recomputes the avatar, caption and line rectangles and rebuilds linesToDraw;
        /// BoundObjectChanged and culture changes trigger it through PerformLayout.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            imageRect = new Rectangle(Padding.Left, Padding.Top, maxAvatarSize.Width, maxAvatarSize.Height);
            // The phone label only counts when a contact is shown, because a bare mail address
            // never gets a phone line.
            maxLineCaptionWidth = TextRenderer.MeasureText(Controls_base.Mail + ":", Font).Width;
            if (contact != null)
            {
                maxLineCaptionWidth = Math.Max(TextRenderer.MeasureText(Controls_base.Phone + ":", Font).Width, maxLineCaptionWidth);
            }

            int captionPadding = ScaleUtils.Scale(this, 12);
            // Example at 100% scale with Padding 10 on all sides, Width 300 and a 48-pixel avatar:
            // imageRect is (10,10,48,48), captionRect starts at 58+12=70 and is 300-10-58-12=220
            // wide.
            captionRect = new Rectangle(imageRect.Right + captionPadding, imageRect.Top, Width - Padding.Right - imageRect.Right - captionPadding, imageRect.Height);
            int widthOfRectangle = Width - Padding.Horizontal;
            int heightOfRectangle = Font.Height + ScaleUtils.Scale(this, 8);
            // Values start at the larger of the label column end and the caption X, e.g. labels 40
            // wide give 10+40=50 against caption X 70, so values align with the caption at 70; the
            // first row sits 10 scaled pixels below the avatar.
            var rect = new Rectangle(new Point(Math.Max(Padding.Left + maxLineCaptionWidth, captionRect.X), imageRect.Bottom + ScaleUtils.Scale(this, 10)), new Size(widthOfRectangle, heightOfRectangle));

            linesToDraw.Clear();

            if (contact != null)
            {
                // A distribution list gets a single Group label starting at the left padding and
                // no mail or phone rows.
                if (contact.Type == ContactType.DistributionList)
                {
                    rect.X = Padding.Left;
                    linesToDraw.Add(new LineDrawInfo(Controls_base.Group, LineDrawType.Group, rect));
                }
                else
                {
                    if (contact.PrimaryEmail != null)
                    {
                        // The hit rectangle is trimmed to the measured width of the unwrapped
                        // text, so only the text itself is clickable or hoverable.
                        rect.Width = TextRenderer.MeasureText(contact.PrimaryEmail.Email.Address, Font, new Size(int.MaxValue, int.MaxValue), format).Width;
                        linesToDraw.Add(new LineDrawInfo(contact.PrimaryEmail.Email.Address, LineDrawType.Mail, contact.PrimaryEmail, rect));
                    }
                    else if (!contact.Folder.IsReadOnly)
                    {
                        // Read-only folders get no add prompt; the row stays empty but rect.Y
                        // still advances below, so the phone line keeps the second row.
                        rect.Width = TextRenderer.MeasureText(ControlSidebar_base.AddEmail, Font, new Size(int.MaxValue, int.MaxValue), format).Width;
                        linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddEmail, LineDrawType.NewMail, rect));
                    }

                    rect.Y += heightOfRectangle;

                    if (contact.Telephones.Count > 0)
                    {
                        // Lowest Preference value wins, e.g. preferences 100 and 1 select the
                        // second entry; OrderBy is stable, so ties keep list order.
                        ContactTelephone telephone = contact.Telephones.OrderBy(p => p.Preference).First();
                        rect.Width = TextRenderer.MeasureText(telephone.Telephone, Font, new Size(int.MaxValue, int.MaxValue), format).Width;
                        linesToDraw.Add(new LineDrawInfo(telephone.Telephone, LineDrawType.Phone, telephone, rect));
                    }
                    else if (!contact.Folder.IsReadOnly)
                    {
                        rect.Width = TextRenderer.MeasureText(ControlSidebar_base.AddTelephone, Font, new Size(int.MaxValue, int.MaxValue), format).Width;
                        linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddTelephone, LineDrawType.NewPhone, rect));
                    }
                }
            }
            else if (mailAddress != null)
            {
                // For a bare address the rectangle keeps the full content width, so the whole row
                // is clickable, unlike contact lines that are trimmed to their text.
                linesToDraw.Add(new LineDrawInfo(mailAddress.Address, LineDrawType.Mail, mailAddress, rect));

                rect.Y += heightOfRectangle;

                // The add-to-contacts link occupies the second row.
                linesToDraw.Add(new LineDrawInfo(ControlSidebar_base.AddToContacts, LineDrawType.AddContact, rect));
            }
        }

        /// <summary>
        /// After a DPI or scale change the placeholder is thrown away for lazy rebuilding in
        /// OnPaint, and the current avatar is re-rendered at the newly scaled size.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            blankAvatar?.Dispose();
            blankAvatar = null;

            ResetAvatar();
        }

        /// <summary>
        /// Tracks the hovered line for underlining and the cursor, and starts dragging the contact
        /// when the left button moves outside every line.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var previousMouseOn = mouseOverLine;
            mouseOverLine = getLineAtPosition(e.Location);

            // Repaints only when the hovered line actually changes, not on every move.
            if (mouseOverLine != previousMouseOn)
            {
                Invalidate();
            }

            // Hand cursor over every line except a Group label, including the add prompts.
            Cursor.Current = mouseOverLine is { Type: not LineDrawType.Group } ? CommonUIUtils.HandCursor : Cursors.Default;

            // Dragging from a line does nothing, so those areas stay reserved for clicks; a bare
            // mail address is never dragged because the condition needs Contact.
            if (mouseOverLine == null && e.Button == MouseButtons.Left && this.Contact != null)
            {
                var dataObject = ContactDataObject.Create(new[] { this.Contact }, null);
                BaseDataObject.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
            }
        }

        /// <summary>
        /// Handles both buttons on release: closes any open editor, then acts on the line under the
        /// pointer or opens a context menu.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Any mouse-up on the control closes an open inline editor first, discarding its text.
            if (textBox.Visible == true)
            {
                textBox.Visible = false;
                Invalidate();
            }

            // In read-only mode the editor is still closed above, but no menu or line action
            // follows.
            if (ReadOnly)
            {
                return;
            }

            ContextMenuStrip menu = null;
            bool isRightButton = e.Button == MouseButtons.Right;
            var line = getLineAtPosition(e.Location);

            // A right-click on a line is handled per line only when a contact is shown; for a bare
            // mail address it falls through to the last branch and opens the contact menu.
            if (line != null && (contact != null || !isRightButton))
            {
                // Lines carrying an address or phone object: the right button opens the line menu
                // with that object in its Tag, and the left button acts on it directly.
                if (line.Object is MailAddress || line.Object is ContactEmail || line.Object is ContactTelephone)
                {
                    if (isRightButton)
                    {
                        menuLine.Tag = line.Object;
                        menu = menuLine;
                    }
                    else
                    {
                        if (line.Object is MailAddress mail)
                        {
                            formSendMail.CreateNew(mail).Show();
                        }
                        else if (line.Object is ContactEmail contactEmail)
                        {
                            formSendMail.CreateNew(contactEmail.Email).Show();
                        }
                        else if (line.Object is ContactTelephone contactTelephone)
                        {
                            // The number is percent-escaped so spaces and symbols survive in the
                            // URL, e.g. "+1 555" becomes "%2B1%20555".
                            UIUtils.OpenUrl(@"tel:" + Uri.EscapeDataString(contactTelephone.Telephone));
                        }
                    }
                }
                else if (isRightButton)
                {
                    // Right-clicking a line without an object (group label, prompt or link) opens
                    // the whole-contact menu.
                    menu = menuContact;
                }
                else if (line.Type is LineDrawType.NewMail or LineDrawType.NewPhone)
                {
                    // Example of the vertical centring: a 24-pixel row and an 18-pixel text box
                    // give a top offset of (24-18)/2 = 3.
                    textBox.Text = "";
                    textBox.Tag = line;
                    textBox.Location = new Point(line.Rect.X, line.Rect.Top + (line.Rect.Height - textBox.Height) / 2);
                    textBox.Width = Width - Padding.Right - line.Rect.X;
                    textBox.Visible = true;
                    textBox.Focus();
                    Invalidate();
                }
                else if (line.Type == LineDrawType.AddContact)
                {
                    // The address is captured before the form opens, so the refresh after closing
                    // uses the address shown at click time even if the selection has changed.
                    var addr = mailAddress;
                    var form = CommonOperations.ShowContactFromMailAddress(this, mailAddress);
                    if (form != null)
                    {
                        form.FormClosed += delegate
                        {
                            RefreshContact(addr);
                        };
                    }
                }
            }
            else if (isRightButton)
            {
                menu = menuContact;
            }

            // At most one menu is chosen above; null means no menu opens.
            menu?.Show(this, e.Location);
        }

        /// <summary>
        /// Double-clicking outside every line opens the editor for the contact or offers to create
        /// one from the mail address; contacts from IM accounts and read-only mode are ignored.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (contact is { Folder.Account: IIMAccount })
            {
                return;
            }

            if (ReadOnly)
            {
                return;
            }

            var line = getLineAtPosition(e.Location);

            if (line == null)
            {
                if (this.contact != null)
                {
                    editContact();
                }
                else if (this.mailAddress != null)
                {
                    CommonOperations.ShowContactFromMailAddress(this, this.mailAddress);
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Clearing the hover here ensures no line stays underlined after the pointer leaves.
            mouseOverLine = null;
            Invalidate();
        }

        /// <summary>
        /// Sets maxAvatarSize to the current scale, disposes the old image and renders a new one
        /// from AvatarHelper using the contact, or the address and display name; the temporary
        /// avatar object is disposed once its image has been taken.
        /// </summary>
        private void ResetAvatar()
        {
            maxAvatarSize = ScaleUtils.Scale(this, AvatarHelper.SmallAvatarSize);
            currentAvatar?.Dispose();

            using (var avatar = AvatarHelper.GetAvatarWithFallback(contact, mailAddress?.Address, avatarManager, mailAddress?.Name))
            {
                currentAvatar = avatar.GetImage(maxAvatarSize);
            }
        }

        /// <summary>
        /// Entry point when the bound item changes; ResetAvatar must run before PerformLayout
        /// because OnLayout sizes imageRect from the maxAvatarSize it sets, and layout must rebuild
        /// linesToDraw before the repaint.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            contact = this.Contact;
            mailAddress = this.MailAddress;

            menuBuilder.FocusedContact = contact;

            ResetAvatar();

            PerformLayout();
            Invalidate();
        }

        /// <summary>
        /// Mail address collections are accepted only when a contact is shown, file drops are
        /// always accepted, and everything else is refused; OnDragDrop decides what a file drop
        /// actually does.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);

            if (e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>)) && this.contact != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// A mail address collection adds addresses to the contact; files go to IM file transfer
        /// for IM contacts, to contact attachments when dropped outside any line, or to a new
        /// message when dropped on a mail line.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);

            if (e.Effect == DragDropEffects.None)
            {
                return;
            }

            int numHandled = 0;

            if (e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>)))
            {
                // The first address added to an empty list gets preference 1 and later ones 100,
                // e.g. dropping two addresses on a contact without emails gives 1 and then 100,
                // since Count is already 1 for the second.
                if (this.contact != null && !(this.contact.Folder.Account is IIMAccount))
                {
                    foreach (MailAddress addr in (ReadOnlyCollection<MailAddress>)e.Data.GetData(typeof(ReadOnlyCollection<MailAddress>)).EnsureNotNull())
                    {
                        this.contact.Emails.Add(new ContactEmail(addr, "EMAIL", "", this.contact.Emails.Count == 0 ? 1 : 100));
                        numHandled++;
                    }
                }
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // For IM contacts, files go through the first instant messenger entry whose
                // suitable account is connected; every file is sent through that one account and
                // the loop then stops.
                if (this.contact != null && this.contact.Folder.Account is IIMAccount)
                {
                    foreach (ContactIM im in this.contact.InstantMessengers)
                    {
                        var account = RenriVel.IM.Common.GetSuitableIMAccount(this.contact, im, out var contactItem);

                        if (account != null && account.IsConnected())
                        {
                            // Without a string array of file names nothing is sent, and the loop
                            // ends.
                            if (e.Data.GetData(DataFormats.FileDrop) is not string[] fileNames)
                                break;

                            foreach (var fileName in fileNames)
                            {
                                FormIMOutgoingFileTransfer form = new FormIMOutgoingFileTransfer(account, contactItem.PrimaryIM.EnsureNotNull(), fileName);
                                form.Show();
                                numHandled++;
                            }

                            break;
                        }
                    }
                }
                else
                {
                    // The drag coordinates are in screen space and must be converted to client
                    // space before hit testing.
                    var line = getLineAtPosition(PointToClient(new Point(e.X, e.Y)));

                    if (line == null)
                    {
                        if (this.contact != null)
                        {
                            var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
                            if (fileNames != null)
                            {
                                // Chooses a single-file message with the file name or a plural
                                // message with the count, both naming the contact.
                                string message = fileNames.Length == 1 ? string.Format(Controls_base.DoYouWantToAddFileAsAttachment, Path.GetFileName(fileNames[0]), this.contact.Caption) : string.Format(Controls_base.DoYouWantToAddFilesAsAttachments, fileNames.Length, this.contact.Caption);

                                if (RenriVel.Common.UI.MessageBox.Show(ParentForm, message, Controls_base.AddAttachment, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    foreach (var fileName in fileNames)
                                    {
                                        this.contact.Attachments.Add(new RenriVel.Attachments.AttachmentComposer(RenriVel.Attachments.AttachmentType.Local, Path.GetFileName(fileName), string.Empty, fileName, this.contact, null));
                                        numHandled++;
                                    }
                                }
                            }
                        }
                    }
                    else if (line.Type == LineDrawType.Mail)
                    {
                        // Only Mail lines reach here: the target address comes from a bare
                        // MailAddress or from a ContactEmail wrapper.
                        RenriVel.Mail.MailAddress addr = null;

                        if (line.Object is RenriVel.Mail.MailAddress md)
                        {
                            addr = md;
                        }
                        else if (line.Object is ContactEmail ce)
                        {
                            addr = ce.Email;
                        }

                        if (addr != null)
                        {
                            RenriVel.UI.Forms.formSendMail sendMailForm = RenriVel.UI.Forms.formSendMail.CreateNew(addr);
                            var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
                            if (fileNames != null)
                            {
                                sendMailForm.AddAttachments(fileNames);
                            }

                            sendMailForm.Show();
                            numHandled++;
                        }
                    }
                }
            }

            // After anything is handled, the effect reported back to the drag source is None
            // rather than Copy.
            if (numHandled > 0)
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Marks Ctrl+C, Ctrl+X and Ctrl+Insert as input keys so they reach OnKeyDown; the modifier
        /// check is exact, so combinations that also hold Shift or Alt are not affected.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (e.IsInputKey)
                return;

            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Insert:
                    case Keys.C:
                    case Keys.X:
                        e.IsInputKey = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Copy and cut both place the contact on the clipboard and differ only in the preferred
        /// drop effect; cut does not remove the contact here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (!e.Handled)
            {
                if (e.KeyData.IsCopy())
                {
                    CopyToClipboard(false);
                    e.Handled = true;
                }
                else if (e.KeyData.IsCut())
                {
                    CopyToClipboard(true);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// No focus rectangle is drawn, even when the control has keyboard focus.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Keys the inline text box must receive as input on macOS.
        /// </summary>
        private static readonly Keys[] textBoxInputKeys =
        {
            Keys.Delete,
            Keys.Back
        };

        /// <summary>
        /// Fixes issue with pressing Backspace or Delete key causes Sound bell/beep
        /// on OSX
        /// </summary>
        private void TextBox_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            if (OperatingSystem.IsMacOS() && textBoxInputKeys.Contains(e.KeyData))
                e.IsInputKey = true;
        }

        /// <summary>
        /// Preferred height holds the avatar, a 10-pixel gap and two line rows, e.g. Padding 8/8, a
        /// 48-pixel avatar and 23-pixel rows give 8+48+10+46+8 = 120.
        /// </summary>
        protected override Size GetPreferredSizeInternal(Size proposedSize)
        {
            int heightOfRectangle = Font.Height + ScaleUtils.Scale(this, 8);
            return new Size(proposedSize.Width, Padding.Top + maxAvatarSize.Height + 10 + (heightOfRectangle * 2) + Padding.Bottom);
        }

        /// <summary>
        /// Packs the shown contact as a data object with a preferred effect of Move for cut or Copy
        /// for copy; a clipboard ExternalException, raised when the clipboard cannot be opened, is
        /// ignored so the key press has no visible effect.
        /// </summary>
        private void CopyToClipboard(bool cut)
        {
            if (this.Contact != null)
            {
                Cursor.Current = Cursors.WaitCursor;

                var dataObject = ContactDataObject.Create(new[] { this.Contact }, null);
                dataObject.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;

                try
                {
                    Clipboard.SetDataObject(dataObject.AsIDataObject());
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }

                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Repaints only when the changed IM contact's SpecificUin matches one of the shown
        /// contact's instant messengers; the first match is enough.
        /// </summary>
        private void IMManager_IMStatusChanged(object? sender, IMContactAndStatusEventArgs e)
        {
            if (contact != null)
            {
                foreach (ContactIM imContact in contact.InstantMessengers)
                {
                    if (imContact.SpecificUin == e.ContactIM.SpecificUin)
                    {
                        Invalidate();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan over linesToDraw that returns the first line whose rectangle contains the
        /// point, or null when the point lies outside every line.
        /// </summary>
        private LineDrawInfo? getLineAtPosition(Point location)
        {
            foreach (var line in linesToDraw)
            {
                if (line.Rect.Contains(location))
                {
                    return line;
                }
            }

            return null;
        }

        /// <summary>
        /// Cancelled when nothing is shown or in read-only mode; otherwise it sets visibility for
        /// the current item and rebuilds the dynamic IM and phone entries.
        /// </summary>
        private void menuContact_Opening(object sender, CancelEventArgs e)
        {
            if (this.contact == null && this.mailAddress == null || ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            // Visibility
            menuItem_Contact_EditContact.Visible = this.contact != null;
            menuItem_Contact_AddToContacts.Visible = this.mailAddress != null;

            // Entries tagged ContactIM, ContactIMTag or ContactTelephone were inserted by
            // menuBuilder on an earlier opening and are removed and disposed to avoid duplicates;
            // static items carry string or null tags and survive.
            menuContact.Items.RemoveAndDisposeWhere((menuitem) =>
            {
                if (menuitem is ToolStripMenuItem itemExt)
                {
                    switch (itemExt.Tag)
                    {
                        case ContactIM:
                        case ContactContextMenuBuilder.ContactIMTag:
                        case ContactTelephone:
                            return true;
                    }
                }

                return false;
            });

            // Provisional visibility for the no-contact case; for a contact it is recomputed below
            // from what was actually inserted.
            menuItem_Contact_Separator2.Visible = this.contact != null && this.contact.InstantMessengers.Count > 0;
            menuItem_Contact_Separator3.Visible = this.contact != null && this.contact.Telephones.Count > 0;

            if (this.contact != null)
            {
                int index = 0;
                menuItem_Contact_SendMail.Enabled = this.contact.Emails.Count > 0;
                // The send-mail submenu is rebuilt only for an ordinary contact with more than one
                // email; with exactly one, the item has no submenu and its click sends directly.
                menuItem_Contact_SendMail.DropDownItems.ClearAndDispose();

                if (this.contact.Emails.Count > 1 && this.contact.Type == ContactType.Contact)
                {
                    menuBuilder.CreateMailContextMenu(this.contact.Emails, menuItem_Contact_SendMail.DropDownItems, ref index);
                }

                // IM items go right after Separator2 and index advances past each inserted item,
                // e.g. start 7 and two items leave index 9, so the separator shows only when
                // something was added.
                index = menuContact.Items.IndexOf(menuItem_Contact_Separator2) + 1;
                int start = index;
                menuBuilder.CreateIMContextMenu(this.contact, menuContact.Items, null, ref index);
                menuItem_Contact_Separator2.Visible = index > start;

                // Separator3's position is read after the IM block was inserted, so phone entries
                // land after it.
                index = start = menuContact.Items.IndexOf(menuItem_Contact_Separator3) + 1;
                menuBuilder.CreatePhoneContextMenu(this.contact.Telephones, menuContact.Items, ref index, false);
                menuItem_Contact_Separator3.Visible = index > start;
            }
        }

        private void menuItem_Contact_EditContact_Click(object sender, EventArgs e)
        {
            editContact();
        }

        /// <summary>
        /// Unlike the add-contact line, this reads this.mailAddress when the form closes, so the
        /// refresh uses whatever address is bound at that moment.
        /// </summary>
        private void menuItem_Contact_AddToContacts_Click(object sender, EventArgs e)
        {
            if (this.mailAddress != null)
            {
                var form = CommonOperations.ShowContactFromMailAddress(this, this.mailAddress);
                if (form != null)
                {
                    form.FormClosed += delegate
                    {
                        RefreshContact(this.mailAddress);
                    };
                }
            }
        }

        private void menuItem_Contact_CommunicationHistory_Click(object sender, EventArgs e)
        {
            if (this.contact != null)
            {
                var form = new formCommunicationHistory(this.contact);
                form.Show();
            }
            else if (this.mailAddress != null)
            {
                var form = new formCommunicationHistory(this.mailAddress);
                form.Show();
            }
        }

        /// <summary>
        /// For a contact the history needs a primary email and shows an error otherwise; a bare
        /// address is used directly.
        /// </summary>
        private void menuItem_Contact_AttachmentHistory_Click(object sender, EventArgs e)
        {
            if (this.contact != null)
            {
                if (this.contact.PrimaryEmail != null)
                {
                    var form = new formAttachmentHistory(this.contact);
                    form.Show();
                }
                else
                {
                    RenriVel.Common.UI.MessageBox.Show(ParentForm, Controls_base.CannotShowAttachmentHistoryBecausePrimaryEmailAddressIsNotSet, Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (this.mailAddress != null)
            {
                var form = new formAttachmentHistory(this.mailAddress);
                form.Show();
            }
        }

        private void menuItem_Contact_SendMail_Click(object sender, EventArgs e)
        {
            if (this.contact != null)
            {
                formSendMail.CreateNew(new List<RenriVel.Storage.Application.Contact.ContactItem> { this.contact }).Show();
            }
            else if (this.mailAddress != null)
            {
                formSendMail.CreateNew(this.mailAddress).Show();
            }
        }

        /// <summary>
        /// Keeps only the Delete item (and Separator1 if present) from earlier openings, then adds
        /// entries for the email or phone stored in Tag by OnMouseUp.
        /// </summary>
        private void menuLine_Opening(object sender, CancelEventArgs e)
        {
            if (ReadOnly)
            {
                e.Cancel = true;
                return;
            }

            menuLine.Items.RemoveAndDisposeWhere(menuitem => menuitem != menuItem_Line_Delete && menuitem != menuItem_Contact_Separator1);

            // A contact is required here: OnMouseUp only sets this menu from a line on a
            // right-click when contact is not null.
            var isIMAccount = this.contact!.Folder.Account is IIMAccount;
            // Delete is hidden for IM accounts and read-only folders.
            menuItem_Line_Delete.Visible = !isIMAccount && !this.contact.Folder.IsReadOnly;
            int index = 0;

            if (menuLine.Tag is MailAddress || menuLine.Tag is ContactEmail)
            {
                ContactContextMenuBuilder.AddContextMenuForEmail(menuLine, this.contact, menuLine.Tag);

                // The separator is added only for non-IM accounts, the case where Delete can be
                // visible.
                if (!isIMAccount)
                {
                    menuLine.Items.Insert(2, new ToolStripSeparator());
                }
            }
            else if (menuLine.Tag is ContactTelephone)
            {
                var telephone = (ContactTelephone)menuLine.Tag;
                menuBuilder.CreatePhoneContextMenu(new List<ContactTelephone>() { telephone }, menuLine.Items, ref index, true);

                if (!isIMAccount)
                {
                    // After CreatePhoneContextMenu, index marks the position following its items,
                    // so the separator lands after them.
                    menuLine.Items.Insert(index, new ToolStripSeparator());
                }
            }
            else
            {
                // Any other Tag cancels the menu.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes the tagged item from the matching collection on the contact; a MailAddress tag
        /// matches none of the branches and removes nothing.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.contact != null)
            {
                if (menuLine.Tag is ContactEmail)
                {
                    this.contact.Emails.Remove((ContactEmail)menuLine.Tag);
                }
                else if (menuLine.Tag is ContactIM)
                {
                    this.contact.InstantMessengers.Remove((ContactIM)menuLine.Tag);
                }
                else if (menuLine.Tag is ContactTelephone)
                {
                    this.contact.Telephones.Remove((ContactTelephone)menuLine.Tag);
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Enter commits the edit and Escape cancels it; both hide the editor and suppress the key
        /// so it is not passed on as a character.
        /// </summary>
        private void alphaBlendTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                LineDrawInfo? line = this.textBox.Tag as LineDrawInfo;

                if (this.textBox.Text.Length > 0 &&
                    line != null &&
                    this.contact != null &&
                    !this.contact.Folder.IsReadOnly)
                {
                    if (line.Type == LineDrawType.NewMail)
                    {
                        MailAddress addr;
                        // An address is added only if parsing succeeds, it differs from
                        // MailAddress.Invalid and its user part is non-empty.
                        if (MailAddress.TryCreate(this.textBox.Text, out addr))
                        {
                            if (addr.Address != MailAddress.Invalid.Address)
                            {
                                if (addr.User.Length > 0)
                                {
                                    // New addresses get the label EMAIL_1 and preference 1.
                                    this.contact.Emails.Add(new ContactEmail(addr, "EMAIL_1", "", 1));
                                }
                            }
                        }
                    }
                    else if (line.Type == LineDrawType.NewPhone)
                    {
                        // Any non-empty text is accepted as a phone number, with label HOME_1 and
                        // preference 1.
                        this.contact.Telephones.Add(new ContactTelephone("", this.textBox.Text, "", "HOME_1", "", 1));
                    }
                }

                // The editor closes on Enter whether or not anything was added.
                this.textBox.Visible = false;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.textBox.Visible = false;
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Losing focus hides the editor and discards its text.
        /// </summary>
        private void alphaBlendTextBox_Leave(object sender, EventArgs e)
        {
            textBox.Visible = false;
        }

        /// <summary>
        /// Distribution lists open their own form; every other contact opens the contact form.
        /// </summary>
        private void editContact()
        {
            if (contact != null)
            {
                if (contact.Type == ContactType.DistributionList)
                {
                    FormDistributionList.ShowDistributionListForm(contact, false);
                }
                else
                {
                    formContact.ShowContactForm(contact);
                }
            }
        }

        /// <summary>
        /// Labels and placeholders are localised, so a culture change rebuilds the layout, since
        /// text widths change, and then repaints.
        /// </summary>
        private void CultureChanger_CultureChanged(object? sender, EventArgs e)
        {
            PerformLayout();
            Invalidate();
        }

        /// <summary>
        /// Sets the address again on the sidebar of every main form for mail items.
        /// </summary>
        private void RefreshContact(MailAddress mailAddress)
        {
            foreach (formMain mainForm in UIUtils.FindMainForms(ItemType.Mail))
            {
                mainForm.SetSidebarContact(mailAddress);
            }
        }

        /// <summary>
        /// Builds both menus and the hidden text box, wires their handlers, applies localised
        /// resources and enables dropping on the control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSidebarContactDetails));
            menuContact = new ContextMenuStripEx(components);
            menuItem_Contact_EditContact = new ToolStripMenuItem();
            menuItem_Contact_AddToContacts = new ToolStripMenuItem();
            menuItem_Contact_Separator1 = new ToolStripSeparator();
            menuItem_Contact_SendMail = new ToolStripMenuItem();
            menuItem_Contact_CommunicationHistory = new ToolStripMenuItemEx();
            menuItem_Contact_AttachmentHistory = new ToolStripMenuItemEx();
            menuItem_Contact_Separator2 = new ToolStripSeparator();
            menuItem_Contact_Separator3 = new ToolStripSeparator();
            textBox = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            menuLine = new ContextMenuStripEx(components);
            menuItem_Line_Delete = new ToolStripMenuItem();
            menuContact.SuspendLayout();
            menuLine.SuspendLayout();
            SuspendLayout();
            // 
            // menuContact
            // 
            menuContact.Items.AddRange(new ToolStripItem[] {
                menuItem_Contact_EditContact,
                menuItem_Contact_AddToContacts,
                menuItem_Contact_Separator1,
                menuItem_Contact_SendMail,
                menuItem_Contact_CommunicationHistory,
                menuItem_Contact_AttachmentHistory,
                menuItem_Contact_Separator2,
                menuItem_Contact_Separator3});
            menuContact.Name = "menuContact";
            resources.ApplyResources(menuContact, "menuContact");
            menuContact.Opening += menuContact_Opening;
            // 
            // menuItem_Contact_EditContact
            // 
            menuItem_Contact_EditContact.Name = "menuItem_Contact_EditContact";
            resources.ApplyResources(menuItem_Contact_EditContact, "menuItem_Contact_EditContact");
            menuItem_Contact_EditContact.Tag = "contact";
            menuItem_Contact_EditContact.Click += menuItem_Contact_EditContact_Click;
            // 
            // menuItem_Contact_AddToContacts
            // 
            menuItem_Contact_AddToContacts.Name = "menuItem_Contact_AddToContacts";
            resources.ApplyResources(menuItem_Contact_AddToContacts, "menuItem_Contact_AddToContacts");
            menuItem_Contact_AddToContacts.Click += menuItem_Contact_AddToContacts_Click;
            // 
            // menuItem_Contact_Separator1
            // 
            menuItem_Contact_Separator1.Name = "menuItem_Contact_Separator1";
            resources.ApplyResources(menuItem_Contact_Separator1, "menuItem_Contact_Separator1");
            menuItem_Contact_Separator1.Tag = "contact";
            // 
            // menuItem_Contact_SendMail
            // 
            menuItem_Contact_SendMail.Name = "menuItem_Contact_SendMail";
            resources.ApplyResources(menuItem_Contact_SendMail, "menuItem_Contact_SendMail");
            menuItem_Contact_SendMail.Tag = "contact";
            menuItem_Contact_SendMail.Click += menuItem_Contact_SendMail_Click;
            // 
            // menuItem_Contact_CommunicationHistory
            // 
            menuItem_Contact_CommunicationHistory.Name = "menuItem_Contact_CommunicationHistory";
            resources.ApplyResources(menuItem_Contact_CommunicationHistory, "menuItem_Contact_CommunicationHistory");
            menuItem_Contact_CommunicationHistory.Click += menuItem_Contact_CommunicationHistory_Click;
            // 
            // menuItem_Contact_AttachmentHistory
            // 
            menuItem_Contact_AttachmentHistory.Name = "menuItem_Contact_AttachmentHistory";
            resources.ApplyResources(menuItem_Contact_AttachmentHistory, "menuItem_Contact_AttachmentHistory");
            menuItem_Contact_AttachmentHistory.Tag = "contact";
            menuItem_Contact_AttachmentHistory.Click += menuItem_Contact_AttachmentHistory_Click;
            // 
            // menuItem_Contact_Separator2
            // 
            menuItem_Contact_Separator2.Name = "menuItem_Contact_Separator2";
            resources.ApplyResources(menuItem_Contact_Separator2, "menuItem_Contact_Separator2");
            // 
            // menuItem_Contact_Separator3
            // 
            menuItem_Contact_Separator3.Name = "menuItem_Contact_Separator3";
            resources.ApplyResources(menuItem_Contact_Separator3, "menuItem_Contact_Separator3");
            // 
            // textBox
            // 
            textBox.BackColor = Color.FromArgb(255, 255, 255);
            textBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(textBox, "textBox");
            textBox.Name = "textBox";
            textBox.KeyDown += alphaBlendTextBox_KeyDown;
            textBox.Leave += alphaBlendTextBox_Leave;
            textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            // 
            // menuLine
            // 
            menuLine.Items.AddRange(new ToolStripItem[] {
                menuItem_Line_Delete});
            menuLine.Name = "menuItem";
            resources.ApplyResources(menuLine, "menuLine");
            menuLine.Opening += menuLine_Opening;
            // 
            // menuItem_Line_Delete
            // 
            menuItem_Line_Delete.Name = "menuItem_Line_Delete";
            resources.ApplyResources(menuItem_Line_Delete, "menuItem_Line_Delete");
            menuItem_Line_Delete.Click += deleteToolStripMenuItem_Click;
            // 
            // ControlSidebarContactDetails
            // 
            AllowDrop = true;
            Controls.Add(textBox);
            Name = "ControlContactDetails";
            resources.ApplyResources(this, "$this");
            menuContact.ResumeLayout(false);
            menuLine.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// One drawn line: its text, kind, target object and hit rectangle, all fixed at
        /// construction.
        /// </summary>
        private class LineDrawInfo
        {
            private readonly string text;
            private readonly LineDrawType type;
            private readonly Rectangle rect;
            private readonly object obj;

            public string Text
            {
                get
                {
                    return text;
                }
            }

            public LineDrawType Type
            {
                get
                {
                    return type;
                }
            }

            public Rectangle Rect
            {
                get
                {
                    return rect;
                }
            }

            public object Object
            {
                get
                {
                    return obj;
                }
            }

            /// <summary>
            /// Type defaults to None and the object to null when not given.
            /// </summary>
            public LineDrawInfo(string text, Rectangle rect)
            {
                this.rect = rect;
                this.text = text;
            }

            public LineDrawInfo(string text, LineDrawType type, Rectangle rect)
                : this(text, rect)
            {
                this.type = type;
            }

            public LineDrawInfo(string text, LineDrawType type, object obj, Rectangle rect)
                : this(text, type, rect)
            {
                this.obj = obj;
            }

            /// <summary>
            /// Value equality over all four fields, with the object compared by reference; OnPaint
            /// relies on it to match the text box's Tag.
            /// </summary>
            public override bool Equals(object? obj)
            {
                if (obj is LineDrawInfo other)
                {
                    return other.Object == Object && other.Rect == Rect && other.Text == Text && other.Type == Type;
                }

                // Any argument that is not a LineDrawInfo falls back to reference equality, which
                // is false here.
                return base.Equals(obj);
            }

            /// <summary>
            /// Uses the text only; lines that are Equal share their text, so equal lines get equal
            /// hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return text.GetHashCode();
            }
        }

        /// <summary>
        /// None is what the two-argument constructor leaves; Group marks the distribution-list
        /// label.
        /// </summary>
        private enum LineDrawType
        {
            None = 0,
            Mail = 1,
            Phone = 2,
            NewMail = 3,
            NewPhone = 4,
            AddContact = 5,
            Group = 6
        }
    }
}
