/*
 * Shows a folder's contacts as painted cards and runs commands on them. CreateView opens a contact
 * view sorted by the file-as name and then the display name. The control keeps that view until
 * DestroyView or Dispose releases it. DrawItem paints each card from the contact's fields.
 * Commands take their contacts from SelectedItems, or from ActiveItems when started from the
 * context menu, and hand them to the shared contact, clipboard, printing and category operations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.DataObjects;
using RenriVel.Utils;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.Contact
{
	/// <summary>
	/// The contacts of a folder as business cards: each card shows the contact's name, job,
	/// company, first e-mail address and phone numbers. Cards are sorted by the file-as name, so
	/// typing a letter (or the letter selector) goes to the first contact filed under it.
	/// </summary>
	public class ControlContactBusinessCards : ControlContactBusinessCardsNonGenericParent, ICategoryGroupEditable
	{
		/// <summary>
		/// The view made by CreateView, kept so DestroyView and Dispose can release it; null while
		/// no view exists.
		/// </summary>
		private ICollectionView<ContactItem> contactView;
		/// <summary>
		/// Only stored here; the base class reads and writes it through GetLastSelectedItem and
		/// SetLastSelectedItem.
		/// </summary>
		private ContactItem lastSelectedItem;

		public ControlContactBusinessCards()
		{
			CardSize = new Size(260, 140);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The null check covers a control that never created a view.
				contactView?.Dispose();
			}
			base.Dispose(disposing);
		}

		#region View

		public override SortField PrimarySortField => ContactSort.FileAs;

		public override SortField SecondarySortField => ContactSort.DisplayName;

		protected override void DestroyView()
		{
			base.DestroyView();
			// Nulling the field after disposing means a later Dispose does not dispose the same
			// view again.
			contactView?.Dispose();
			contactView = null;
		}

		protected override IBindableList<ContactItem> CreateView(IViewProvider folder, CancellationToken token)
		{
			// Stored before it is returned, since this control remains responsible for disposing
			// it.
			contactView = folder.CreateContactView(this, token, PrimarySortField, SecondarySortField);
			return contactView;
		}

		protected override ContactItem GetLastSelectedItem()
		{
			return lastSelectedItem;
		}

		protected override void SetLastSelectedItem(ContactItem item)
		{
			lastSelectedItem = item;
		}

		protected override string GetItemText(ContactItem item)
		{
			// Falls back to Caption when FileAs is null or empty; FileAs "" with Caption "Ann Lee"
			// gives "Ann Lee".
			return string.IsNullOrEmpty(item.FileAs) ? item.Caption : item.FileAs;
		}

		protected override string GetNoItemsToShowText()
		{
			return Resources.UI.Controls_base.NoContactsToShow;
		}

		protected override IRawElementProviderSimple GetUIAutomationProvider()
		{
			return new Automation.ControlContactBusinessCardsAutomationProvider(this);
		}

		protected override BaseDataObject GetDataObject(IEnumerable<ContactItem> items)
		{
			return ContactDataObject.Create(items, FolderNew);
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Paints one card: background and border, the name in bold over a line, then the job
		/// title and company, the first e-mail address and the phone numbers, each on its own line
		/// as far as the card has room.
		/// </summary>
		protected override void DrawItem(Graphics gr, ContactItem item, Rectangle itemRectangle)
		{
			SolidBrush brush;
			Pen pen;
			if (SelectedItems.Contains(item))
			{
				// A selected card keeps its selected look when the control loses focus, but with
				// the inactive brush.
				brush = Focused ? brushSelectedCardBackground : brushSelectedInactiveCardBackground;
				pen = penSelectedCardBorder;
			}
			else
			{
				brush = brushCardBackground;
				pen = penCardBorder;
			}

			var originalMode = gr.SmoothingMode;
			gr.SmoothingMode = SmoothingMode.AntiAlias;
			var cornerRadius = AllowRoundedCorners ? RoundedCornerRadius : 0;
			// No fill when the brush would match the control's BackColor or is transparent.
			if (brush.Color != BackColor && !brush.Color.IsTransparent())
			{
				var background = new RectangleF(itemRectangle.Location, itemRectangle.Size);
				// The fill is trimmed by half a pixel at the right and bottom, and the border uses
				// Width - 1 and Height - 1, so both are drawn inside itemRectangle.
				background.Width -= 0.5f;
				background.Height -= 0.5f;
				ExtendedGraphics.FillRoundRectangle(gr, brush, background, cornerRadius);
			}
			if (!pen.Color.IsTransparent())
			{
				ExtendedGraphics.DrawRoundRectangle(gr, pen, new Rectangle(itemRectangle.X, itemRectangle.Y, itemRectangle.Width - 1, itemRectangle.Height - 1), cornerRadius);
			}
			// Restored so that the text and the rule below are drawn in the caller's mode, not
			// anti-aliased.
			gr.SmoothingMode = originalMode;

			int margin = ScaleUtils.Scale(this, 10);
			// Inset by a scaled 10 pixels on each side; at a scale of 1 a 260 by 140 card leaves
			// 240 by 120 for text.
			var textRectangle = Rectangle.Inflate(itemRectangle, -margin, -margin);
			const TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;

			using (var boldFont = new Font(Font, FontStyle.Bold))
			{
				var nameRectangle = new Rectangle(textRectangle.X, textRectangle.Y, textRectangle.Width, boldFont.Height);
				TextRenderer.DrawText(gr, item.Caption, boldFont, nameRectangle, ForeColor, flags);
				int lineY = nameRectangle.Bottom + ScaleUtils.Scale(this, 3);
				if (penHorizontalLine != null && !penHorizontalLine.Color.IsTransparent())
					gr.DrawLine(penHorizontalLine, textRectangle.X, lineY, textRectangle.Right, lineY);
				// Y moves to 4 scaled pixels below the rule and Height shrinks by the same amount,
				// so Bottom is unchanged; with Y 10, a bold height of 16 and a scale of 1, lineY
				// is 29, Y becomes 33 and Height drops by 23.
				textRectangle.Height -= lineY + ScaleUtils.Scale(this, 4) - textRectangle.Y;
				textRectangle.Y = lineY + ScaleUtils.Scale(this, 4);
			}

			var lines = new List<string>();
			// Empty parts are left out: "Manager" with no organization gives "Manager", and when
			// both are empty no job line is added.
			string job = string.Join(", ", new[] { item.Title, item.Organization }.Where(s => !string.IsNullOrEmpty(s)));
			if (job.Length > 0)
				lines.Add(job);
			if (!string.IsNullOrEmpty(item.Email1Address))
				lines.Add(item.Email1Address);
			// Phones appear in the order work, mobile, home, and empty ones are skipped.
			foreach (var phone in new[] { item.WorkPhone, item.MobilePhone, item.HomePhone })
			{
				if (!string.IsNullOrEmpty(phone))
					lines.Add(phone);
			}

			int y = textRectangle.Y;
			foreach (var line in lines)
			{
				// A line that would reach past the bottom ends the loop, so it and every later
				// line are left out rather than drawn clipped.
				if (y + Font.Height > textRectangle.Bottom)
					break;
				TextRenderer.DrawText(gr, line, Font, new Rectangle(textRectangle.X, y, textRectangle.Width, Font.Height), ForeColor, flags);
				y += Font.Height;
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// The contacts a command works on: the selection, or from the context menu the focused
		/// card when it is not selected.
		/// </summary>
		private List<ContactItem> GetCommandItems(bool fromContextMenu)
		{
			// Copied into a list so the command works on a fixed set even if the selection changes
			// meanwhile.
			return (fromContextMenu ? ActiveItems : SelectedItems).ToList();
		}

		public void Open()
		{
			Open(false);
		}

		public override void Open(bool fromContextMenu)
		{
			// From the context menu the first active item is opened, otherwise the focused one;
			// nothing happens when that is null.
			var item = fromContextMenu ? ActiveItems.FirstOrDefault() : FocusedItem;
			if (item != null)
				OpenItem(item);
		}

		protected override void OpenItem(ContactItem item)
		{
			OpenContactItem(item);
		}

		/// <summary>
		/// Opens the contact's form (or its distribution list, or its chat profile).
		/// </summary>
		public void OpenContactItem(ContactItem contact)
		{
			if (contact != null)
				Contacts.CommonOperations.OpenContactDetails(contact);
		}

		public void Delete(bool deleteForever = false)
		{
			Delete(deleteForever, false);
		}

		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation = false)
		{
			try
			{
				var items = GetCommandItems(fromContextMenu);
				if (items.Count == 0)
					return;

				// The confirmation names the contact only for a single item; with several it gets
				// null.
				string deletedItemName = items.Count == 1 ? items[0].Caption : null;
				if (!noConfirmation && !UIUtils.AllowDelete(ItemType.Contact, deletedItemName))
					return;

				Cursor.Current = Cursors.WaitCursor;
				// Both a direct OperationException and one wrapped in a TargetInvocationException
				// are shown as a warning instead of being thrown.
				Commands.MoveToTrashCommandFactory.Create(items, !permanently, permanently, true).SetUndoIfPossibleAndExecute();
			}
			catch (OperationException ex)
			{
				MessageBox.Show(ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (TargetInvocationException ex) when (ex.InnerException is OperationException operationError)
			{
				MessageBox.Show(ParentForm, operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// The early returns happen before the wait cursor is set, so only paths that set it
			// reach this reset.
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Moves the selected contacts to <paramref name="targetFolder"/>; without one the user
		/// picks the folder.
		/// </summary>
		public void MoveToFolder(Folder targetFolder = null)
		{
			var items = SelectedItems.ToList();
			if (items.Count > 0)
				Contacts.CommonOperations.MoveOrCopyToFolder(ParentForm, items, targetFolder, true, FolderNew);
		}

		/// <summary>
		/// Copies the selected contacts to <paramref name="targetFolder"/>; without one the user
		/// picks the folder.
		/// </summary>
		public void CopyToFolder(Folder targetFolder = null)
		{
			var items = SelectedItems.ToList();
			if (items.Count > 0)
				Contacts.CommonOperations.MoveOrCopyToFolder(ParentForm, items, targetFolder, false, FolderNew);
		}

		public void CutToClipboard()
		{
			var items = SelectedItems.ToList();
			if (items.Count > 0)
				Contacts.CommonOperations.CopyToClipboard(items, true);
		}

		public void CopyToClipboard()
		{
			var items = SelectedItems.ToList();
			if (items.Count > 0)
				Contacts.CommonOperations.CopyToClipboard(items, false);
		}

		public void PasteFromClipboard()
		{
			// Pasting needs a target folder and a control that is not read-only.
			if (FolderNew != null && !ReadOnly)
				Contacts.CommonOperations.PasteFromClipboard(ParentForm, FolderNew);
		}

		/// <summary>
		/// Saves the selected contacts to files.
		/// </summary>
		public void SaveAs()
		{
			var items = SelectedItems.ToList();
			// One contact uses the single-item overload and several use the list overload; an
			// empty selection does nothing.
			if (items.Count == 1)
				Contacts.CommonOperations.SaveAs(ParentForm, items[0]);
			else if (items.Count > 1)
				Contacts.CommonOperations.SaveAs(ParentForm, items);
		}

		/// <summary>
		/// False when AllItems is null or has no items, which also makes PrintAll return at once.
		/// </summary>
		public bool CanPrintAll => AllItems != null && AllItems.Count > 0;

		/// <summary>
		/// Prints every contact shown, as a phone list sorted by the file-as name, on a printer
		/// the user picks.
		/// </summary>
		public void PrintAll()
		{
			if (!CanPrintAll)
				return;
			// Every item shown is printed regardless of the selection, with the phone list view
			// sorted by the filed-as name.
			RenriVel.Printing.Contact.ContactPrinter.PrintMultiple(this, AllItems.Cast<IContact>().ToList(), new RenriVel.Printing.Contact.ContactPhoneListView()
			{
				SortBy = RenriVel.Printing.SortParameter.FiledAs,
			}, false);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (HandleShortcuts)
			{
				var keyEventArgs = new KeyEventArgs(keyData);
				// Only the copy shortcut is handled here; returning true keeps the key from being
				// processed further, while other keys, and all keys when HandleShortcuts is off,
				// go to the base class.
				if (keyEventArgs.KeyData.IsCopy())
				{
					CopyToClipboard();
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region ICategoryGroupEditable

		/// <summary>
		/// The category members expose the same contacts as ActiveItems and SelectedItems, typed
		/// for the category menus.
		/// </summary>
		public IEnumerable<ICategorizableItem> ActiveCategoriesItems => ActiveItems.Cast<ICategorizableItem>();

		public IEnumerable<ICategorizableItem> SelectedCategoriesItems => SelectedItems.Cast<ICategorizableItem>();

		public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
		{
			// These three methods only forward to the shared category operations; the control
			// keeps no category state of its own.
			UI.Categories.CommonOperations.AddCategories(items, categories);
		}

		public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
		{
			UI.Categories.CommonOperations.RemoveCategories(items, categories);
		}

		public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
		{
			UI.Categories.CommonOperations.ToggleCategory(items, category);
		}

		#endregion
	}
}
