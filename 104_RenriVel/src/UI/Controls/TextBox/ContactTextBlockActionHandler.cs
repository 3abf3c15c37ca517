/*
 * Handles mouse input on a contact text box's blocks. It tracks which bubble and whether its close
 * cross is under the pointer. A bubble is removed when both the press and the release land on its
 * cross. Clicking a distribution list's glyph expands the list into member blocks, and
 * double-clicking a block opens a chat, a form or a contact view. Hit areas come from
 * ContactTextBlockRenderer, which reads MouseOverTextBlock and MouseOverClose back when painting.
 * MouseDown has to run before MouseUp for a removal, since it records where the press began.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Forms;
using RenriVel.UI.IM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Logging;
using RenriVel.Contact;
using RenriVel.Accounts;
using RenriVel.IM;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using System.Collections;

using IMCommon = RenriVel.IM.Common;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Contact specific TextBlockActionHandler
    /// </summary>
    internal class ContactTextBlockActionHandler : TextBlockActionHandler
    {
        /// <summary>
        /// Kept as the concrete type so the contact-specific settings, the renderer and the line
        /// geometry can be reached without casting.
        /// </summary>
        private readonly ControlContactTextBox textBox;
        /// <summary>
        /// The bubble last seen under the pointer, or null when the pointer is over no bubble or
        /// has left the control.
        /// </summary>
        private TextBlock mouseOverBlock;
        /// <summary>
        /// Whether the pointer was over the enlarged close area of mouseOverBlock at the last move.
        /// </summary>
        private bool pointOnClose;
        /// <summary>
        /// Set on every press. MouseUp removes a bubble only if this is true, so a press that
        /// starts elsewhere and is released on a cross does nothing.
        /// </summary>
        private bool mouseDownOnClose;

        /// <summary>
        /// Read by ContactTextBlockRenderer to decide which cross to draw with the stronger hover
        /// shade.
        /// </summary>
        internal TextBlock MouseOverTextBlock { get { return this.mouseOverBlock; } }
        internal bool MouseOverClose { get { return this.pointOnClose; } }

        public ContactTextBlockActionHandler(ControlContactTextBox textBox) : base(textBox)
        {
            this.textBox = textBox;
        }

        /// <summary>
        /// Sets the cursor first, then updates the hover state. A repaint is requested only when
        /// the hovered block or the close-hover flag changes, so ordinary moves inside one bubble
        /// cause no redraw.
        /// </summary>
        public override void MouseMove(TextBlock block, Point mouseLocation)
        {
            // Bubbles show the arrow cursor unless the bubble is being edited and the pointer is
            // off its cross. Every other case keeps the base text-box cursor handling.
            if ((block is SelectableTextBlock) &&
                (textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble) &&
                (!isBlockBeingEdited(block) || pointOnClose))
            {
                textBox.Cursor = Cursors.Default;
            }
            else
            {
                base.MouseMove(block, mouseLocation);
            }

            if (block is SelectableTextBlock selToken &&
                textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble)
            {
                bool oldPointOnClose = this.pointOnClose;
                this.pointOnClose = isPointOnClose(selToken, mouseLocation);

                // Compared before mouseOverBlock is overwritten, so entering a new bubble or
                // crossing the cross edge both trigger exactly one Invalidate.
                if (mouseOverBlock != block || oldPointOnClose != pointOnClose)
                {
                    textBox.Invalidate();
                }
                mouseOverBlock = block;
            }
            else
            {
                // Invalidates only when leaving a bubble, clearing a hover highlight that would
                // otherwise stay drawn.
                if (mouseOverBlock != null)
                {
                    mouseOverBlock = null;
                    textBox.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears the hover state without invalidating, so any cross highlight stays until the next
        /// repaint.
        /// </summary>
        public override void MouseLeave()
        {
            base.MouseLeave();

            this.mouseOverBlock = null;
            this.pointOnClose = false;
        }

        /// <summary>
        /// Removes a bubble only when the press began on its close area and the release is still on
        /// it. Base handling then runs in every case.
        /// </summary>
        public override bool MouseUp(TextBlock block, Point mouseLocation)
        {
            if (block is SelectableTextBlock selToken &&
                    textBox.SelectableTextBlockStyle == TextBlockStyle.Bubble &&
                    mouseDownOnClose &&
                    isPointOnClose(selToken, mouseLocation))
            {
                // SetUndo is called before the block list changes.
                textBox.SetUndo();
                // The block may already have left TextBlocks, for example if an earlier handler
                // removed it, so removal is guarded.
                if (textBox.TextBlocks.IndexOf(block) >= 0)
                {
                    removeTextBlocks(new List<TextBlock>() { block });
                }
            }

            return base.MouseUp(block, mouseLocation);
        }

        /// <summary>
        /// The close-press flag is recorded for every block before any other handling. A press on a
        /// distribution list's expand glyph replaces the list with its members and returns true, so
        /// the base press handling is skipped for that click.
        /// </summary>
        public override bool MouseDown(TextBlock block, Point mouseLocation)
        {
            this.mouseDownOnClose = block is SelectableTextBlock selToken && isPointOnClose(selToken, mouseLocation);

            if (block is ContactTextBlock token)
            {
                ContactItem contact = token.Contact;
                if ((contact.Type == ContactType.DistributionList) &&
                    textBox.ShowExpandableDistributionLists)
                {
                    ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
                    if (renderer != null)
                    {
                        if (renderer.getGlyphRect(block).Contains(mouseLocation))
                        {
                            bool expandDistributionList = true;
                            // With the setting on, the user is asked first. Yes expands and keeps
                            // asking only if "don't ask again" stays unchecked. No cancels the
                            // expansion and leaves the setting unchanged.
                            if (Program.Settings.NotifyExpandingDistributionList)
                            {
                                TaskDialog ctd = new TaskDialog();
                                ctd.WindowTitle = Resources.UI.Controls_base.ExpandList;
                                ctd.MainInstruction = Resources.UI.Controls_base.ExpandDistributionList;
                                ctd.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
                                ctd.DefaultButton = (int)DialogResult.Yes;
                                ctd.VerificationFlagChecked = false;
                                ctd.VerificationText = Resources.UI.Controls_base.DontAskMeAgain;
                                ctd.MainIcon = MessageBoxIcon.Question;

                                if (ctd.Show(this.textBox.ParentForm) == (int)DialogResult.Yes)
                                {
                                    Program.Settings.NotifyExpandingDistributionList = !ctd.VerificationFlagChecked;
                                }
                                else
                                {
                                    expandDistributionList = false;
                                }
                            }

                            if (expandDistributionList)
                            {
                                // The list's own block is removed before its members are inserted,
                                // so the list and its members never appear together.
                                if (textBox.TextBlocks.IndexOf(block) >= 0)
                                {
                                    removeTextBlocks(new List<TextBlock>() { block });
                                }
                                List<TextBlock> newBlocks = new List<TextBlock>();
                                IEnumerable dlMembers = CommonOperations.GetDistributionMembers(contact);
                                foreach (DistributionMember member in dlMembers)
                                {
                                    MailAddress address;
                                    // Members whose Email does not parse are skipped silently, so
                                    // a list with no valid addresses just disappears.
                                    if (MailAddress.TryCreate(member.Email, out address))
                                    {
                                        TextBlock block2;
                                        if (member.Contact != null)
                                        {
                                            block2 = new ContactTextBlock(textBox, member.Contact, address);
                                        }
                                        else
                                        {
                                            // A member with a display name becomes text such as
                                            // "Sales" <address>. A member with an empty or
                                            // whitespace name uses the bare address.
                                            string str = !string.IsNullOrWhiteSpace(member.DisplayName) ?
                                                string.Format("\"{0}\" <{1}>", member.DisplayName, member.Email) : member.Email;
                                            block2 = new MailAddressTextBlock(str, address);
                                        }
                                        newBlocks.Add(block2);
                                    }
                                }

                                this.insertTextBlocks(newBlocks);
                                // Lays out again at once, because the inserted blocks change line
                                // wrapping and bubble positions.
                                textBox.PerformLayout();
                                return true;
                            }
                        }
                    }
                }
            }
            return base.MouseDown(block, mouseLocation);
        }

        /// <summary>
        /// Returns true when the double-click was handled and false for blocks it does not act on.
        /// Contacts of type Contact either start a chat or open the contact form, depending on
        /// whether the click hit the online-status icon.
        /// </summary>
        public override bool MouseDoubleClick(TextBlock block, Point mouseLocation)
        {
            if (block is ContactTextBlock cTextBlock)
            {
                ContactItem contact = cTextBlock.Contact;
                if (CommonOperations.IsRecipientsHistoryContact(contact))
                {
                    CommonOperations.ShowContactFromMailAddress(this.textBox, MailAddress.Create(contact.PrimaryEmailAddress));
                    return true;
                }
                else if (contact.Type == ContactType.Contact)
                {
                    // Counts the IM entries whose suitable account reports a status other than
                    // Offline, Invisible or Unknown. It keeps the account and contact of the last
                    // such entry, which is only used when exactly one is found.
                    int contactCount = 0;
                    IIMAccount chosenAccount = null;
                    ContactItem chosenContact = null;
                    foreach (ContactIM contactIM in contact.InstantMessengers)
                    {
                        IIMAccount sourceAccount = null;
                        ContactItem matchedContact = null;
                        sourceAccount = IMCommon.GetSuitableIMAccount(contact, contactIM,
                            out matchedContact);
                        if (sourceAccount != null)
                        {
                            OnlineStatus status = sourceAccount.GetUinOnlineStatus(contactIM).Status;
                            if (status != OnlineStatus.Offline && status != OnlineStatus.Invisible &&
                                status != OnlineStatus.Unknown)
                            {
                                contactCount++;
                                chosenContact = matchedContact;
                                chosenAccount = sourceAccount;
                            }
                        }
                    }

                    ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
                    if (renderer != null && renderer.getOnlineStatusRect(block).Contains(mouseLocation))
                    {
                        // Exactly one reachable IM chats directly. With none reachable but a
                        // single IM listed, the primary IM is tried even though it is not online.
                        // Any other combination, such as several online or none with several
                        // listed, shows a menu of IM choices at the click point.
                        if (contactCount == 1)
                        {
                            IMManager.Instance.StartChat(this.textBox, chosenAccount, chosenContact);
                        }
                        else if (contactCount == 0 && contact.InstantMessengers.Count == 1)
                        {
                            IIMAccount sourceAccount = IMCommon.GetSuitableIMAccount(contact, contact.PrimaryIM.EnsureNotNull(),
                                out ContactItem matchedContact);

                            if (sourceAccount != null && matchedContact != null)
                            {
                                IMManager.Instance.StartChat(this.textBox, sourceAccount, matchedContact);
                            }
                        }
                        else
                        {
                            int count = 0;
                            ContextMenuStripEx cms = new ContextMenuStripEx();
                            new ContactContextMenuBuilder(this.textBox)
                            {
                                FocusedContact = contact
                            }.CreateIMContextMenu(contact, cms.Items, null, ref count);

                            cms.Show(this.textBox, mouseLocation);
                        }
                    }
                    else
                    {
                        // A double-click outside the status icon, or with no contact renderer,
                        // opens the contact form on its General page.
                        formContact.ShowContactForm(cTextBlock.Contact, null, formContact.UIContactPage.General);
                    }
                    return true;
                }
                else if (contact.Type == ContactType.DistributionList)
                {
                    FormDistributionList.ShowDistributionListForm(contact, false);
                    return true;
                }
            }
            else if (block is MailAddressTextBlock mRef)
            {
                CommonOperations.ShowContactFromMailAddress(this.textBox, mRef.Address);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Widens the drawn cross into a hit area almost as tall as the block's first line, so a
        /// small cross is easy to click. For example, a 20-pixel line and a 10-pixel cross inflate
        /// by (20-2-10)/2 = 4 on each side, giving an 18 by 18 area. Without a
        /// ContactTextBlockRenderer, no point counts as on the cross.
        /// </summary>
        private bool isPointOnClose(SelectableTextBlock block, Point pt)
        {
            ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
            if (renderer != null)
            {
                Rectangle closeBtnRect = renderer.getTextBlockCloseButtonRect(block);
                Rectangle lineRect = textBox.getLineRectangle(block, 0);
                closeBtnRect.Inflate(new Size((lineRect.Height - 2 - closeBtnRect.Width) / 2,
                    (lineRect.Height - 2 - closeBtnRect.Height) / 2));

                return closeBtnRect.Contains(pt);
            }
            return false;
        }
    }
}
