/*
 * Shows indexed attachments in a read-only data grid and runs actions on them: open, quick look,
 * save, forward, open parent item, delete and download. The control handles selection and user
 * prompts, then hands the chosen items to CommonOperations helpers. The nested behaviour class,
 * created in the constructor, builds columns, supplies cell text, images, tooltips, group titles
 * and sort fields, and calls back into the control's Delete, Forward, Open and Preview. The
 * folder's restriction query picks one of three column layouts (sender, receiver or mixed). On
 * dispose the column layout is saved to settings and the static locale subscription is removed.
 */
using System.Linq;

namespace RenriVel.UI.Controls.IndexedAttachment
{
    public class ControlIndexedAttachmentList : ControlIndexedAttachmentListNonGenericParent
	{
		/// <summary>
		/// Owns the context menu, which InitializeComponent creates with this container, so
		/// disposing the container in Dispose releases the menu as well.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx menuStripContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx openToolStripMenuItem;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx quickLookToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx saveAsToolStripMenuItem;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx forwardToolStripMenuItem;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx openSourceToolStripMenuItem;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx deleteToolStripMenuItem;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx downloadToolStripMenuItem;
		public override RenriVel.Storage.Application.ItemType ItemType => RenriVel.Storage.Application.ItemType.IndexedAttachment;
		/// <summary>
		/// InitializeComponent must run first, because the menu item fields that get their
		/// ImageList below are created there.
		/// </summary>
		public ControlIndexedAttachmentList()
		{
			InitializeComponent();
			Editable = false;
			NoItemsText = RenriVel.Resources.UI.Controls_base.NoIndexedAttachmentsToShow;
			NoItemsSubtitle = RenriVel.Resources.UI.Controls_base.NoIndexedAttachmentsToShowSubtitle;
			// Keeps the scroll position in place when the view adds items.
			DataGrid.ScrollDownWithNewItems = false;
			// Column defaults and the behaviour handler are set only at run time. In designer mode
			// neither is assigned here.
			if (!RenriVel.UI.UIUtils.DesignMode)
			{
				columnDefaultConfigPair =
					RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsSender;

				BehaviourHandler = new IndexedAttachmentItemBehaviour(this);
			}
			// A static event holds a reference to this control until Dispose removes the handler,
			// so this subscription and that removal must stay paired.
			RenriVel.Common.UI.SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;
			deleteToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.Trash;
			saveAsToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.Save;
			openToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.Open;
			forwardToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.Forward;
			openSourceToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.OpenFile;
			downloadToolStripMenuItem.ImageList = RenriVel.MultiResImageResources.Down;
		}
		/// <summary>
		/// Public wrapper around the base class's current sort fields.
		/// </summary>
		public RenriVel.Storage.Query.SortField[] GetSortFields() => GetCurrentSortFields();
		/// <summary>
		/// Picks a column layout from the folder's restriction. A single ParentItemTypeQuery gives
		/// Mixed for Mail and Sender for other parent types. A match-all BooleanQuery gives
		/// Receiver if it holds ParentItemTypeQuery(Mail) and an OutgoingQuery of 1, Sender if the
		/// outgoing value is anything else, and Mixed if either condition is missing. No
		/// restriction gives Mixed. A null folder, or any other condition, falls back to the base
		/// class.
		/// </summary>
		protected override ColumnDefaultConfigPair GetActiveColumnDefaultConfigPair(RenriVel.Storage.Application.Folder folder)
		{
			if (folder == null)
				return base.GetActiveColumnDefaultConfigPair(folder);
			if (folder.RestrictionQuery == null)
				return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsMixed;
			if (folder.RestrictionQuery.Condition is RenriVel.Storage.IndexedAttachment.Query.ParentItemTypeQuery parentItemTypeQuery)
			{
				if (parentItemTypeQuery.Value == (ulong)RenriVel.Storage.Application.ItemType.Mail)
					return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsMixed;
				return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsSender;
			}
			if (folder.RestrictionQuery.Condition is RenriVel.Storage.Query.BooleanQuery boolQuery && boolQuery.IsMatchAll)
			{
				RenriVel.Storage.IndexedAttachment.Query.ParentItemTypeQuery foundParentItemTypeQuery = null;
				RenriVel.Storage.IndexedAttachment.Query.OutgoingQuery foundOutgoingQuery = null;
				// If a condition kind appears more than once, the last one found wins.
				foreach (RenriVel.Storage.Query.QueryCondition condition in boolQuery.Conditions)
				{
					if (condition is RenriVel.Storage.IndexedAttachment.Query.ParentItemTypeQuery condParentItemTypeQuery)
						foundParentItemTypeQuery = condParentItemTypeQuery;
					if (condition is RenriVel.Storage.IndexedAttachment.Query.OutgoingQuery condOutgoingQuery)
						foundOutgoingQuery = condOutgoingQuery;
				}
				if (foundParentItemTypeQuery != null && foundParentItemTypeQuery.Value == (ulong)RenriVel.Storage.Application.ItemType.Mail &&
					foundOutgoingQuery != null)
				{
					// Example: OutgoingQuery.Value 1 gives receiver columns. A value of 0 (or any
					// value other than 1) gives sender columns.
					if (foundOutgoingQuery.Value != 1)
						return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsSender;
					return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsReceiver;
				}
				return RenriVel.UI.ColumnDefaultConfigPair.IndexedAttachmentsMixed;
			}
			return base.GetActiveColumnDefaultConfigPair(folder);
		}
		/// <summary>
		/// Cleanup runs only on an explicit dispose with a created container. The column layout is
		/// saved under the same "indexedAttachmentsList_" prefix that ColumnConfigSettingsKey
		/// holds, and never in designer mode.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				if (!RenriVel.UI.UIUtils.DesignMode)
                {
					ColumnConfig.SaveToSettings(RenriVel.Program.Settings, "indexedAttachmentsList_");
				}
				RenriVel.Common.UI.SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Repaints the grid so cell text is drawn again under the new locale.
		/// </summary>
		protected void SystemEvents_LocaleChanged(object sender, System.EventArgs e)
		{
			DataGrid.InvalidateWithCheck();
		}
		/// <summary>
		/// The empty-list texts are localized resources, so they are read again before the base
		/// class refreshes for the new culture.
		/// </summary>
		protected override void Application_CultureChanged(object sender, System.EventArgs e)
		{
			NoItemsText = RenriVel.Resources.UI.Controls_base.NoIndexedAttachmentsToShow;
			NoItemsSubtitle = RenriVel.Resources.UI.Controls_base.NoIndexedAttachmentsToShowSubtitle;
			base.Application_CultureChanged(sender, e);
		}
		/// <summary>
		/// These overrides return fixed values and ignore writes, so the base class never holds a
		/// last item or an ensure-visible request for folder columns in this list.
		/// </summary>
		protected override RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem FolderColumnsLastItem { get => null; set { } }
		protected override bool FolderColumnsEnsureVisible { get => false; set { } }
		/// <summary>
		/// Chooses what to delete. If the call comes from the keyboard or toolbar, or the
		/// right-clicked row is part of the selection, the whole selection is used. A context-menu
		/// click on a row outside the selection deletes only CurrentItem, and nothing if there is
		/// none.
		/// </summary>
		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
		{
			System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> selection;
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				// Selected group headers are first expanded into their rows. The user may refuse
				// that change, which cancels the delete.
				if (DataGrid.SelectRowsOfSelectedGroupHeaders())
				{
					// Selection using a collection of selected headers cannot be used
					// Therefore, show a warning that an action cannot be performed with the selection
					if (!RenriVel.UI.UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
					{
						return;
					}
				}
				// Copies the selection into a new list so the deletion works on a fixed set of
				// items.
				selection = new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(SelectedItems);
			}
			else
			{
				selection = new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>();
				if (CurrentItem != null)
				{
					selection.Add(CurrentItem);
				}
			}
			Delete(selection, permanently, noConfirmation);
		}
		/// <summary>
		/// Shared by the menu path and by swipe actions. An empty list does nothing. With exactly
		/// one item its name goes into the confirmation prompt. With more items the name is null.
		/// noConfirmation skips the prompt entirely.
		/// </summary>
		internal void Delete(System.Collections.Generic.IList<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> selectedAttachments, bool permanently, bool noConfirmation)
		{
			try
			{
				if (selectedAttachments.Count > 0)
				{
					string itemName = null;
					if (selectedAttachments.Count == 1)
					{
						itemName = selectedAttachments[0].Name;
					}
					if (!noConfirmation &&
						!RenriVel.UI.UIUtils.AllowDelete(RenriVel.Storage.Application.ItemType.IndexedAttachment, itemName))
					{
						return;
					}
					// The wait cursor is set only after the prompt, so a cancelled prompt returns
					// without ever changing the cursor.
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					RenriVel.UI.IndexedAttachments.CommonOperations.Delete(selectedAttachments);
				}
			}
			catch (RenriVel.Storage.Application.OperationException ex)
			{
				RenriVel.Common.UI.MessageBox.Show(ParentForm,
					ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle,
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			catch (System.Reflection.TargetInvocationException targetInvocationEx)
            {
				if (targetInvocationEx.InnerException is RenriVel.Storage.Application.OperationException operationEx)
                {
					RenriVel.Common.UI.MessageBox.Show(ParentForm,
						operationEx.Message, RenriVel.Resources.UI.Forms.ErrorTitle,
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
                else
				{
                    throw;
				}
			}
			// Also runs after either handled exception, so the cursor goes back to the arrow after
			// a reported failure.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
		}
		/// <summary>
		/// Context-menu calls act on ActiveItems. Other calls act on SelectedItems.
		/// </summary>
		public void Forward(bool fromContextMenu)
        {
			Forward(fromContextMenu ? ActiveItems : SelectedItems);
        }
		/// <summary>
		/// A compose account is preselected only when every item binds to the same mail account.
		/// Example: two attachments from account A and one from account B give null, as does an
		/// empty list, and PickMailComposeAccount then chooses.
		/// </summary>
		internal void Forward(System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> itemsToForward)
		{
			RenriVel.Accounts.Mail.MailAccount composeAccount = null;
			if (itemsToForward.Any())
			{
				RenriVel.Accounts.Mail.MailAccount firstMailAccount =
					RenriVel.Accounts.AccountUtils.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>
					(itemsToForward.First().Account);
				if (itemsToForward.All(i =>
						RenriVel.Accounts.AccountUtils.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>
						(i.Account) == firstMailAccount))
				{
					composeAccount = firstMailAccount;
				}
			}
			RenriVel.UI.Forms.formSendMail form = RenriVel.UI.Forms.formSendMail.CreateNew((RenriVel.Mail.MailAddress)null,
				RenriVel.UI.UIUtils.PickMailComposeAccount(composeAccount),
				null);
			// The attachments reach the new message through the behaviour's data object, pasted
			// just as a clipboard or drag payload would be.
			form.PasteFromDataObject(BehaviourHandler.GetDataObject(itemsToForward).AsIDataObject());
			form.Show();
		}
		/// <summary>
		/// The chosen items are copied into a new list before being handed to the helper.
		/// OpenParent and Preview below do the same.
		/// </summary>
		public void Open(bool fromContextMenu)
        {
			RenriVel.UI.IndexedAttachments.CommonOperations.OpenMultiple(this, new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(fromContextMenu ? ActiveItems : SelectedItems), null);
        }
		public void OpenParent(bool fromContextMenu)
        {
			RenriVel.UI.IndexedAttachments.CommonOperations.OpenParent(this, new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(fromContextMenu ? ActiveItems : SelectedItems));
		}
		public bool Preview(bool fromContextMenu)
        {
			return RenriVel.UI.IndexedAttachments.CommonOperations.Preview(this, new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(fromContextMenu ? ActiveItems : SelectedItems));
		}
		/// <summary>
		/// Fire-and-forget wrapper for event handlers. The caller cannot await it, so it cannot
		/// observe when the save finishes or whether it fails.
		/// </summary>
		public async void SaveAs(bool fromContextMenu)
		{
			await SaveAsAsync(fromContextMenu);
		}
		/// <summary>
		/// For a selection-based call, ElementAtOrDefault(1) being non-null means at least two
		/// items are selected, and those are saved together. Otherwise CurrentItem is saved alone.
		/// If there is no current item, the selection (zero or one item) goes to SaveMultipleAsync.
		/// A context-menu click outside the selection saves only CurrentItem, and nothing if it is
		/// null.
		/// </summary>
		public async System.Threading.Tasks.Task SaveAsAsync(bool fromContextMenu)
		{
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				if (DataGrid.SelectRowsOfSelectedGroupHeaders())
				{
					// selection using a collection of selected headers cannot be used
					// therefore, show a warning that an action cannot be performed with the selection
					if (!RenriVel.UI.UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
					{
						return;
					}
				}
				if (SelectedItems.ElementAtOrDefault(1) != null)
                {
					await RenriVel.UI.IndexedAttachments.CommonOperations.SaveMultipleAsync(FindForm(), SelectedItems);
				}
				else
                {
					RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem attachment = CurrentItem;
					if (attachment != null)
                    {
						await RenriVel.UI.IndexedAttachments.CommonOperations.SaveAsync(FindForm(), attachment);
					}
					else
                    {
						await RenriVel.UI.IndexedAttachments.CommonOperations.SaveMultipleAsync(FindForm(), SelectedItems);
					}
				}
			}
			else
			{
				RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem attachment = CurrentItem;
				if (attachment != null)
				{
					await RenriVel.UI.IndexedAttachments.CommonOperations.SaveAsync(FindForm(), attachment);
				}
			}
		}
        /// <summary>
        /// Adjusts the menu to what was clicked. Download shows only if some active item is an
        /// orphaned attachment of a mail. Delete is hidden as soon as any active item is TNEF.
        /// Quick look shows only where the preview panel is supported.
        /// </summary>
        private void menuStripContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
			bool isAnyOrphanedAttachmentItem =
				ActiveItems.Any(i => i.ParentItemType == RenriVel.Storage.Application.ItemType.Mail &&
					i.Flags.HasFlag(RenriVel.Storage.IndexedAttachment.IndexedAttachmentFlags.IsOrphan));

			bool isAnyTnef = ActiveItems.Any(i => i.IsTNEF);

			downloadToolStripMenuItem.Visible = isAnyOrphanedAttachmentItem;
			deleteToolStripMenuItem.Visible = !isAnyTnef;
			quickLookToolStripMenuItem.Visible = RenriVel.Common.UI.Preview.PreviewPanel.IsSupported;
		}
        private void QuickLookToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			Preview(true);
		}
        private void OpenToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			Open(true);
		}
        private void SaveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			SaveAs(true);
		}
        private void ForwardToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			Forward(true);
		}
        private void OpenParentItemToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			OpenParent(true);
		}
        private void DeleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			// A menu delete is never permanent, acts as a context-menu call, and skips the
			// confirmation prompt while UIUtils.IsFusePressed is true.
			Delete(false, true, RenriVel.UI.UIUtils.IsFusePressed);
		}
        /// <summary>
        /// Keeps only orphaned mail attachments that have a loaded Attachment of type
        /// MimePartAttachment. Other items in the selection are dropped from the download without
        /// notice.
        /// </summary>
        private void downloadToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
			var datas = ActiveItems
				.Where(i => i.Attachment != null
					&& i.ParentItemType == RenriVel.Storage.Application.ItemType.Mail
					&& i.Flags.HasFlag(RenriVel.Storage.IndexedAttachment.IndexedAttachmentFlags.IsOrphan))
				.Select(i => i.Attachment).OfType<RenriVel.Mail.MimePartAttachment>();
			RenriVel.UI.Attachments.CommonOperations.DownloadAttachments(FindForm(), datas);
		}
        /// <summary>
        /// The same menu serves both rows and group headers. The open source item is wired to the
        /// open-parent handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlIndexedAttachmentList));
            this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.downloadToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.openToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.quickLookToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveAsToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.forwardToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.openSourceToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.deleteToolStripMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadToolStripMenuItem,
            this.openToolStripMenuItem,
            this.quickLookToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveAsToolStripMenuItem,
            this.forwardToolStripMenuItem,
            this.openSourceToolStripMenuItem,
            this.deleteToolStripMenuItem});
			this.menuStripContext.Name = "contextMenu_Attachment";
			resources.ApplyResources(this.menuStripContext, "menuStripContext");
			this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            resources.ApplyResources(this.downloadToolStripMenuItem, "downloadToolStripMenuItem");
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
			this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
			// 
			// quickLookToolStripMenuItem
			// 
			this.quickLookToolStripMenuItem.Name = "quickLookToolStripMenuItem";
			resources.ApplyResources(this.quickLookToolStripMenuItem, "quickLookToolStripMenuItem");
			this.quickLookToolStripMenuItem.Click += new System.EventHandler(this.QuickLookToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
			// 
			// forwardToolStripMenuItem
			// 
			this.forwardToolStripMenuItem.Name = "forwardToolStripMenuItem";
			resources.ApplyResources(this.forwardToolStripMenuItem, "forwardToolStripMenuItem");
			this.forwardToolStripMenuItem.Click += new System.EventHandler(this.ForwardToolStripMenuItem_Click);
			// 
			// openSourceToolStripMenuItem
			// 
			this.openSourceToolStripMenuItem.Name = "openSourceToolStripMenuItem";
			resources.ApplyResources(this.openSourceToolStripMenuItem, "openSourceToolStripMenuItem");
			this.openSourceToolStripMenuItem.Click += new System.EventHandler(this.OpenParentItemToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItem_Click);
			// 
			// ControlIndexedAttachmentList
			// 
			this.ContextMenuStrip = this.menuStripContext;
			resources.ApplyResources(this, "$this");
			this.GroupHeaderContextMenuStrip = this.menuStripContext;
			this.Name = "ControlIndexedAttachmentList";
			this.menuStripContext.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        /// <summary>
        /// Column and cell logic for the attachment grid. The column name constants are the keys
        /// matched by every switch below.
        /// </summary>
        protected class IndexedAttachmentItemBehaviour : ItemBehaviour
        {
            internal const string ColumnNameIcon = "Icon";
            internal const string ColumnNameFileName = "FileName";
            internal const string ColumnNameFileSize = "FileSize";
            internal const string ColumnNameSenderDisplayName = "SenderDisplayName";
            internal const string ColumnNameSenderAddress = "SenderAddress";
            internal const string ColumnNameReceiverDisplayName = "ReceiverDisplayName";
            internal const string ColumnNameReceiverAddress = "ReceiverAddress";
            internal const string ColumnNameSenderReceiverDisplayName = "SenderReceiverDisplayName";
            internal const string ColumnNameSenderReceiverAddress = "SenderReceiverAddress";
            internal const string ColumnNameItemType = "ItemType";
            internal const string ColumnNameSubject = "Subject";
            internal const string ColumnNameDate = "Date";
            internal const string ColumnNameAccount = "AccountName";
            internal const string ColumnNameAccountIcon = "Account";
            /// <summary>
            /// Must match the prefix the control uses when it saves the column layout in Dispose.
            /// </summary>
            internal const string ColumnConfigSettingsKey = "indexedAttachmentsList_";
			/// <summary>
			/// Back-reference used to run Open, Preview, Delete and Forward, and to scale images
			/// against the control's DPI.
			/// </summary>
			private readonly ControlIndexedAttachmentList parentControl;
			/// <summary>
			/// Caches file-type icons at the small size only. It is released in Dispose.
			/// </summary>
			private readonly IconListManager iconListManager;
            /// <summary>
            /// Starts at an unscaled 16×16. Scale replaces it with the DPI-scaled size, and both
            /// GetCellImage and setColumnImages read it.
            /// </summary>
            private System.Drawing.Size scaled16 = new System.Drawing.Size(16, 16);
            /// <summary>
            /// Subscribes to tooltip requests on the grid so hovering the account icon column shows
            /// the account name.
            /// </summary>
            public IndexedAttachmentItemBehaviour(ControlIndexedAttachmentList parentControl) : base(parentControl)
			{
				this.parentControl = parentControl;
				iconListManager = new IconListManager(new RenriVel.UI.IconReader.IconSize[] { RenriVel.UI.IconReader.IconSize.Small });
				parentControl.controlDataGrid.CellNeedToolTip += ControlDataGrid_CellNeedToolTip;
			}
            /// <summary>
            /// Builds a column for a stored or default column name. A name outside the constants
            /// throws ArgumentOutOfRangeException. Every column created here gets its header image
            /// applied at the end.
            /// </summary>
            public override RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn CreateDataGridColumn(string name)
			{
				RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column;
				switch (name)
				{
					// Custom binding with image-only display. The cell picture comes from
					// GetCellImage, based on the file extension.
					case ColumnNameIcon:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.Icon, 24)
						{
							UseCustomBinding = true,
							DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly,
							UseGroups = false,
							HorizontalAlign = System.Windows.Forms.HorizontalAlignment.Center,
							ContentHorizontalAlign = System.Windows.Forms.HorizontalAlignment.Center,
							ContentVerticalAlign = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center,
							UseFixedWidth = true,
							AllowSelection = false,
							ShowSortArrow = false
						};
						break;
					case ColumnNameFileName:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.FullName, 300)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.Name);
						break;
					case ColumnNameFileSize:
						// Grouping uses size intervals. GetCellText supplies the human-readable
						// size, while the binding provides the raw Size value.
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.Size, 300)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = true,
							UseCustomBinding = true,
							GroupIntervals = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroup.GetGroupIntervalsForSize(),
							GroupTextType = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupTextType.Intervals,
							UseLetterLookup = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.Size);
						break;
					// All three display-name columns bind to the same SenderReceiverDisplayName
					// property. They differ only in the header (From, To or From/To).
					case ColumnNameSenderDisplayName:
					case ColumnNameReceiverDisplayName:
					case ColumnNameSenderReceiverDisplayName:
						string str1;
						switch (name)
                        {
							case ColumnNameSenderDisplayName:
								str1 = RenriVel.Resources.UI_base.From;
								break;
							case ColumnNameReceiverDisplayName:
								str1 = RenriVel.Resources.UI_base.To;
								break;
							case ColumnNameSenderReceiverDisplayName:
								str1 = RenriVel.Resources.UI_base.FromTo;
								break;
							// Not reached, since only the three outer case labels lead here.
							default:
								throw new System.ArgumentOutOfRangeException();
						}
                        string header1 = str1;
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, header1, 300)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.SenderReceiverDisplayName);
						break;
					// Headers are built as the Email text, a space, and then From, To or From/To.
					// All three columns bind to SenderReceiverEmailAddress.
					case ColumnNameSenderAddress:
					case ColumnNameReceiverAddress:
					case ColumnNameSenderReceiverAddress:
						string str2;
						switch (name)
						{
							case ColumnNameSenderAddress:
								str2 = RenriVel.Resources.UI_base.Email + " " + RenriVel.Resources.UI_base.From;
								break;
							case ColumnNameReceiverAddress:
								str2 = RenriVel.Resources.UI_base.Email + " " + RenriVel.Resources.UI_base.To;
								break;
							case ColumnNameSenderReceiverAddress:
								str2 = RenriVel.Resources.UI_base.Email + " " + RenriVel.Resources.UI_base.FromTo;
								break;
							default:
								throw new System.ArgumentOutOfRangeException();
						}
						string header2 = str2;
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, header2, 300)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.SenderReceiverEmailAddress);
						break;
					// No property binding. The text is produced in GetCellText from the parent
					// item type.
					case ColumnNameItemType:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI.IndexedAttachment.ItemType, 100)
						{
							UseCustomBinding = true,
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = true
						};
						break;
					case ColumnNameSubject:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.Subject, 100)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.ParentItemSubject);
						break;
					// Groups by date intervals computed by the universal-date generator instead of
					// a fixed list.
					case ColumnNameDate:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.Date, 100)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							UseGroups = true,
							GroupIntervalsGenerator = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroup.GetGroupIntervalsForUniversalDate,
							GroupTextType = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupTextType.Intervals,
							UseLetterLookup = false
						};
						column.SetBinding<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>(
							item => item.ParentItemDate);
						break;
					// No binding here. GetCellText supplies the localized account name and
					// NeedGroupTitle supplies the group header.
					case ColumnNameAccount:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.AccountName, 120)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							GroupTextType = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupTextType.FromToString
						};
						break;
					// The image comes from GetCellImage and the text, used for grouping and the
					// tooltip, from the account name.
					case ColumnNameAccountIcon:
						column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(name, RenriVel.Resources.UI_base.AccountIcon, 24)
						{
							EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.ReadOnly,
							GroupTextType = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupTextType.FromToString,
							UseFixedWidth = true,
							UseBindingImages = true,
							// Vertical alignment is set to middle in order to
							// make sure if in one scenario we have the heights of
							// rows natively set by the data grid that the icons is
							// properly aligned in the middle, which is the expected thing.
							ContentVerticalAlign = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center,
							DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly
						};
						break;
					default:
						throw new System.ArgumentOutOfRangeException(name);
				}
				setColumnImages(column);
				return column;
			}
            /// <summary>
            /// Delegates to the provider, passing the sort fields through so the view is created
            /// already sorted.
            /// </summary>
            public override RenriVel.Storage.Views.ICollectionView<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> CreateView(RenriVel.Storage.Application.IViewProvider viewProvider, RenriVel.Storage.Views.IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, params RenriVel.Storage.Query.SortField[] sortFields)
			{
				return viewProvider.CreateIndexedAttachmentView(dispatcher, cancellationToken, sortFields);
			}
            /// <summary>
            /// The Icon column looks up a file icon by the extension of the attachment name at the
            /// current scaled16 size. An image that is not already a Bitmap is copied into a new
            /// one. Account icons are scaled on each call. Every other column shows its header
            /// image.
            /// </summary>
            public override System.Drawing.Image GetCellImage(int rowIndex, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column, RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem boundObject)
			{
				switch (column.Name)
				{
					case ColumnNameIcon:
						RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem attachment = boundObject;
						System.Drawing.Image image = iconListManager.GetFileIcon(System.IO.Path.GetExtension(attachment.Name), scaled16);
						return image as System.Drawing.Bitmap ?? new System.Drawing.Bitmap(image);
					case ColumnNameAccountIcon:
						return RenriVel.UI.AccountAvatarCache.GetAccountImage(boundObject.Account, RenriVel.Common.UI.ScaleUtils.Scale(parentControl,
							new System.Drawing.Size(16, 16)));
				}
				return column.Image;
			}
            /// <summary>
            /// Maps each parent type to its localized label. A parent type outside Mail, Contact,
            /// Event, Task and Note throws ArgumentException. Columns not handled here return an
            /// empty string.
            /// </summary>
            public override string GetCellText(int rowIndex, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column, RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem boundObject)
			{
				// Do the cell text generation manually so that it can be localized in
				// any way without adding columns to the database indexes as opposed to
				// literal property bindings.
				switch(column.Name)
                {
					case ColumnNameItemType:
						switch (boundObject.ParentItemType)
						{
							case RenriVel.Storage.Application.ItemType.Mail:
								return RenriVel.Resources.UI.IndexedAttachment.ItemTypeMail;
							case RenriVel.Storage.Application.ItemType.Contact:
								return RenriVel.Resources.UI.IndexedAttachment.ItemTypeContact;
							case RenriVel.Storage.Application.ItemType.Event:
								return RenriVel.Resources.UI.IndexedAttachment.ItemTypeEvent;
							case RenriVel.Storage.Application.ItemType.Task:
								return RenriVel.Resources.UI.IndexedAttachment.ItemTypeTask;
							case RenriVel.Storage.Application.ItemType.Note:
								return RenriVel.Resources.UI.IndexedAttachment.ItemTypeNote;
							default:
								throw new System.ArgumentException();
						}
					case ColumnNameFileSize:
						return RenriVel.Utils.BaseTextHelpers.SizeToString(boundObject.Size);
					case ColumnNameAccount:
						return RenriVel.Accounts.AccountUtils.GetLocalizedAccountName(
							boundObject.Account.Configuration);
					case ColumnNameAccountIcon:
						return RenriVel.Accounts.AccountUtils.GetLocalizedAccountName(
							boundObject.Account.Configuration);
					default:
						return string.Empty;
				}
			}
            /// <summary>
            /// Only account columns get a custom group title, taken from the first item of the
            /// group. Other columns keep the grid's default title.
            /// </summary>
            public override void NeedGroupTitle(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupTitleEventArgs e)
			{
				string name = e.Column.Name;
				if (name == ColumnNameAccount || name == ColumnNameAccountIcon)
				{
					e.Text = RenriVel.Accounts.AccountUtils.GetLocalizedAccountName(
						((RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem)e.Group[0].EnsureNotNull()).Account.Configuration);
				}
			}
            /// <summary>
            /// Only the three attachment kinds are handled. Any other kind gets null. Example:
            /// Receiver with all set yields ten columns (six base columns, two receiver columns,
            /// Account and AccountIcon). Without all it yields seven, since AccountIcon is always
            /// appended. The default sort is Date descending.
            /// </summary>
            public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
			{
				if (kind != ColumnConfigKind.IndexedAttachmentsSender
					&& kind != ColumnConfigKind.IndexedAttachmentsReceiver
					&& kind != ColumnConfigKind.IndexedAttachmentsMixed)
				{
					return null;
				}
				System.Collections.Generic.List<ColumnItem> columns = new System.Collections.Generic.List<ColumnItem>
						{
							new ColumnItem(ColumnNameIcon, 30),
							new ColumnItem(ColumnNameFileName, 150),
							new ColumnItem(ColumnNameSubject, 300),
							new ColumnItem(ColumnNameDate, 50),
							new ColumnItem(ColumnNameFileSize, 50),
							new ColumnItem(ColumnNameItemType, 50)
						};
				if (all)
				{
					if (kind == ColumnConfigKind.IndexedAttachmentsSender)
					{
						columns.Add(new ColumnItem(ColumnNameSenderDisplayName, 300));
						columns.Add(new ColumnItem(ColumnNameSenderAddress, 300));
					}
					else if (kind == ColumnConfigKind.IndexedAttachmentsReceiver)
					{
						columns.Add(new ColumnItem(ColumnNameReceiverDisplayName, 300));
						columns.Add(new ColumnItem(ColumnNameReceiverAddress, 300));
					}
					else if (kind == ColumnConfigKind.IndexedAttachmentsMixed)
					{
						columns.Add(new ColumnItem(ColumnNameSenderReceiverDisplayName, 300));
						columns.Add(new ColumnItem(ColumnNameSenderReceiverAddress, 300));
					}
					columns.Add(new ColumnItem(ColumnNameAccount, 120));
				}
				columns.Add(new ColumnItem(ColumnNameAccountIcon, 24));
				return new ColumnConfig(kind, columns.ToArray(), ColumnNameDate, SortOrder.Descending, multiline);
			}
            /// <summary>
            /// Packages the items as attachment data. Forward pastes this into a new message.
            /// </summary>
            public override RenriVel.UI.DataObjects.BaseDataObject GetDataObject(System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> items)
			{
				return RenriVel.UI.DataObjects.CommonAttachmentDataObject.Create(items);
			}
			/// <summary>
			/// For the account icon column, the tooltip is the account name. It is an empty string
			/// when the bound object is not an attachment item or the name is null.
			/// </summary>
			private void ControlDataGrid_CellNeedToolTip(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedToolTipEventArgs e)
			{
				if (e.Column.Name == ColumnNameAccountIcon)
				{
					e.Text = (e.BoundObject is RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem attachmentItem
						? RenriVel.Accounts.AccountUtils.GetLocalizedAccountName(attachmentItem.Account.Configuration) : null) ?? string.Empty;
					e.Action = RenriVel.Common.UI.Controls.ControlDataGrid.CustomToolTipAction.Show;
				}
			}
			/// <summary>
			/// An empty property name, so no font selection is bound.
			/// </summary>
			public override string GetFontSelectionBindingProperty() => string.Empty;

			/// <summary>
			/// Attachments are not added through the list, so there is no new-item row.
			/// </summary>
			public override object OnNeedItemToAdd() => null;

			/// <summary>
			/// No new items are created through the grid.
			/// </summary>
			public override object OnAddingNewItem(object itemToAdd) => null;
            /// <summary>
            /// Sender, receiver and mixed variants of a column share one sort field. The Icon
            /// column, like any unknown name, falls back to sorting by date.
            /// </summary>
            public override RenriVel.Storage.Query.SortField GetSortField(string columnName)
			{
				switch (columnName)
				{
					case ColumnNameFileName:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.FileName;
					case ColumnNameFileSize:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Size;
					case ColumnNameItemType:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.ItemType;
					case ColumnNameSenderDisplayName:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverDisplayName;
					case ColumnNameReceiverDisplayName:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverDisplayName;
					case ColumnNameSenderReceiverDisplayName:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverDisplayName;
					case ColumnNameSenderAddress:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverEmailAddress;
					case ColumnNameReceiverAddress:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverEmailAddress;
					case ColumnNameSenderReceiverAddress:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.SenderReceiverEmailAddress;
					case ColumnNameSubject:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Subject;
					case ColumnNameDate:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Date;
					case ColumnNameAccount:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Account;
					case ColumnNameAccountIcon:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Account;
					default:
						return RenriVel.Storage.IndexedAttachment.Query.IndexedAttachmentSort.Date;
				}
			}
            /// <summary>
            /// Grid-triggered open and preview act on the selection, not on ActiveItems.
            /// </summary>
            public override void OnOpen(object sender, System.EventArgs eargs)
            {
				parentControl.Open(false);
            }
            public override void OnPreview(object sender, System.EventArgs e)
            {
				parentControl.Preview(false);
            }
            /// <summary>
            /// scaled16 must be recomputed before the header images are rebuilt, because
            /// setColumnImages reads it.
            /// </summary>
            public override void Scale()
			{
				base.Scale();
				scaled16 = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16));
				foreach (RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column in parentControl.DataGrid.Columns)
				{
					setColumnImages(column);
				}
			}
			/// <summary>
			/// Recolors the header images for the active theme. The account icon uses
			/// GridImageHeaderFallbackColor whenever the theme's tint is transparent.
			/// </summary>
			private void setColumnImages(RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column)
			{
				RenriVel.Common.UI.Themes.IColorTheme theme = RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(parentItemList);
				switch (column.Name)
				{
					case ColumnNameIcon:
						column.Image = (Bitmap)RenriVel.MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored(null,
							scaled16, System.Drawing.Color.Black, theme.MainFormGridHeaderImageTintColor).EnsureNotNull();
						break;
					case ColumnNameAccountIcon:
						column.Image = (Bitmap)RenriVel.MultiResImageResources.UserOutline.GetSuitableImageForSizeRecolored(null,
							scaled16, System.Drawing.Color.Black,
							RenriVel.Common.UI.CommonPaintUtils.ReplaceWhenTransparent(theme.MainFormGridHeaderImageTintColor,
								GridImageHeaderFallbackColor)).EnsureNotNull();
						break;
				}
			}
			/// <summary>
			/// Highlighting applies only while a HighlightQuery exists. Each text column takes its
			/// words from the matching query type. Sender, receiver and mixed columns share one
			/// query type per field.
			/// </summary>
			protected override void DataGrid_ColumnNeedHighlightWord(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumnNeedHighlightWordEventArgs e)
			{
				if (parentItemList.HighlightQuery == null)
				{
					return;
				}
				if (e.Column.Name == ColumnNameFileName)
				{
					e.HighlightWords = GetValueFromSearchQuery<RenriVel.Storage.IndexedAttachment.Query.FilenameQuery>();
				}
				else if (e.Column.Name == ColumnNameSubject)
				{
					e.HighlightWords = GetValueFromSearchQuery<RenriVel.Storage.IndexedAttachment.Query.ItemSubjectQuery>();
				}
				else if (e.Column.Name == ColumnNameSenderDisplayName
					|| e.Column.Name == ColumnNameReceiverDisplayName
					|| e.Column.Name == ColumnNameSenderReceiverDisplayName)
				{
					e.HighlightWords = GetValueFromSearchQuery<RenriVel.Storage.IndexedAttachment.Query.SenderReceiverDisplayNameQuery>();
				}
				else if (e.Column.Name == ColumnNameSenderAddress
					|| e.Column.Name == ColumnNameReceiverAddress
					|| e.Column.Name == ColumnNameSenderReceiverAddress)
				{
					e.HighlightWords = GetValueFromSearchQuery<RenriVel.Storage.IndexedAttachment.Query.SenderReceiverEmailAddressQuery>();
				}
			}
			public override void Dispose()
			{
				iconListManager.Dispose();
				base.Dispose();
			}
			/// <summary>
			/// Header images carry theme tints, so they are rebuilt whenever the theme changes.
			/// </summary>
			public override void OnThemeChanged()
			{
				foreach (RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column in parentItemList.DataGrid.Columns)
				{
					setColumnImages(column);
				}
			}
			/// <summary>
			/// The swipe direction selects the left or right option from settings. A swipe is set
			/// up only when that option converts to a RowSwipeAction.
			/// </summary>
			public override void RowSwipeStart(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeEventArgs e)
			{
				if (RowSwipeActionConverter.TryGetRowSwipeAction((e.SwipeDirection == RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.RowSwipeDirection.Left
					? RenriVel.Program.Settings.NotesSwipeLeftActionOption : RenriVel.Program.Settings.NotesSwipeRightActionOption), out RowSwipeAction action))
				{
					SetSwipe(sender, e, action, null);
				}
			}
			/// <summary>
			/// A swiped group header acts on every item in its data source, and a swiped row acts
			/// on that item alone. Delete always shows the confirmation prompt and is never
			/// permanent. Actions other than Delete and Forward do nothing here once the base class
			/// has run.
			/// </summary>
			public override void RowSwipeActionPerformed(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRowSwipeActionEventArgs e)
			{
				base.RowSwipeActionPerformed(sender, e);
				System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> items = null;
				if (e.BoundObject is RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroup group)
				{
					items = group.DataSource.Cast<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem>();
				}
				else if (e.BoundObject is RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem item)
				{
					items = new System.Collections.Generic.List<RenriVel.Storage.Application.IndexedAttachment.IndexedAttachmentItem> { item };
				}
				if (items != null)
				{
					if (e.ActionTag is RowSwipeAction rowSwipeAction)
					{
						switch (rowSwipeAction)
						{
							case RowSwipeAction.Delete:
								parentControl.Delete(items.ToArray(), permanently: false, noConfirmation: false);
								break;
							case RowSwipeAction.Forward:
								parentControl.Forward(items.ToArray());
								break;
						}
					}
				}
			}
		}
	}
}
