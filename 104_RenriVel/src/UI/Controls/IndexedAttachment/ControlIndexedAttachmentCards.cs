/*
 * Shows indexed attachments as a grid of cards and routes keyboard and context-menu commands to
 * shared attachment operations. The base class calls CreateView to build the attachment view from
 * the current SortFields. OnVisibleChanged asks SortFieldsAction for fresh sort fields and reloads
 * the folder when they differ. DrawItem paints each card: background, border, a filename box at
 * the bottom, and a thumbnail or file icon above it. Commands from the context menu act on
 * ActiveItems; commands from the keyboard or callers act on SelectedItems.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Preview;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.IndexedAttachment;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Streams;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.IndexedAttachments;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.IndexedAttachment;

public class ControlIndexedAttachmentCards : ControlIndexedAttachmentCardsNonGenericParent
{
	/// <summary>
	/// Height of the filename box, counted in font lines; with a font height of 15 the box is 30
	/// pixels tall.
	/// </summary>
	private const int MAX_FILENAME_LINES = 2;

	/// <summary>
	/// Supplies jumbo file-type icons when an attachment has no thumbnail; it owns those icons, so
	/// DrawItem never disposes them.
	/// </summary>
	private readonly IconListManager iconListManager;

	/// <summary>
	/// Kept so the view built by CreateView can be disposed in DestroyView and Dispose.
	/// </summary>
	private ICollectionView<IndexedAttachmentItem> attachmentView;

	private IContainer components;
	private ContextMenuStripEx contextMenu_Attachment;
	private ToolStripMenuItemEx openToolStripMenuItem;
	private ToolStripMenuItemEx quickLookToolStripMenuItem;
	private ToolStripSeparator toolStripMenuItem1;
	private ToolStripMenuItemEx saveAsToolStripMenuItem;
	private ToolStripMenuItemEx forwardToolStripMenuItem;
	private ToolStripMenuItemEx openSourceToolStripMenuItem;
	private ToolStripMenuItemEx deleteToolStripMenuItem;
	private ToolStripMenuItemEx downloadToolStripMenuItem;


	/// <summary>
	/// Must be set before the control becomes visible outside design mode, because OnVisibleChanged
	/// invokes it without a null check.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public Func<SortField[]> SortFieldsAction { get; set; }

	/// <summary>
	/// Starts with date sorting; PrimarySortField calls First on this array, so it must never be
	/// empty.
	/// </summary>
	private SortField[] SortFields { get; set; } = new SortField[] { RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Date };


	public ControlIndexedAttachmentCards()
	{
		InitializeComponent();
		iconListManager = new IconListManager(IconReader.IconSize.Jumbo);

		deleteToolStripMenuItem.ImageList = MultiResImageResources.Trash;
		saveAsToolStripMenuItem.ImageList = MultiResImageResources.Save;
		openToolStripMenuItem.ImageList = MultiResImageResources.Open;
		forwardToolStripMenuItem.ImageList = MultiResImageResources.Forward;
		openSourceToolStripMenuItem.ImageList = MultiResImageResources.OpenFile;
		downloadToolStripMenuItem.ImageList = MultiResImageResources.Down;
	}

	protected override bool ShowFocusCues => false;


	protected override void Dispose(bool disposing)
	{
		// The view and the icon manager are released only on managed disposal, together with the
		// designer components.
		if (disposing && components != null)
		{
			attachmentView?.Dispose();
			components.Dispose();
			iconListManager.Dispose();
		}

		base.Dispose(disposing);
	}

	protected override void DestroyView()
	{
		base.DestroyView();

		attachmentView?.Dispose();
	}


	protected override IBindableList<IndexedAttachmentItem> CreateView(IViewProvider folder, CancellationToken token)
	{
		attachmentView = folder.CreateIndexedAttachmentView(this, token, SortFields);
		return attachmentView;
	}


	public override SortField PrimarySortField => SortFields.First();
	/// <summary>
	/// Only the last field counts as secondary: [Date, Name] gives Name, [Date] gives null, and
	/// with three fields the middle one is ignored.
	/// </summary>
	public override SortField SecondarySortField => SortFields.Length > 1 ? SortFields.Last() : null;


	/// <summary>
	/// Returning null, with a setter that does nothing, turns off restoring the last selection for
	/// this view.
	/// </summary>
	protected override IndexedAttachmentItem GetLastSelectedItem()
	{
		//attachment view doesn't support attachment restore
		return null;
	}

	protected override void SetLastSelectedItem(IndexedAttachmentItem item)
	{
	}


	protected override string GetItemText(IndexedAttachmentItem item)
	{
		return item.Name;
	}


	protected override string GetNoItemsToShowText()
	{
		return Resources.UI.Controls_base.NoIndexedAttachmentsToShow;
	}

	protected override string GetNoItemsToShowSubtitle()
	{
		return Resources.UI.Controls_base.NoIndexedAttachmentsToShowSubtitle;
	}

	protected override Image GetNoItemsToShowImage()
	{
		return Properties.Resources.empty_folder_attachments;
	}


	protected override void DrawItem(Graphics gr, IndexedAttachmentItem item, Rectangle itemRectangle)
	{
		// Decide the colors
		SolidBrush brush;
		Pen pen;

		// Selected cards use a different fill depending on whether the control has focus; both
		// share the selected border pen.
		if (SelectedItems.Contains(item))
		{
			brush = Focused ? brushSelectedCardBackground : brushSelectedInactiveCardBackground;
			pen = penSelectedCardBorder;
		}
		else
		{
			brush = brushCardBackground;
			pen = penCardBorder;
		}

		// Decide the smoothing mode
		var originalMode = gr.SmoothingMode;
		gr.SmoothingMode = SmoothingMode.AntiAlias;


		// Decide the corner radius
		var cornerRadius = AllowRoundedCorners ? RoundedCornerRadius : 0;

		// Draw background
		if (brush.Color != BackColor && !brush.Color.IsTransparent())
		{
			// Adjust for border and smoothing mode
			var aRectangleF = new RectangleF(itemRectangle.Location, itemRectangle.Size);
			// Shrinking by half a pixel keeps the anti-aliased fill inside the border drawn next.
			aRectangleF.Width -= 0.5f;
			aRectangleF.Height -= 0.5f;

			ExtendedGraphics.FillRoundRectangle(gr, brush, aRectangleF, cornerRadius);
		}

		// Draw border
		if (!pen.Color.IsTransparent())
		{
			ExtendedGraphics.DrawRoundRectangle(gr, pen, new Rectangle(itemRectangle.X, itemRectangle.Y, itemRectangle.Width - 1, itemRectangle.Height - 1), cornerRadius);
		}

		// Restore original mode
		gr.SmoothingMode = originalMode;

		// Filename box
		var labelRectangle = itemRectangle;
		// For a 140x140 card at the origin with font height 15, the box is 30 tall, Y = 140 - 15 -
		// 30 = 95, X = 15 and width 110.
		labelRectangle.Height = Font.Height * MAX_FILENAME_LINES;
		labelRectangle.Y = itemRectangle.Bottom - 15 - labelRectangle.Height;
		labelRectangle.X += 15;
		labelRectangle.Width -= 30;
		TextRenderer.DrawText(gr, item.Name, Font, labelRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.EndEllipsis | TextFormatFlags.WordEllipsis | TextFormatFlags.NoPadding);

		// Image
		Image image = null;
		bool needDispose = false;

		// Only content types containing "image" try a thumbnail; the bitmap built from its bytes
		// belongs to this method and is disposed after drawing.
		if (item.ContentType.Contains("image"))
		{
			var thumb = item.Thumbnail;
			if (thumb != null)
			{
				image = new Bitmap(new ScatteredMemoryStream(thumb));
				needDispose = true;
			}
		}

		image ??= iconListManager.GetFileIcon(Path.GetExtension(item.Name));

		// Continuing the example: 95 - 0 - 30 = 65 pixels of space, capped at 64 scaled pixels.
		// The image is centred horizontally and centred vertically in the space that starts 15
		// pixels below the card top.
		var availableImageSpace = labelRectangle.Top - itemRectangle.Top - 30;
		var maximumImageResolution = Math.Min(availableImageSpace, ScaleUtils.Scale(this, 64));
		var imageSize = CommonPaintUtils.GetScaledImageSize(image.Size, new Size(maximumImageResolution, maximumImageResolution));

		var imageRectangle = new Rectangle
		(
			itemRectangle.Left + (itemRectangle.Width - imageSize.Width) / 2,
			itemRectangle.Top + 15 + (availableImageSpace - imageSize.Height) / 2,
			imageSize.Width,
			imageSize.Height
		);

		gr.DrawImage(image, imageRectangle);

		if (needDispose)
		{
			image.Dispose();
		}
	}


	protected override IRawElementProviderSimple GetUIAutomationProvider()
	{
		return new Automation.ControlIndexedAttachmentCardListAutomationProvider(this);
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		var keyEventArgs = new KeyEventArgs(keyData);

		// The copy shortcut is taken here, before normal key handling, but only when
		// HandleShortcuts is on.
		if (HandleShortcuts && keyEventArgs.KeyData.IsCopy())
		{
			CopyToClipboard();
			return true;
		}

		return base.ProcessCmdKey(ref msg, keyData);
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		// Space previews the current selection and reports the key as handled only when Preview
		// says so.
		if (keyData == Keys.Space)
		{
			var items = new List<IndexedAttachmentItem>(SelectedItems);
			return CommonOperations.Preview(this, items);
		}

		return base.ProcessDialogKey(keyData);
	}

	/// <summary>
	/// Fire-and-forget wrapper so synchronous menu handlers can start the asynchronous save.
	/// </summary>
	public async void SaveAs(bool fromContextMenu)
	{
		await SaveAsAsync(fromContextMenu);
	}

	public async Task SaveAsAsync(bool fromContextMenu)
	{
		var items = SelectedItems;

		// When the focused item is in the selection, or the call is not from the menu: one
		// selected item saves the focused item, several save them all, and none saves nothing. A
		// right-click on an item outside the selection saves only that focused item.
		if (FocusedItem != null && items.Contains(FocusedItem) || !fromContextMenu)
		{
			if (items.Count == 1)
			{
				if (FocusedItem != null)
				{
					await CommonOperations.SaveAsync(this, FocusedItem);
				}
			}
			else if (items.Count > 1)
			{
				await CommonOperations.SaveMultipleAsync(this, items);
			}
		}
		else
		{
			if (FocusedItem != null)
			{
				await CommonOperations.SaveAsync(this, FocusedItem);
			}
		}
	}

	public override void Open(bool fromContextMenu)
	{
		// A copy of the items is passed, so later changes to the selection cannot change what is
		// opened.
		CommonOperations.OpenMultiple(this, new List<IndexedAttachmentItem>(fromContextMenu ? ActiveItems : SelectedItems), null);
	}

	public void OpenParent(bool fromContextMenu)
	{
		CommonOperations.OpenParent(this, new List<IndexedAttachmentItem>(fromContextMenu ? ActiveItems : SelectedItems));
	}

	public void OpenAttachmentItem(IndexedAttachmentItem item)
	{
		OpenItem(item);
	}

	protected override void OpenItem(IndexedAttachmentItem item)
	{
		CommonOperations.Open(this, item, null);
	}

	public void Forward(bool fromContextMenu)
	{
		var items = fromContextMenu ? ActiveItems : SelectedItems;

		MailAccount account = null;
		// The compose account is preset only when every item resolves to the same mail account.
		// Mixed accounts or no items leave it null for PickMailComposeAccount to choose.
		if (items.Any())
		{
			var firstMailAccount = items.First().Account.GetBindingAccount<MailAccount>();
			if (items.All(i => i.Account.GetBindingAccount<MailAccount>() == firstMailAccount))
			{
				account = firstMailAccount;
			}
		}

		var composeUI = formSendMail.CreateNew((string)null, UIUtils.PickMailComposeAccount(account), null);
		var dataObject = GetDataObject(items);
		// The attachments go into the new message the same way a paste would.
		composeUI.PasteFromDataObject(new DataObject(dataObject));

		composeUI.Show();
	}

	public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation = false)
	{
		try
		{
			var items = fromContextMenu ? ActiveItems.ToList() : SelectedItems;

			if (items.Count > 0)
			{
				// The focused position is captured before deletion so focus can stay near the same
				// spot afterwards.
				var focusedIndex = FocusedItem != null ? AllItems.IndexOf(FocusedItem) : -1;

				string itemName = null;
				if (items.Count == 1)
				{
					itemName = items[0].Name;
				}

				if (!noConfirmation && !UIUtils.AllowDelete(ItemType.IndexedAttachment, itemName))
				{
					return;
				}

				Cursor.Current = Cursors.WaitCursor;

				// A copy of all items minus the deleted ones is used to choose the next focused
				// item.
				var allItems = new List<IndexedAttachmentItem>(AllItems);

				foreach (var item in items)
				{
					allItems.Remove(item);
				}

				CommonOperations.Delete(items);

				items.Clear();

				if (allItems.Count > 0)
				{
					// Example: five items, focus at index 4, items 3 and 4 deleted: three remain
					// and focus goes to index min(4, 2) = 2. With no focus (-1), index 0 is used.
					var index = Math.Max(0, Math.Min(focusedIndex, allItems.Count - 1));

					if (index < allItems.Count)
					{
						setFocusedItem(allItems[index], true);
						selectionMark = index;
					}
				}
				else
				{
					setFocusedItem(null, false);
				}
			}
		}
		catch (OperationException ex)
		{
			MessageBox.Show(ParentForm, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		catch (TargetInvocationException ex)
		{
			if (ex.InnerException is OperationException operationError)
			{
				MessageBox.Show(ParentForm, operationError.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				throw;
			}
		}

		// Reached after success or a handled error; a cancelled confirmation returns earlier,
		// before the wait cursor is set.
		Cursor.Current = Cursors.Arrow;
	}

	public void CopyToClipboard()
	{
		Cursor.Current = Cursors.WaitCursor;

		try
		{
			// Clipboard errors are ignored and only the cursor is reset.
			Clipboard.SetDataObject(GetDataObject(SelectedItems).EnsureNotNull().AsIDataObject());
		}
		catch (ExternalException)
		{
		}

		Cursor.Current = Cursors.Default;
	}

	protected override BaseDataObject GetDataObject(IEnumerable<IndexedAttachmentItem> items)
	{
		return CommonAttachmentDataObject.Create(items);
	}


	protected override void OnVisibleChanged(EventArgs e)
	{
		if (Visible && !UIUtils.DesignMode)
		{
			var sortFields = SortFieldsAction.Invoke();

			// Reloading only on a real change avoids re-querying the folder every time the control
			// is shown.
			if (SortFields == null || !sortFields.SequenceEqual(SortFields))
			{
				SortFields = sortFields;

				if (Folder != null)
				{
					SetFolderAsync(Folder);
				}
			}
		}

		base.OnVisibleChanged(e);
	}

	private void contextMenu_Attachment_Opening(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Download appears only for items from mail with the HasAttachment flag. Delete is hidden
		// if any item is TNEF, and Quick Look only where the preview panel is supported.
		var containsDownloadable = ActiveItems.Any(i => i.ParentItemType == ItemType.Mail && i.Flags.HasFlag(IndexedAttachmentFlags.HasAttachment));
		var containsTnef = ActiveItems.Any(i => i.IsTNEF);

		downloadToolStripMenuItem.Visible = containsDownloadable;
		deleteToolStripMenuItem.Visible = !containsTnef;

		quickLookToolStripMenuItem.Visible = PreviewPanel.IsSupported;
	}

	private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// This menu entry opens only the focused item, unlike Open, which opens several.
		OpenItem(FocusedItem);
	}

	private void quickLookToolStripMenuItem_Click(object sender, EventArgs e)
	{
		var items = new List<IndexedAttachmentItem>(SelectedItems);
		CommonOperations.Preview(this, items);
	}

	private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
	{
		SaveAs(true);
	}

	private void ForwardToolStripMenuItem_Click(object sender, EventArgs e)
	{
		Forward(true);
	}

	private void OpenParentItemToolStripMenuItem_Click(object sender, EventArgs e)
	{
		OpenParent(true);
	}

	private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// The delete confirmation is skipped when UIUtils.IsFusePressed is true.
		Delete(false, true, UIUtils.IsFusePressed);
	}

	private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
	{
		// The same download filter as the menu check, plus a non-null attachment of the MIME part
		// type.
		var attachments = ActiveItems.Where(i => i.Attachment != null && i.ParentItemType == ItemType.Mail && i.Flags.HasFlag(IndexedAttachmentFlags.HasAttachment)).Select(i => i.Attachment).OfType<RenriVel.Mail.MimePartAttachment>();
		Attachments.CommonOperations.DownloadAttachments(FindForm(), attachments);
	}

	/// <summary>
	/// Designer setup: builds the context menu, wires each entry to its handler, and sets 140x140
	/// cards with this menu as the item menu.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlIndexedAttachmentCards));
		contextMenu_Attachment = new ContextMenuStripEx(components);
		downloadToolStripMenuItem = new ToolStripMenuItemEx();
		openToolStripMenuItem = new ToolStripMenuItemEx();
		quickLookToolStripMenuItem = new ToolStripMenuItemEx();
		toolStripMenuItem1 = new ToolStripSeparator();
		saveAsToolStripMenuItem = new ToolStripMenuItemEx();
		forwardToolStripMenuItem = new ToolStripMenuItemEx();
		openSourceToolStripMenuItem = new ToolStripMenuItemEx();
		deleteToolStripMenuItem = new ToolStripMenuItemEx();
		contextMenu_Attachment.SuspendLayout();
		SuspendLayout();
		// 
		// contextMenu_Attachment
		// 
		contextMenu_Attachment.Items.AddRange(new ToolStripItem[] { downloadToolStripMenuItem, openToolStripMenuItem, quickLookToolStripMenuItem, toolStripMenuItem1, saveAsToolStripMenuItem, forwardToolStripMenuItem, openSourceToolStripMenuItem, deleteToolStripMenuItem });
		contextMenu_Attachment.Name = "contextMenu_Attachment";
		resources.ApplyResources(contextMenu_Attachment, "contextMenu_Attachment");
		contextMenu_Attachment.Opening += new CancelEventHandler(contextMenu_Attachment_Opening);
		// 
		// downloadToolStripMenuItem
		// 
		downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
		resources.ApplyResources(downloadToolStripMenuItem, "downloadToolStripMenuItem");
		downloadToolStripMenuItem.Click += new EventHandler(downloadToolStripMenuItem_Click);
		// 
		// openToolStripMenuItem
		// 
		openToolStripMenuItem.Name = "openToolStripMenuItem";
		resources.ApplyResources(openToolStripMenuItem, "openToolStripMenuItem");
		openToolStripMenuItem.Click += new EventHandler(OpenToolStripMenuItem_Click);
		// 
		// quickLookToolStripMenuItem
		// 
		quickLookToolStripMenuItem.Name = "quickLookToolStripMenuItem";
		resources.ApplyResources(quickLookToolStripMenuItem, "quickLookToolStripMenuItem");
		quickLookToolStripMenuItem.Click += new EventHandler(quickLookToolStripMenuItem_Click);
		// 
		// toolStripMenuItem1
		// 
		toolStripMenuItem1.Name = "toolStripMenuItem1";
		resources.ApplyResources(toolStripMenuItem1, "toolStripMenuItem1");
		// 
		// saveAsToolStripMenuItem
		// 
		saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
		resources.ApplyResources(saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
		saveAsToolStripMenuItem.Click += new EventHandler(SaveAsToolStripMenuItem_Click);
		// 
		// forwardToolStripMenuItem
		// 
		forwardToolStripMenuItem.Name = "forwardToolStripMenuItem";
		resources.ApplyResources(forwardToolStripMenuItem, "forwardToolStripMenuItem");
		forwardToolStripMenuItem.Click += new EventHandler(ForwardToolStripMenuItem_Click);
		// 
		// openSourceToolStripMenuItem
		// 
		openSourceToolStripMenuItem.Name = "openSourceToolStripMenuItem";
		resources.ApplyResources(openSourceToolStripMenuItem, "openSourceToolStripMenuItem");
		openSourceToolStripMenuItem.Click += new EventHandler(OpenParentItemToolStripMenuItem_Click);
		// 
		// deleteToolStripMenuItem
		// 
		deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
		resources.ApplyResources(deleteToolStripMenuItem, "deleteToolStripMenuItem");
		deleteToolStripMenuItem.Click += new EventHandler(DeleteToolStripMenuItem_Click);
		// 
		// ControlIndexedAttachmentCards
		// 
		resources.ApplyResources(this, "$this");
		CardSize = new Size(140, 140);
		ItemsContextMenu = contextMenu_Attachment;
		Name = "ControlIndexedAttachmentCards";
		Controls.SetChildIndex(panelCornerPlaceholder, 0);
		contextMenu_Attachment.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}
}

/// <summary>
/// Non-generic subclass of the generic card base; it adds nothing and only gives the card control a
/// closed base type.
/// </summary>
public class ControlIndexedAttachmentCardsNonGenericParent : ControlItemCardsWithFolder<IndexedAttachmentItem>
{
	public ControlIndexedAttachmentCardsNonGenericParent()
	{
	}
}
