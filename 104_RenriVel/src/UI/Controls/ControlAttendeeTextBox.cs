/*
 * Turns typed text, accepted suggestions and contacts picked in a dialog into Attendee objects and
 * hands them to listeners through the AttendeesAdded event, one batch per action. Typed text is
 * parsed on Enter or on demand, and suggestions are mapped by the runtime type of their value. A
 * clickable add-user icon drawn in the right padding opens a contact picker. Distribution lists
 * are expanded into one attendee per member email address. OnLayout computes the icon rectangle
 * that painting and mouse handling both read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Forms;
using RenriVel.Mail;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Contact;
using System.Drawing;
using RenriVel.UI.DataObjects;
using RenriVel.Resources.UI;
using RenriVel.UI.Contacts;
using RenriVel.Accounts;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Text box for meeting attendees; the 20-pixel right padding set in the constructor reserves
    /// room for the add-user icon.
    /// </summary>
    public class ControlAttendeeTextBox : ControlContactTextBox
    {
        /// <summary>
        /// Hit and paint area of the add-user icon, recomputed on every layout; it stays empty
        /// until the first layout, so no click matches before that.
        /// </summary>
        private Rectangle addUserRect;
        /// <summary>
        /// Remembers that the pointer was last over a padding area, so the I-beam cursor is
        /// restored only when the pointer comes back from there.
        /// </summary>
        private bool outsideClient;

        public class AttendeesAddedEventArgs : EventArgs
        {
            private IEnumerable<AttendeeInfo> attendees;

            public IEnumerable<AttendeeInfo> Attendees
            {
                get { return attendees; }
            }

            public AttendeesAddedEventArgs(IEnumerable<AttendeeInfo> attendees)
            {
                this.attendees = attendees;
            }
        }

        /// <summary>
        /// Pairs a built attendee with the object it came from: a ContactItem, a MailAddress, a
        /// Uri, or null for addresses expanded from a distribution list.
        /// </summary>
        public class AttendeeInfo
        {
            private Attendee attendee;
            private object item;

            public Attendee Attendee
            {
                get { return attendee; }
                set { attendee = value; }
            }

            public object Item
            {
                get { return item; }
                set { item = value; }
            }

            public AttendeeInfo(Attendee attendee, object item)
            {
                this.attendee = attendee;
                this.item = item;
            }
        }

        public event EventHandler<AttendeesAddedEventArgs> AttendeesAdded;

        protected virtual void OnAttendeesAdded(AttendeesAddedEventArgs e)
        {
            // The delegate is copied so that a handler unsubscribing between the null check and
            // the call cannot cause a null invocation.
            var evt = AttendeesAdded;
            if (evt != null)
            {
                evt(this, e);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // The icon is a 16-unit square scaled to the control's DPI, placed at the inner edge
            // of the right padding and centred vertically; for example, with a scaled size of 16
            // and a height of 24 its top is (24 - 16) / 2 = 4.
            int sizeUser = ScaleUtils.Scale(this, 16);
            addUserRect = new Rectangle(Width - RealPadding.Right, (Height - sizeUser) / 2, sizeUser, sizeUser);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter commits only when there is text; with an empty box the key falls through to
            // the base dialog-key handling.
            if (keyData == Keys.Enter && !string.IsNullOrEmpty(Text))
            {
                ConvertTextIntoAttendees();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Parses the remaining text, raises AttendeesAdded for each parsed contact and then clears
        /// the text.
        /// </summary>
        public void ConvertTextIntoAttendees()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                // The current block is parsed first so that GetContactsWithAddresses also sees the
                // text still being typed.
                tryParseTextInCurrentBlock(true);
                try
                {
                    foreach (var contactWithAddr in this.GetContactsWithAddresses())
                    {
                        addAttendeeFromContactWithAddress(contactWithAddr);
                    }
                    // Text is cleared only after every contact was handled; a UriFormatException
                    // leaves the typed text in place and shows the error instead.
                    Text = string.Empty;
                }
                catch (UriFormatException ex)
                {
                    RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Each handled value type raises AttendeesAdded and then removes the token that triggered
        /// the suggestion; any other type goes to the base class and returns early, leaving the
        /// text to the base handling.
        /// </summary>
        protected override void AcceptSuggestion(ContactSuggestion item)
        {
            if (item.Value is ContactWithAddress)
            {
                addAttendeeFromContactWithAddress((ContactWithAddress)item.Value);
            }
            else if (item.Value is MailAddress)
            {
                OnAttendeesAdded(new AttendeesAddedEventArgs(new List<AttendeeInfo>() { new AttendeeInfo(createAttendeeByEmail(item.Value as MailAddress),item.Value) }));
            }
            else if (item.Value is Uri)
            {
                OnAttendeesAdded(new AttendeesAddedEventArgs(new List<AttendeeInfo>() { new AttendeeInfo(createAttendee(null, item.Value as Uri), item.Value) }));
            }
            else
            {
                base.AcceptSuggestion(item);
                return;
            }
            // The token start and length are clamped to the block's current text, which may have
            // changed since the token was recorded; for example, with a text length of 5, a start
            // of 3 and a replace length of 4, only 2 characters are removed.
            int pos = Math.Min(lastTokenStart.TextBlock.Text.Length, lastTokenStart.CharIndex);
            lastTokenStart.TextBlock.Text = lastTokenStart.TextBlock.Text.Remove(pos, Math.Min(lastTokenStart.TextBlock.Text.Length - pos, lastTokenReplaceTextLength));
            // Moves the caret to where the token began, kept within the caret block's text.
            CaretPosition = new TextPosition(CaretPosition.TextBlock, Math.Min(CaretPosition.TextBlock.Text.Length, Math.Max(0, lastTokenStart.CharIndex)));
        }

        /// <summary>
        /// Builds one batch from a single contact-with-address and raises at most one
        /// AttendeesAdded and one failure notification.
        /// </summary>
        private void addAttendeeFromContactWithAddress(ContactWithAddress contactWithAddr)
        {
            List<ContactItem> failed = new List<ContactItem>();
            List<AttendeeInfo> attendees = new List<AttendeeInfo>();

            // A distribution list becomes one attendee per member address with no source item; an
            // address that fails to convert skips only that member.
            if (contactWithAddr.Contact != null && contactWithAddr.Contact.Type == Contact.ContactType.DistributionList)
            {
                foreach (string email in CommonOperations.GetEmailsFromDistributionList(contactWithAddr.Contact))
                {
                    try
                    {
                        attendees.Add(new AttendeeInfo(createAttendee(null, MailAddress.Create(email)), null));
                    }
                    catch
                    {
                        failed.Add(contactWithAddr.Contact);
                    }
                }
            }
            else if (contactWithAddr.Address != null)
            {
                try
                {
                    Attendee attendee = createAttendee(contactWithAddr.Contact, contactWithAddr.Address);
                    // The contact is preferred as the source item; when no contact is attached,
                    // the address itself is used.
                    attendees.Add(new AttendeeInfo(attendee, (object)contactWithAddr.Contact ?? contactWithAddr.Address));
                }
                catch
                {
                    failed.Add(contactWithAddr.Contact);
                }
            }

            if (attendees.Count > 0)
            {
                OnAttendeesAdded(new AttendeesAddedEventArgs(attendees));
            }
            if (failed.Count > 0)
            {
                OnFailedToAddAttendees(failed);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only clicks inside the icon open the picker; the base handler runs first either way.
            if (addUserRect.Contains(e.Location))
            {
                using (formSelectContact form = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, true))
                {
                    form.ShowCheckboxes = false;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        AddAttendees(form.SelectedContacts);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same mapping as for a single typed contact to each picked contact; contacts
        /// that are neither lists nor have a primary email are skipped without any notice.
        /// </summary>
        protected virtual void AddAttendees(IEnumerable<ContactItem> contacts)
        {
            List<ContactItem> failed = new List<ContactItem>();
            List<AttendeeInfo> attendees = new List<AttendeeInfo>();
            foreach (ContactItem ci in contacts)
            {
                if (ci.Type == Contact.ContactType.DistributionList)
                {
                    foreach (var email in CommonOperations.GetEmailsFromDistributionList(ci))
                    {
                        try
                        {
                            attendees.Add(new AttendeeInfo(createAttendee(null, (MailAddress)email), null));
                        }
                        catch
                        {
                            failed.Add(ci);
                        }
                    }
                }
                else if (ci.PrimaryEmail != null)
                {
                    try
                    {
                        attendees.Add(new AttendeeInfo(createAttendee(ci, ci.PrimaryEmail.Email), ci));
                    }
                    catch
                    {
                        failed.Add(ci);
                    }
                }
            }
            if (attendees.Count > 0)
            {
                OnAttendeesAdded(new AttendeesAddedEventArgs(attendees));
            }
            if (failed.Count > 0)
            {
                OnFailedToAddAttendees(failed);
            }
        }

        private void OnFailedToAddAttendees(List<RenriVel.Storage.Application.Contact.ContactItem> failed)
        {
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // When the pointer is over the left or right padding, where the icon sits, the normal
            // arrow is shown instead of the text cursor.
            if (e.X <= RealPadding.Left || e.X >= Width - RealPadding.Right)
            {
                outsideClient = true;
                // Only an I-beam is replaced, so cursors set elsewhere are left alone.
                if(this.Cursor==Cursors.IBeam)
                    this.Cursor=Cursors.Default;
            }
            else
            {
                if (this.Cursor == Cursors.Default && outsideClient)
                    this.Cursor = Cursors.IBeam;
                outsideClient=false;
            }
        }

        /// <summary>
        /// Limits the text-cursor region to the area between the left and right padding, matching
        /// the bounds checked in OnMouseMove.
        /// </summary>
        protected override Rectangle getIBeamRect()
        {
            Rectangle rect = ClientRectangle;
            rect.X += RealPadding.Left;
            rect.Width -= RealPadding.Horizontal;
            return rect;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Picks the image variant that best suits the scaled icon size and draws it over the
            // base content.
            Image img = MultiResImageResources.AddUserGray.GetSuitableImageForSize(addUserRect.Size);
            e.Graphics.DrawImage(img, addUserRect);
        }

        /// <summary>
        /// Among contacts matching the address, picks the first plain contact that publishes a
        /// free/busy URL, otherwise the first plain contact, otherwise none, so the mail address's
        /// own name is used.
        /// </summary>
        private Attendee createAttendeeByEmail(MailAddress mail)
        {
            var cnts = Program.AccountManager.FindContactByEmail(mail.Address);
            ContactItem c = null;
            ContactItem first = null;
            foreach (var contact in cnts)
            {
                if (contact.Type == Contact.ContactType.Contact)
                {
                    if (!string.IsNullOrEmpty(contact.FreeBusyURL))
                    {
                        c = contact;
                        break;
                    }
                    else if (first == null)
                        first = contact;
                }
            }
            return createAttendee(c ?? first, mail);
        }

        private Attendee createAttendee(ContactItem ci, Uri uri)
        {
            // The display name is the full URI text; every attendee built here is an individual,
            // required participant whose reply is still pending.
            var a = new Attendee(uri.ToString(), uri, new AttendeeType(RenriVel.Schedule.Attendee.StandardAttendeeType.Individual), new AttendeeRole(RenriVel.Schedule.Attendee.StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, new Uri[] { }, new Uri[] { }, null, 0, DateTime.MinValue);
            return a;
        }

        private Attendee createAttendee(ContactItem ci, MailAddress mail)
        {
            // The contact's display name takes precedence over the name in the mail address, and
            // the address becomes a mailto URI.
            var a = new Attendee(ci != null ? ci.Name.DisplayName : mail.Name, new Uri("mailto:" + mail.Address), new AttendeeType(RenriVel.Schedule.Attendee.StandardAttendeeType.Individual), new AttendeeRole(RenriVel.Schedule.Attendee.StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, new Uri[] { }, new Uri[] { }, null, 0, DateTime.MinValue);
            return a;
        }

        /// <summary>
        /// The redeclared property carries a designer default that matches the constructor, so the
        /// designer does not write out the reserved icon padding.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Padding), "3, 0, 20, 0")]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
            }
        }

        /// <summary>
        /// Suggestions search all address types and expand distribution lists once one is chosen.
        /// </summary>
        public ControlAttendeeTextBox()
        {
            Padding = new System.Windows.Forms.Padding(3, 0, 20, 0);
            SelectableTextBlockStyle = TextBlockStyle.InlineOnly;
            LookupAddressType = AddressType.All;
            ExpandDistributionListAfterSuggestionSelected = true;
            UseShortNames = false;
            ShowOnlineStatuses = false;
        }
    }
}
