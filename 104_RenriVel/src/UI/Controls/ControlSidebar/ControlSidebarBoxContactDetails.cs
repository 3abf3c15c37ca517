/*
 * Shows the selected sidebar contact, or a bare mail address, as a right-aligned avatar plus a
 * column of text lines, with Skype call icons beside phone numbers. SidebarContactChanged rebuilds
 * linesToDraw and then calls PerformLayout and Invalidate. OnLayout sizes the avatar, decides
 * which lines fit above the buttons control and records phone hit rectangles, and OnPaint draws
 * only what OnLayout marked. The mouse handlers use those rectangles to show a hand cursor and
 * start a call. Outside design mode the contact store is activated in the constructor and
 * deactivated in Dispose, and its refresh event re-runs the change path on the control's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Storage.Application.Contact;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.SkypeInterop;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using System.ComponentModel;
using RenriVel.Resources;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class ControlSidebarBoxContactDetails : ControlSidebarBox
    {
        /// <summary>
        /// Upper bound for the avatar; OnLayout also limits its width to a third of the display
        /// width minus 10, and its height to the space above the buttons.
        /// </summary>
        private Size maxAvatarSize = new Size(100, 120);
        private Font boldFont;
        private Rectangle imageRect;
        private Rectangle textRect;
        /// <summary>
        /// Built by SidebarContactChanged in display order; OnLayout sets each entry's Paint flag,
        /// and OnPaint draws only the flagged entries, in order, one row each.
        /// </summary>
        private List<LineDrawInfo> linesToDraw = new List<LineDrawInfo>();
        /// <summary>
        /// One hit rectangle per painted phone line, in telephone order, spanning the text plus the
        /// Skype icon; filled only when Skype is installed, and read by OnPaint and both mouse
        /// handlers.
        /// </summary>
        private List<Rectangle> phoneRects = new List<Rectangle>();
        /// <summary>
        /// Avatars whose available or laid-out width is at or below this many pixels are not drawn.
        /// </summary>
        private const int MIN_IMAGE_WIDTH = 15;
        /// <summary>
        /// Hover state from the last mouse move; OnMouseDown starts a call only while it is true.
        /// </summary>
        private bool mouseOverSkypeCall = false;
        /// <summary>
        /// When this is non-null it takes precedence over mailAddress in OnLayout.
        /// </summary>
        private ContactItem contact;
        private MailAddress mailAddress;
        private ContactDetailsButtons contactDetailsButtons;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ControlSidebarBoxContactDetails() 
        {
            // Created from the control's current font before InitializeComponent; the first
            // painted line uses it, and OnLayout derives the row height from it.
            this.boldFont = new Font(this.Font, FontStyle.Bold);
            if (!UIUtils.DesignMode)
            {
                // This Activate is paired with the Deactivate in Dispose, and both are skipped in
                // design mode.
                Storage.Application.Folder.AllItems.ContactItems.Activate();
                Storage.Application.Folder.AllItems.ContactItems.RefreshItems += new System.EventHandler<RenriVel.Storage.ItemPropertyChangedEventArgs<RenriVel.Storage.Application.Contact.ContactItem>>(this.ContactItems_RefreshItems);
            }

            InitializeComponent();
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!UIUtils.DesignMode)
            {
                // Theme colors are applied at load time and replace the fixed designer colors set
                // in InitializeComponent.
                this.contactDetailsButtons.ButtonBorderColor = ThemeManager.Instance.ActiveTheme.SidebarBorder;
                this.contactDetailsButtons.ButtonMouseOverColor = PaintUtils.ChangeColorByOffset(ThemeManager.Instance.ActiveTheme.SidebarBackgroundEnd, 20);
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                // Balances the Activate call made in the constructor.
                Storage.Application.Folder.AllItems.ContactItems.Deactivate();
            }
  
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this.contact != null)
            {
                // imageRect is either the 1x1 placeholder or a scaled rectangle from OnLayout, so
                // the width test keeps placeholders and tiny avatars from being drawn.
                if ((this.contact.Avatar != null) && (this.imageRect.Width > MIN_IMAGE_WIDTH))
                {
                    e.Graphics.DrawImage(this.contact.Avatar, this.imageRect);
                }
            }

            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
            Rectangle rect = this.textRect;
            // Only the first painted line, normally the caption, is bold; skipped lines use up
            // neither the bold font nor a row.
            bool isBoldDrawn = true;
            foreach (LineDrawInfo info in linesToDraw)
            {
                if (!info.Paint)
                {
                    continue;
                }

                Font f = isBoldDrawn ? this.boldFont : this.Font;
                isBoldDrawn = false;
                TextRenderer.DrawText(e.Graphics, info.Text, f, rect, this.ForeColor, flags);
                // Rows advance by the fixed textRect height, which matches the nextY steps
                // OnLayout used to decide which lines fit.
                rect.Y += rect.Height;
            }

            foreach(Rectangle phoneRect in phoneRects)
            {
                // Each rectangle is the text width plus the icon width, so right-aligning the icon
                // places it just after the phone number.
                e.Graphics.DrawImage(Properties.Resources.skype_icon, phoneRect.Right - Properties.Resources.skype_icon.Width, phoneRect.Top);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Layout can run before InitializeComponent has created the buttons control, and every
            // height below is measured against that control's Top.
            if (this.contactDetailsButtons == null)
            {
                return;
            }

            // Vertical space for the text and the avatar, measured from the top padding down to
            // the buttons control.
            int height = this.contactDetailsButtons.Top - this.Padding.Top + 4; // add 4 because there seems to be some invisible area under the gradient
            if (this.contact != null)
            {
                // 1x1 placeholder at the top-right corner, used when there is no avatar; it leaves
                // the text nearly the full control width.
                this.imageRect = new Rectangle(this.Width - this.Padding.Right - 1, this.Padding.Top - 1, 1, 1);

                if (this.contact.Avatar != null)
                {    
                    int availableWidth = Math.Min(this.maxAvatarSize.Width, this.DisplayRectangle.Width / 3 - 10); // 1/3 of the width available
                    int availableHeight = Math.Min(this.maxAvatarSize.Height, height);

                    // Returning here leaves imageRect as the placeholder and skips recomputing
                    // textRect and the lines' Paint flags, so they keep their values from the
                    // previous layout.
                    if ((availableWidth <= MIN_IMAGE_WIDTH) || (availableHeight <= MIN_IMAGE_WIDTH))
                    {
                        return;
                    }

                    // the image does not fit. shrink it keeping the aspect ratio
                    if ((this.contact.Avatar.Size.Width > availableWidth) || (this.contact.Avatar.Size.Height > availableHeight))
                    {
                        // The larger ratio decides the scale. For example, a 200x300 avatar in a
                        // 100x120 space gives wRatio 2.0 and hRatio 2.5, so the height becomes 120
                        // and the width 200 / 2.5 = 80, an 80x120 rectangle flush with the right
                        // padding.
                        float wRatio = (float)this.contact.Avatar.Width / (float)availableWidth;
                        float hRatio = (float)this.contact.Avatar.Height / (float)availableHeight;

                        // determine which one of the two ratios is larger and calculate the proper width and height. 
                        // for example, if the availableheight = width, and image height = 2 * width, then hRatio > wRatio,
                        // which means we ignore the width ratio and set the image height equal to this.avatarSize.Height, and we calculate the proper image width
                        int newWidth = (hRatio > wRatio)? (int)(this.contact.Avatar.Width / hRatio) : availableWidth;
                        int newHeigth = (wRatio > hRatio)? (int)(this.contact.Avatar.Height / wRatio) : availableHeight;

                        this.imageRect = new Rectangle(this.Width - this.Padding.Right - newWidth, this.Padding.Top, newWidth, newHeigth);
                    }
                    else
                    {
                        // Avatars that already fit are drawn at natural size, right-aligned just
                        // below the top padding.
                        this.imageRect = new Rectangle(this.Width - this.Padding.Right - this.contact.Avatar.Width, this.Padding.Top, this.contact.Avatar.Width, this.contact.Avatar.Height);
                    }
                }

                // Text fills the space left of the avatar and is one row tall; the loop below and
                // OnPaint move it down by that height for each line.
                this.textRect = new Rectangle(new Point(this.Padding.Left, this.Padding.Top - 4), new Size(this.imageRect.Left - 2 * this.Padding.Right, (int)(this.boldFont.Height * 1.4))); // 1.4 is magic number to make sure our spcaing looks good            
                // Counts each email group and each phone group as one line, because the first of
                // each is always kept. For example, caption, name, 3 emails, 2 phones and an
                // organization give 8 lines and neededHeight 8 - 2 - 1 = 5.
                int neededHeight = this.linesToDraw.Count;
                if (this.contact.Emails.Count > 0)
                {
                    neededHeight -= this.contact.Emails.Count - 1;
                }

                if (this.contact.Telephones.Count > 0)
                {
                    neededHeight -= this.contact.Telephones.Count - 1;
                }

                // Integer division, so a partial row at the bottom is not counted.
                int maxLines = height / this.textRect.Height;
                int nextY = this.textRect.Top;
                this.phoneRects.Clear();

                int emailCount = 0;
                int phoneCount = 0;
                for (int i = 0; i < this.linesToDraw.Count; i++)
                {
                    LineDrawInfo drawInfo = this.linesToDraw[i];
                    bool isEmail = drawInfo.Type == "email";
                    bool isPhone = drawInfo.Type == "phone";
                    bool paint = false;
                    // Not even the one-per-group lines fit, so only plain lines, the first email
                    // and the first phone are kept, and each stops once the next row would cross
                    // into the buttons.
                    if (neededHeight >= maxLines)
                    {
                        paint = nextY + this.textRect.Height < height + this.Padding.Top && ((!(isEmail || isPhone)) || (isEmail && emailCount == 0) || (isPhone && phoneCount == 0));
                    }
                    else
                    {
                        // Otherwise the maxLines - neededHeight spare rows go to extra emails and
                        // phones; emails get the rounded-up half, and each side can also take
                        // whatever share the other cannot use.
                        if (isEmail)
                        {
                            if (emailCount == 0)
                            {
                                paint = true;
                            }
                            else // determine how many of the first and last emails/telephones to include
                            {
                                // For example, with maxLines 8 and neededHeight 5 there are 3
                                // spare rows: emails get half 2, and with 2 phones min is 1, so
                                // emails with emailCount up to 3 show; phones get half 1, and with
                                // 3 emails min is 0, so phoneCount 0 and 1 show, filling all 8
                                // rows.
                                int half = (int)Math.Ceiling((maxLines - neededHeight) / 2.0f); // biggest half
                                int min = Math.Max(0, half - this.contact.Telephones.Count + 1); // how many can go into the other half
                                paint = emailCount <= half + min; // don't put more emails
                            }
                        }
                        else if (isPhone)
                        {
                            if (phoneCount == 0)
                            {
                                paint = true;
                            }
                            else // determine how many of the first and last emails/telephones to include
                            {
                                int half = (int)Math.Floor((maxLines - neededHeight) / 2.0f); // smallest half
                                int min = Math.Max(0, half - this.contact.Emails.Count + 1); // how many can go into the other half
                                paint = phoneCount <= half + min; // don't put more phones
                            }
                        }
                        else
                        {
                            // Caption, name, organization and title lines are always kept in this
                            // branch, with no vertical check.
                            paint = true;
                        }
                    }

                    if (isEmail)
                    {
                        emailCount++;
                    }
                    else if (isPhone)
                    {
                        phoneCount++;
                        // Painted phones are always the first few in telephone order, so the i-th
                        // rectangle matches the i-th telephone, which OnMouseDown relies on.
                        if (paint && SkypeListener.Instance.SkypeInstalled)
                        {
                            // The rectangle covers the number text plus the icon that OnPaint
                            // draws after it.
                            int textWidth = TextRenderer.MeasureText(drawInfo.Text, this.Font).Width;
                            int rectWidth = Properties.Resources.skype_icon.Width + textWidth;
                            this.phoneRects.Add(new Rectangle(this.textRect.Left, nextY, rectWidth, this.textRect.Height));
                        }
                    }

                    drawInfo.Paint = paint;
                    // Only painted lines advance nextY, so later lines are tested against the rows
                    // actually used.
                    if (paint)
                    {
                        nextY += this.textRect.Height;
                    }
                }
            }
            else if (this.mailAddress != null)
            {
                // Mail-address mode has no avatar, so the text spans almost the full width.
                this.imageRect = new Rectangle();
                this.textRect = new Rectangle(new Point(this.Padding.Left, this.Padding.Top - 4), new Size(this.Width - this.Padding.Right - 1, (int)(this.boldFont.Height * 1.4))); // 1.4 is magic number to make sure our spcaing looks good        

                this.phoneRects.Clear();
                int nextY = this.textRect.Top;
                for (int i = 0; i < this.linesToDraw.Count; i++)
                {
                    LineDrawInfo drawInfo = this.linesToDraw[i];
                    // Lines are shown in order until the next row would reach past the buttons,
                    // with no email or phone grouping.
                    bool paint = nextY + this.textRect.Height < height + this.Padding.Top;
                    drawInfo.Paint = paint;
                    if (paint)
                    {
                        nextY += this.textRect.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the text of one displayed row; Type is "email", "phone" or empty, and OnLayout
        /// groups rows by it, while Paint is rewritten on every layout.
        /// </summary>
        private class LineDrawInfo
        {
            private string text;
            private bool paint = false;
            string type;

            public string Text
            {
                get { return this.text; }
                set { this.text = value; }
            }
            public bool Paint
            {
                get { return this.paint; }
                set { this.paint = value; }
            }
            public string Type
            {
                get { return this.type; }
            }
            public LineDrawInfo(string text)
            {
                this.type = "";
                this.text = text;
            }

            public LineDrawInfo(string text, string type) : this(text)
            {
                this.type = type;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // This local flag shadows the field and is compared with it, so the cursor and the
            // repaint change only when the hover state flips.
            bool mouseOverSkypeCall = false;

            foreach (Rectangle phoneRect in this.phoneRects)
            {
                if (phoneRect.Contains(e.Location))
                {
                    mouseOverSkypeCall = true;
                    break;
                }
            }

            if (this.mouseOverSkypeCall != mouseOverSkypeCall)
            {
                this.mouseOverSkypeCall = mouseOverSkypeCall;
                this.Cursor = this.mouseOverSkypeCall ? Cursors.Hand : Cursors.Default;
                this.Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Uses phoneRects from the last layout; the index of the rectangle under the cursor
            // selects a telephone in contact.Telephones order.
            if (this.mouseOverSkypeCall && SkypeListener.Instance.SkypeInstalled)
            {
                int i = 0;
                // get phoneRect index
                for (i = 0; i < this.phoneRects.Count; i++)
                {
                    if (this.phoneRects[i].Contains(e.Location))
                    {
                        break;
                    }
                }

                // Walks the telephones to the one matching index i and dials its number as a Skype
                // number call.
                int j = 0;
                foreach (IContactTelephone telephone in this.contact.Telephones)
                {
                    if (j == i)
                    {
                        SkypeListener.Instance.StartCall(telephone.Telephone, SkypeListener.CallType.Number);
                        break;
                    }
                    j++;
                }
            }
        }

        protected override void SidebarContactChanged(ContactChangedEventArgs e)
        {
            // Both values are stored even when null, and OnLayout checks contact first.
            this.contact = e.Contact;
            this.mailAddress = e.MailAddress;

            if (this.contact != null)
            {
                this.contactDetailsButtons.Contact = this.contact;

                // populate the lines to draw
                this.linesToDraw.Clear();

                // The caption goes first, so OnPaint draws it bold.
                this.linesToDraw.Add(new LineDrawInfo(this.contact.Caption));

                // Distribution lists show a group label in place of the name, emails and phones.
                if (this.contact.Type == ContactType.DistributionList)
                {
                    this.linesToDraw.Add(new LineDrawInfo(Resources.UI.Controls_base.Group));
                }
                else
                {
                    this.linesToDraw.Add(new LineDrawInfo(this.contact.Name.DisplayName));

                    // The primary address comes first, and the other addresses are added only when
                    // a primary exists, skipping entries equal to it.
                    if (this.contact.PrimaryEmail != null)
                    {
                        string primaryAddress = this.contact.PrimaryEmail.Email.Address;
                        this.linesToDraw.Add(new LineDrawInfo(primaryAddress, "email"));

                        foreach (IContactEmail email in this.contact.Emails)
                        {
                            if (email.Email.Address != primaryAddress)
                            {
                                this.linesToDraw.Add(new LineDrawInfo(email.Email.Address, "email"));
                            }
                        }
                    }

                    foreach (IContactTelephone phone in this.contact.Telephones)
                    {
                        this.linesToDraw.Add(new LineDrawInfo(phone.Telephone, "phone"));
                    }

                    if (!string.IsNullOrEmpty(this.contact.Organization))
                    {
                        this.linesToDraw.Add(new LineDrawInfo(this.contact.Organization));
                    }

                    if (!string.IsNullOrEmpty(this.contact.Title))
                    {
                        this.linesToDraw.Add(new LineDrawInfo(this.contact.Title));
                    }
                }
            }
            else if (this.mailAddress != null)
            {
                this.contactDetailsButtons.MailAddress = this.mailAddress;
                this.linesToDraw.Clear();
                this.linesToDraw.Add(new LineDrawInfo(string.IsNullOrEmpty(this.mailAddress.Name) ? Resources.UI.Controls.ControlSidebar_base.NameNotSet : this.mailAddress.Name));
                this.linesToDraw.Add(new LineDrawInfo(this.mailAddress.Address));
            }

            // When both are null the buttons are hidden and linesToDraw keeps its previous
            // contents.
            this.contactDetailsButtons.Visible = this.contact != null || this.mailAddress != null;

            // Layout runs before the repaint so that the new lines get their Paint flags and the
            // phone rectangles match them.
            this.PerformLayout();
            this.Invalidate();
        }

        /// <summary>
        /// The given contact can be this.contact. If it is, this.contact has to be updated. 
        /// The easiest way to update is to point this.contact to the updated contact
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContactItems_RefreshItems(object sender, ItemPropertyChangedEventArgs<ContactItem> e)
        {
            // The work is posted to the control's thread through SafeBeginInvoke, so the contact
            // and layout fields are read and changed there.
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
            {
                if (this.contact == null)
                {
                    return;
                }

                foreach (ContactItem refreshedContact in e.Items)
                {
                    // On a match, the held contact is passed back with a null mail address, and
                    // SidebarContactChanged rebuilds the lines, the layout and the paint.
                    if (refreshedContact.Equals(this.contact))
                    {
                        this.SidebarContactChanged(new ContactChangedEventArgs(this.contact, null));
                        return;
                    }
                }
            }));
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxContactDetails));
            this.contactDetailsButtons = new RenriVel.UI.Controls.ControlSidebar.ContactDetailsButtons();
            this.SuspendLayout();
            this.contactDetailsButtons.BackColor = System.Drawing.Color.Transparent;
            this.contactDetailsButtons.ButtonBorderColor = System.Drawing.SystemColors.ControlDark;
            this.contactDetailsButtons.ButtonMouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.contactDetailsButtons.Contact = null;
            resources.ApplyResources(this.contactDetailsButtons, "contactDetailsButtons");
            this.contactDetailsButtons.MailAddress = null;
            this.contactDetailsButtons.Name = "contactDetailsButtons";
            // 
            // ControlSidebarBoxContactDetails
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;

            this.Controls.Add(this.contactDetailsButtons);
            this.FixedHeight = true;
            resources.ApplyResources(this, "$this");
            this.Name = "ControlSidebarBoxContactDetails";
            this.PreferredHeight = 120;
            this.ResumeLayout(false);

        }
    }
}
