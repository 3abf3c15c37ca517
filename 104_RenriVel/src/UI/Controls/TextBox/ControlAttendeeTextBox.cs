/*
 * Turns typed text, picked suggestions and contacts chosen in a picker dialog into Attendee
 * objects, and hands them to listeners through the AttendeesAdded event. Pressing Enter or calling
 * ConvertTextIntoAttendees parses the whole text into contacts with addresses. AcceptSuggestion
 * handles a single suggestion and then cuts the typed token out of the text. A 16-pixel icon drawn
 * in the widened right padding opens a contact selection dialog. Distribution lists become one
 * attendee per member email, and picked contacts without a primary email trigger a warning that
 * lists at most three names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using TextPosition = RenriVel.Common.UI.Controls.ControlTextBox.TextPosition;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.TextBox
{
    public class ControlAttendeeTextBox : ControlContactTextBox
    {
        #region Inner types and constants
        /// <summary>
        /// Pairs an Attendee with the object it was built from: a contact, address or Uri, or null
        /// for distribution list members. Listeners can use this to tell where each attendee came
        /// from.
        /// </summary>
        public class AttendeeInfo
        {
            Attendee attendee;
            public Attendee Attendee { get { return attendee; } set { attendee = value; } }

            object item;
            public object Item { get { return item; } set { item = value; } }

            public AttendeeInfo(Attendee attendee, object item)
            {
                this.attendee = attendee;
                this.item = item;
            }
        }

        public class AttendeesAddedEventArgs : EventArgs
        {
            readonly IEnumerable<AttendeeInfo> attendees;
            public IEnumerable<AttendeeInfo> Attendees { get { return attendees; } }

            public AttendeesAddedEventArgs(IEnumerable<AttendeeInfo> attendees)
            {
                this.attendees = attendees;
            }
        }
        #endregion


        /// <summary>
        /// Used both to hit-test clicks and to draw the add-contact icon; it is recomputed on every
        /// layout pass.
        /// </summary>
        Rectangle addUserRect;
        /// <summary>
        /// True when the mouse was last seen over the padding. OnMouseMove uses it to restore the
        /// IBeam cursor only when the pointer comes back in from the padding.
        /// </summary>
        bool outsideClient = false;


        protected override Padding DefaultPadding
        {
            // Keeps the base padding except on the right, which is widened to 20 to make room for
            // the add-contact icon.
            get { return new Padding(base.DefaultPadding.Left, base.DefaultPadding.Top, 20, base.DefaultPadding.Bottom); }
        }

        /// <summary>
        /// Number of names OnIgnoredAttendees writes out before it sums up the rest as a count.
        /// </summary>
        const int MAX_NUM_DISPLAYED_IGNORED_ATTENDEES = 3;


        public ControlAttendeeTextBox()
        {
            SelectableTextBlockStyle = RenriVel.Common.UI.Controls.ControlTextBox.TextBlockStyle.Underline;
            LookupAddressType = Accounts.AddressType.Both;
            ExpandDistributionListAfterSuggestionSelected = true;

            UseShortNames = false;
            ShowOnlineStatuses = false;
        }


        #region Events        
        public event EventHandler<AttendeesAddedEventArgs> AttendeesAdded;
        protected virtual void OnAttendeesAdded(AttendeesAddedEventArgs e)
        {
            if (AttendeesAdded != null)
                AttendeesAdded(this, e);
        }
        #endregion


        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            int addUserSize = ScaleUtils.Scale(this, 16);
            // The icon's left edge sits where the right padding starts, and it is centred
            // vertically. For example, with Height 30 and scale 1 the size is 16 and y = (30 - 16)
            // / 2 = 7.
            addUserRect = new Rectangle(Width - Padding.Right, (Height - addUserSize) / 2, addUserSize, addUserSize);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter is consumed here only when there is text to convert; with empty text the base
            // dialog-key handling runs.
            if (keyData == Keys.Enter && !string.IsNullOrEmpty(Text))
            {
                ConvertTextIntoAttendees();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
        
        public void ConvertTextIntoAttendees()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                // Runs before GetContactsWithAddresses, so the text in the current block is parsed
                // before the contacts are collected.
                tryParseTextInCurrentBlock(true);                
                try
                {
                    foreach (Storage.Query.TextConversion.ContactWithAddress contactWithAddr in GetContactsWithAddresses())
                    {
                        addAttendeeFromContactWithAddress(contactWithAddr);
                    }

                    // The text is cleared only after every contact has been turned into attendees.
                    // On a UriFormatException the text stays and an error box is shown, but events
                    // raised for earlier contacts are not undone.
                    Text = string.Empty;
                }
                catch (UriFormatException ex)
                {
                    RenriVel.Common.UI.MessageBox.Show(this, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// ContactWithAddress values go through addAttendeeFromContactWithAddress, MailAddress
        /// values are matched to a known contact, and Uri values become attendees directly. Any
        /// other value goes to the base class and returns early, so the token-removal code below
        /// runs only for these three cases.
        /// </summary>
        protected override void AcceptSuggestion(ControlContactPlainTextBox.ContactSuggestion item)
        {
            if (item.Value is Storage.Query.TextConversion.ContactWithAddress)
                addAttendeeFromContactWithAddress(item.Value as Storage.Query.TextConversion.ContactWithAddress);

            else if (item.Value is MailAddress)            
                OnAttendeesAdded(new AttendeesAddedEventArgs(new List<AttendeeInfo>() { new AttendeeInfo(CreateAttendeeByEmail(item.Value as MailAddress ?? MailAddress.Invalid), item.Value) }));
            
            else if (item.Value is Uri)
                OnAttendeesAdded(new AttendeesAddedEventArgs(new List<AttendeeInfo>() { new AttendeeInfo(CreateAttendee(item.Value as Uri), item.Value) }));

            else
            {
                base.AcceptSuggestion(item);
                return;
            }
            
            // Both the start index and the removed length are clamped to the block's current text.
            // For example, with text "ab jo", CharIndex 3 and a replace length of 4, min(5 - 3, 4)
            // = 2 characters are removed, leaving "ab ".
            int charIndex = Math.Min(lastTokenStart.TextBlock.Text.Length, lastTokenStart.CharIndex);
            lastTokenStart.TextBlock.Text = lastTokenStart.TextBlock.Text.Remove(charIndex,
                                            Math.Min(lastTokenStart.TextBlock.Text.Length - charIndex, lastTokenReplaceTextLength));

            // Moves the caret to where the token began, clamped to 0 and to the length of the
            // caret's own block, which need not be the block edited above.
            CaretPosition = new TextPosition(CaretPosition.TextBlock,
                Math.Min(CaretPosition.TextBlock.Text.Length, Math.Max(0, lastTokenStart.CharIndex)));
        }

        /// <summary>
        /// Converts one parsed contact into attendees. A distribution list is expanded into its
        /// member emails, and each member that fails to convert adds the list to failed again.
        /// Otherwise a non-null Address becomes one attendee, named after the contact if there is
        /// one. When there is neither a list nor an address, nothing is raised.
        /// </summary>
        void addAttendeeFromContactWithAddress(Storage.Query.TextConversion.ContactWithAddress contactWithAddr)
        {
            List<ContactItem> failed = new List<ContactItem>();
            List<AttendeeInfo> attendees = new List<AttendeeInfo>();
            
            if (contactWithAddr.Contact != null && contactWithAddr.Contact.Type == global::RenriVel.Contact.ContactType.DistributionList)
            {
                foreach (string email in CommonOperations.GetEmailsFromDistributionList(contactWithAddr.Contact))
                {
                    try
                    {
                        attendees.Add(new AttendeeInfo(CreateAttendee(null, MailAddress.Create(email)), null));
                    }
                    catch { failed.Add(contactWithAddr.Contact); }
                }
            }
            else if (contactWithAddr.Address != null)
            {
                try
                {
                    // The source item is the contact when present, otherwise the address.
                    attendees.Add(new AttendeeInfo(CreateAttendee(contactWithAddr.Contact, contactWithAddr.Address), contactWithAddr.Contact ?? (object)contactWithAddr.Address));
                }
                catch { failed.Add(contactWithAddr.Contact); }
            }

            // Each event fires only when its list is not empty, and successes are reported before
            // failures.
            if (attendees.Any())
                OnAttendeesAdded(new AttendeesAddedEventArgs(attendees));
            if (failed.Any())
                OnFailedToAddAttendees(failed);
        }
        
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A click inside the icon opens a modal picker in which a single contact is chosen by
            // double click without checkboxes. Attendees are added only when the dialog returns
            // OK.
            if (addUserRect.Contains(e.Location))
            {
                using (formSelectContact fscF = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, true))
                {
                    fscF.ShowCheckboxes = false;
                    fscF.SelectByDoubleClick = true;
                    if (fscF.ShowDialog() == DialogResult.OK)                    
                        AddAttendees(fscF.SelectedContacts);                    
                }
            }
        }

        /// <summary>
        /// Sorts each picked contact into one of three lists: expanded distribution list members
        /// and contacts with a primary email become attendees, conversion errors go to failed, and
        /// contacts with no primary email go to ignored. The lists are then reported in the order
        /// added, failed, ignored.
        /// </summary>
        protected virtual void AddAttendees(IEnumerable<ContactItem> contacts)
        {
            List<ContactItem> failed = new List<ContactItem>();
            List<AttendeeInfo> attendees = new List<AttendeeInfo>();
            List<ContactItem> ignored = new List<ContactItem>();
            
            foreach(ContactItem ci in contacts)
            {
                if (ci.Type == global::RenriVel.Contact.ContactType.DistributionList)
                {
                    foreach (string email in CommonOperations.GetEmailsFromDistributionList(ci))
                        try
                        {
                            attendees.Add(new AttendeeInfo(CreateAttendee(null, MailAddress.Create(email)), null));
                        }
                        catch { failed.Add(ci); }
                }
                else if (ci.PrimaryEmail != null)
                {
                    try
                    {
                        attendees.Add(new AttendeeInfo(CreateAttendee(ci, ci.PrimaryEmail.Email), ci));
                    }
                    catch { failed.Add(ci); }
                }
                else ignored.Add(ci);
            }

            if (attendees.Any())
                OnAttendeesAdded(new AttendeesAddedEventArgs(attendees));
            if (failed.Any())
                OnFailedToAddAttendees(failed);
            if (ignored.Any())
                OnIgnoredAttendees(ignored);
        }

        /// <summary>
        /// Has an empty body, so the failed lists built by its callers cause nothing visible.
        /// </summary>
        void OnFailedToAddAttendees(List<ContactItem> failed)
        {
        }

        void OnIgnoredAttendees(List<ContactItem> ignored)
        {
            if (ignored == null || ignored.Count == 0)
                return;

            // A single ignored contact uses the singular message and caption.
            if (ignored.Count == 1)
            {
                string content = string.Format(RenriVel.Resources.UI.Forms.AddAttendeeMessageMissingEmailContent, ignored[0].Name.DisplayName);
                string caption = RenriVel.Resources.UI.Forms.AddAttendeeMessageMissingEmailCaption;
                showWarning(content, caption);

                return;
            }

            // Holds up to three display names, taken in the order the contacts were given.
            string[] displayedIgnoredAttendees = new string[Math.Min(ignored.Count, MAX_NUM_DISPLAYED_IGNORED_ATTENDEES)];
            for (int i = 0; i < displayedIgnoredAttendees.Length; ++i)
            {
                displayedIgnoredAttendees[i] = ignored[i].Name.DisplayName;
            }

            // Reached when all names fit (two or three contacts). The last name is passed
            // separately from the rest. For example, A, B and C give "A, B" and "C".
            if (ignored.Count == displayedIgnoredAttendees.Length)
            {
                string displayedIgnored = string.Join(", ", displayedIgnoredAttendees, 0, displayedIgnoredAttendees.Length - 1);
                string lastIgnored = ignored[displayedIgnoredAttendees.Length - 1].Name.DisplayName;
                string content = string.Format(RenriVel.Resources.UI.Forms.AddAttendeesMessageMissingEmailContent, displayedIgnored, lastIgnored);
                string capion = RenriVel.Resources.UI.Forms.AddAttendeesMessageMissingEmailCaption;
                showWarning(content, capion);
            }
            else
            {
                // Reached when there are more than three contacts. For example, five ignored
                // contacts give "A, B, C" and a remaining count of 5 - 3 = 2.
                string displayedIgnored = string.Join(", ", displayedIgnoredAttendees);
                int moreIgnored = ignored.Count - displayedIgnoredAttendees.Length;
                string content = string.Format(RenriVel.Resources.UI.Forms.AddManyAttendeesMessageMissingEmailContent, displayedIgnored, moreIgnored);
                string capion = RenriVel.Resources.UI.Forms.AddAttendeesMessageMissingEmailCaption;
                showWarning(content, capion);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The left and right padding, where the icon sits, count as outside the text area.
            // Only an IBeam cursor is switched to the arrow there.
            if (e.X <= Padding.Left || e.X >= Width - Padding.Right)
            {
                outsideClient = true;
                if (Cursor == Cursors.IBeam) 
                    Cursor = Cursors.Default;
            }
            else
            {
                // The IBeam is restored only when coming back from the padding, so a Default
                // cursor set for another reason is not overwritten.
                if (Cursor == Cursors.Default && outsideClient) 
                    Cursor = Cursors.IBeam;
                outsideClient = false;
            }
        }

        /// <summary>
        /// Limits the IBeam area to the client rectangle minus both the left and right padding.
        /// </summary>
        protected override Rectangle getIBeamRect()
        {
            Rectangle r = ClientRectangle;
            r.X += Padding.Left;
            r.Width -= Padding.Horizontal;

            return r;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // Drawn after the base paint so the icon sits on top. It is recoloured from black to
            // gray (153, 153, 153) at the size of addUserRect.
            Image newContactImage = RenriVel.MultiResImageResources.NewContact.GetSuitableImageForSizeRecolored(e.Graphics, addUserRect.Size, Color.Black, Color.FromArgb(153, 153, 153));
            e.Graphics.DrawImage(newContactImage, addUserRect);
        }
        
        /// <summary>
        /// Prefers the first matching item of type Contact that has a FreeBusyURL, otherwise the
        /// first matching Contact. If neither is found, null is passed on and the name comes from
        /// the mail address.
        /// </summary>
        Attendee CreateAttendeeByEmail(MailAddress mail)
        {
            IEnumerable<ContactItem> contactItems = Program.AccountManager.FindContactByEmail(mail.Address);

            ContactItem foundItem = null;
            ContactItem calendarContact = null;
            foreach (ContactItem item in contactItems)
                if (item.Type == global::RenriVel.Contact.ContactType.Contact)
                {
                    if (!string.IsNullOrEmpty(item.FreeBusyURL))
                    {
                        calendarContact = item;
                        break;
                    }
                    else if (foundItem == null)
                        foundItem = item;
                }

            return CreateAttendee(calendarContact ?? foundItem, mail);
        }

        Attendee CreateAttendee(Uri uri)
        {
            // The full URI string serves as the display name. The attendee starts as a required
            // participant with status NeedsAction.
            return new Attendee(uri.ToString(), uri, 
                            new AttendeeType(StandardAttendeeType.Unknown), 
                            new AttendeeRole(StandardAttendeeRole.RequiredParticipant),
                            new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                            true, new Uri[0], new Uri[0], null, 0, DateTime.MinValue);
        }

        Attendee CreateAttendee(ContactItem ci, MailAddress mail)
        {
            // Uses the contact's display name when a contact is given, otherwise mail.Name. The
            // attendee URI is "mailto:" followed by the bare address.
            return new Attendee(ci == null ? mail.Name : ci.Name.DisplayName, new Uri("mailto:" + mail.Address), 
                                new AttendeeType(StandardAttendeeType.Unknown),
                                new AttendeeRole(StandardAttendeeRole.RequiredParticipant),
                                new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                                true, new Uri[0], new Uri[0], null, 0, DateTime.MinValue);
        }

        void showWarning(string content, string caption)
        {
            // Shown with ParentForm as the owner window.
            RenriVel.Common.UI.MessageBox.Show(ParentForm, content, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
