/*
 * Handles mouse input for the blocks of a ControlContactTextBox. It tracks which selectable block
 * is under the pointer and whether the pointer is on that block's close cross, and
 * ContactTextBlockRenderer reads this to pick colors. It removes a block when both press and
 * release land on the close cross, and it replaces a distribution list with its member blocks when
 * its expand glyph is clicked. Double-clicks start an IM chat, open a contact or list form, or
 * create a contact from an address. All hit areas come from the renderer's rectangle methods, so
 * if the text box uses another renderer these hit tests fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Common.UI.Controls;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.Accounts;
using RenriVel.Resources.UI;
using RenriVel.IM;
using RenriVel.UI.Forms;
using RenriVel.Storage.Application;
using RenriVel.Mail;
using RenriVel.UI.Contacts;
using RenriVel.Common.UI.TaskDialog;

namespace RenriVel.UI.Controls
{
	class ContactTextBlockActionHandler : TextBlockActionHandler
	{
		private ControlContactTextBox textBox;

		/// <summary>
		/// Selectable block under the pointer on the last MouseMove, kept only in Normal style; the
		/// renderer compares it with each block it draws to choose the hover text color.
		/// </summary>
		private TextBlock mouseOverBlock = null;
		/// <summary>
		/// Whether the pointer is inside the close hit area of mouseOverBlock; the renderer uses it
		/// to darken the cross.
		/// </summary>
		private bool pointOnClose = false;
		/// <summary>
		/// Recorded on MouseDown so that MouseUp removes a block only when the press also started
		/// on the close area; a drag that ends on the cross removes nothing.
		/// </summary>
		private bool mouseDownOnClose = false;

		internal TextBlock MouseOverTextBlock
		{
			get
			{
				return mouseOverBlock;
			}
		}

		internal bool MouseOverClose
		{
			get
			{
				return pointOnClose;
			}
		}

		public ContactTextBlockActionHandler(ControlContactTextBox textBox)
			: base(textBox)
		{
			this.textBox = textBox;
		}

		public override void MouseMove(TextBlock block, System.Drawing.Point mouseLocation)
		{
			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				// Outside edit mode the whole pill, and its close cross at all times, shows the
				// default cursor instead of whatever the base handler would set.
				if (!isBlockBeingEdited(block) || pointOnClose)
				{
					textBox.Cursor = Cursors.Default;
				}
				else
				{
					base.MouseMove(block, mouseLocation);
				}
			}
			else
			{
				base.MouseMove(block, mouseLocation);
			}

			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				bool prevPointOnClose = pointOnClose;
				pointOnClose = isPointOnClose((SelectableTextBlock)block, mouseLocation);

				// Repaint only when the hovered block or the close-hover flag changes, not on
				// every pixel of movement.
				if (mouseOverBlock != block || prevPointOnClose != pointOnClose)
				{
					textBox.Invalidate();
				}

				mouseOverBlock = block;
			}
			else if (mouseOverBlock != null)
			{
				mouseOverBlock = null;
				textBox.Invalidate();
			}
		}

		/// <summary>
		/// Hover state is cleared without invalidating, so the last hover colors stay until the
		/// next repaint.
		/// </summary>
		public override void MouseLeave()
		{
			base.MouseLeave();

			mouseOverBlock = null;
			pointOnClose = false;
		}

		public override bool MouseUp(TextBlock block, System.Drawing.Point mouseLocation)
		{
			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal &&
			    mouseDownOnClose &&
			    isPointOnClose((SelectableTextBlock)block, mouseLocation))
			{
				// The undo point is taken before removal so the deletion can be undone; the index
				// check skips a block that is no longer in the box.
				textBox.SetUndo();

				if (textBox.TextBlocks.IndexOf(block) >= 0)
				{
					removeTextBlocks(new List<TextBlock> { block });
				}
			}

			// The base MouseUp runs in every case, including after a removal.
			return base.MouseUp(block, mouseLocation);
		}

		public override bool MouseDown(TextBlock block, System.Drawing.Point mouseLocation)
		{
			// Set on every press, so a press anywhere else clears a flag left over from an earlier
			// press.
			mouseDownOnClose = block is SelectableTextBlock &&
							   isPointOnClose((SelectableTextBlock)block, mouseLocation);

			if (block is ContactTextBlock)
			{
				ContactItem contact = ((ContactTextBlock)block).Contact;

				if (contact.Type == ContactType.DistributionList && textBox.ShowExpandableDistributionLists)
				{
					ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
					if (renderer != null)
					{
						if (renderer.getGlyphRect(block).Contains(mouseLocation))
						{
							bool expand = true;

							// The setting defaults to true. After a Yes, the stored value is the
							// negation of the check box, so ticking it stops further prompts. Any
							// other answer cancels the expansion, and the click then falls through
							// to the base MouseDown.
							if (Program.Settings.GetValue("NotifyExpandingDistributionList", true))
							{
								TaskDialog td = new TaskDialog();
								td.WindowTitle		= UI.Controls_base.ExpandList;
								td.MainInstruction	= UI.Controls_base.ExpandDistributionList;
								td.CommonButtons	= TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
								td.DefaultButton	= TaskDialogResult.Yes;
								td.VerificationFlagChecked = false;
								td.VerificationText = UI.Controls_base.DontAskMeAgain;
								td.MainIcon			= MessageBoxIcon.Question;

								if (td.Show() == TaskDialogResult.Yes)
								{
									Program.Settings.SetValue("NotifyExpandingDistributionList", !td.VerificationFlagChecked);
								}
								else
								{
									expand = false;
								}
							}

							if (expand)
							{
								// remove the distribution list block
								if (textBox.TextBlocks.IndexOf(block) >= 0)
								{
									removeTextBlocks(new List<TextBlock> { block });
								}

								int insertedBlocks = 0;
								List<TextBlock> blocksToInsert = new List<TextBlock>();

								// expand the distribution list members
								foreach (DistributionMember member in CommonOperations.GetDistributionMembers(contact))
								{
									TextBlock mblock;

									// Members with a known contact become contact blocks showing
									// the member's address; others become plain address blocks
									// that use the email for both arguments.
									if (member.Contact != null)
									{
										mblock = new ContactTextBlock(textBox, member.Contact, member.Email);
									}
									else
									{
										mblock = new MailAddressTextBlock(member.Email, member.Email);
									}

									blocksToInsert.Add(mblock);
									insertedBlocks++;
								}

								insertTextBlocks(blocksToInsert);

								textBox.PerformLayout();

								// The click is consumed here, so the base MouseDown is not called
								// after an expansion.
								return true;
							}
						}
					}
				}
			}

			return base.MouseDown(block, mouseLocation);
		}

		/// <summary>
		/// A recipients-history contact, or a plain address block, opens contact creation for that
		/// address. A personal contact counts its IM entries whose suitable account reports a
		/// status other than Offline, Unknown or Invisible. A double-click on the status icon then
		/// acts on that count, and a double-click elsewhere opens the contact form. Any other block
		/// returns false.
		/// </summary>
		public override bool MouseDoubleClick(TextBlock block, System.Drawing.Point mouseLocation)
		{
			if (block is ContactTextBlock)
			{
				ContactTextBlock ctb = (ContactTextBlock)block;

				if (CommonOperations.IsRecipientsHistoryContact(ctb.Contact))
				{
					CommonOperations.CreateContactInFolder(textBox, ctb.Contact.PrimaryEmailAddress);
					return true;
				}
				else if (ctb.Contact.Type == ContactType.Personal)
				{
					int accounts = 0;
					IIMAccount firstValidAccount = null;
					ContactItem firstValidContact = null;
					
					foreach (ContactIM im in ctb.Contact.InstantMessengers)
					{
						ContactItem validContact;

						IIMAccount account = Common.GetSuitableIMAccount(ctb.Contact, im, out validContact);

						if (account != null)
						{
							OnlineStatus status = account.GetUinOnlineStatus(im.SpecificUin).Status;

							if (status != OnlineStatus.Offline &&
								status != OnlineStatus.Unknown &&
								status != OnlineStatus.Invisible)
							{
								accounts++;
								firstValidContact = validContact;
								firstValidAccount = account;
							}
						}
					}

					ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
					if (renderer != null)
					{
						if (renderer.getOnlineStatusRect(block).Contains(mouseLocation))
						{
							// For example, two IM entries with one online give a count of 1 and a
							// direct chat. Two offline entries give a count of 0 with two entries,
							// so a menu is shown.
							if (accounts == 1)
							{
								IMManager.Instance.StartChat(firstValidAccount, firstValidContact);
							}
							else
							{
								// With no reachable account but exactly one IM entry, a chat is
								// started through the primary IM regardless of its status.
								if (accounts == 0 && ctb.Contact.InstantMessengers.Count == 1)
								{
									ContactItem validContact;

									IIMAccount account = Common.GetSuitableIMAccount(ctb.Contact, ctb.Contact.PrimaryIM, out validContact);
									if (account != null)
									{
										IMManager.Instance.StartChat(account, validContact);
									}
								}
								else
								{
									int count = 0;
									ContextMenuStripEx menu = new ContextMenuStripEx();
									ContextMenuBuilder builder = new ContextMenuBuilder(textBox);
									builder.FocusedContact = ctb.Contact;
									builder.CreateIMContextMenu(ctb.Contact, menu.Items, null, ref count);
									menu.Show(textBox, mouseLocation);
								}
							}
							return true;
						}
					}
					
					formContact.ShowContactForm(ctb.Contact);
					return true;
				}
				else if (ctb.Contact.Type == ContactType.DistributionList)
				{
					FormDistributionList.ShowDistributionListForm(ctb.Contact);
					return true;
				}
			}
			else if (block is MailAddressTextBlock)
			{
				CommonOperations.CreateContactInFolder(textBox, ((MailAddressTextBlock)block).Address);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Grows the drawn close rectangle to a square about two pixels smaller than the first
		/// line's height. For example, a 10x10 cross on a 20-pixel line is inflated by (20-2-10)/2
		/// = 4 on each side, giving 18x18. If the line is shorter than the cross plus 2, the area
		/// shrinks instead.
		/// </summary>
		private bool isPointOnClose(SelectableTextBlock block, Point pt)
		{
			ContactTextBlockRenderer renderer = textBox.TextBlockRenderer as ContactTextBlockRenderer;
			if (renderer != null)
			{
				Rectangle rect = renderer.getTextBlockCloseButtonRect(block);
				Rectangle lineRect = textBox.getLineRectangle(block, 0);

				rect.Inflate(new Size((lineRect.Height - 2 - rect.Width) / 2,
									  (lineRect.Height - 2 - rect.Height) / 2));

				return rect.Contains(pt);
			}

			return false;
		}
	}
}
