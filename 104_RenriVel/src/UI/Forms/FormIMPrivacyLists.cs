/*
 * Shows a window for editing the per-contact rules in a Jabber account's privacy lists. Choosing
 * an account fills the left grid with that account's lists, with any list named "primary" placed
 * first. Focusing a list fills the rules grid with one row for each contact, plus one row for each
 * list entry that no contact matches. Toggling a row's image columns marks the row as changed.
 * When the user switches lists, closes the window or clicks Save, the changed rows are written
 * back into the list that was last loaded. A static field holds one open instance, which the
 * static show methods reuse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Jabber;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.PrivacyList;

namespace RenriVel.UI.Forms
{
	public class FormIMPrivacyLists : BorderlessBaseForm
	{
		#region Private Fields

		/// <summary>
		/// The single instance reused by both ShowIMPrivacyListsForm overloads; a new one is
		/// created only when it is null or disposed.
		/// </summary>
		private static FormIMPrivacyLists form = null;
		private BindableList<UIPrivacyList> listPrivacyLists = null;
		private List<UIPrivacyItem> listPrivacyItems = null;
		/// <summary>
		/// Rows in this list count as pending changes in isAnythingChanged, and saveItems writes
		/// them whether or not they were changed; loadPrivacyItems clears it on every load.
		/// </summary>
		private List<UIPrivacyItem> listManuallyAddedItems = null;
		/// <summary>
		/// The list whose rules are currently shown. saveItems writes into this list rather than
		/// the focused one, because by the time FocusedIndexChanged fires the focus has already
		/// moved to the newly chosen list.
		/// </summary>
		private PrivacyList lastPrivacyList = null;
		private Pen darkerLinePen = null;
		/// <summary>
		/// Set by the Save and Cancel buttons so that FormClosing skips its save prompt.
		/// </summary>
		private bool closingByButton = false;

		private System.ComponentModel.IContainer components = null;
		private RenriVel.Common.UI.Controls.LabelEx labelPrivacyLists;
		private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboAccounts;
		private RenriVel.Common.UI.Controls.LabelEx labelAccount;
		private System.Windows.Forms.PictureBox pictureMessage;
		private RenriVel.Common.UI.Controls.LabelEx labelMessage;
		private System.Windows.Forms.PictureBox picturePresenceIn;
		private RenriVel.Common.UI.Controls.LabelEx labelPresenceIn;
		private System.Windows.Forms.PictureBox picturePresenceOut;
		private RenriVel.Common.UI.Controls.LabelEx labelPresenceOut;
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridPrivacyLists;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel4;
		private RenriVel.Common.UI.Controls.LabelEx labelRules;
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridRules;
		private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayout_Bottom;
		private RenriVel.Common.UI.Controls.ControlButton stripButton_Save;
		private RenriVel.Common.UI.Controls.ControlButton stripButton_Cancel;

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs after initialize, so the combo already holds the accounts that can be selected.
		/// </summary>
		public FormIMPrivacyLists(IIMAccount account)
		{
			initialize();

			comboAccounts.SelectedItem = account;
		}
		/// <summary>
		/// Selects the first account when any exist; with no accounts both grids stay empty.
		/// </summary>
		public FormIMPrivacyLists()
		{
			initialize();

			if (comboAccounts.Items.Count > 0) { comboAccounts.SelectedIndex = 0; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// InitializeComponent must run first because the column setup and data binding below use
		/// the grids it creates. Loading accounts, binding data and setting the icon are skipped in
		/// design mode.
		/// </summary>
		private void initialize()
		{
			InitializeComponent();

			listPrivacyLists = new BindableList<UIPrivacyList>();
			listPrivacyItems = new List<UIPrivacyItem>();
			listManuallyAddedItems = new List<UIPrivacyItem>();

			definePrivacyListsListColumns();
			defineItemsListColumns();

			if (!UIUtils.DesignMode)
			{
				loadAccounts();

				controlDataGridPrivacyLists.SetDataSource<UIPrivacyList>(listPrivacyLists);

				Icon = BrandingUtils.ApplicationIcon;
				AllowIconInvert = false;
			}
		}

		public static void ShowIMPrivacyListsForm()
		{
			if (form == null || form.IsDisposed)
			{
				form = new FormIMPrivacyLists();
				form.Show();
			}
			else
			{
				CommonUIUtils.Restore(form);
			}
		}
		/// <summary>
		/// If a window is already open, the account argument is ignored and the restored window
		/// keeps its current selection.
		/// </summary>
		public static void ShowIMPrivacyListsForm(IIMAccount account)
		{
			if (form == null || form.IsDisposed)
			{
				form = new FormIMPrivacyLists(account);
				form.Show();
			}
			else
			{
				CommonUIUtils.Restore(form);
			}
		}

		/// <summary>
		/// Defines a single column; the designer sets ShowColumnHeader to false, so its empty
		/// caption is never shown.
		/// </summary>
		private void definePrivacyListsListColumns()
		{
			DataGridColumn column = null;

			column = new DataGridColumn("DisplayAs", string.Empty, 200);
			column.Binding = "DisplayAs";
			controlDataGridPrivacyLists.Columns.Add(column);
		}
		/// <summary>
		/// Name and JID are read-only. The three image columns are fixed width and toggle on click.
		/// Their names are the keys that setDataGridImages and
		/// controlDataGridRules_ColumnHeaderClicked match on, so renaming a column here breaks
		/// both.
		/// </summary>
		private void defineItemsListColumns()
		{
			DataGridColumn column = null;

			column = new DataGridColumn("Name", RenriVel.Resources.UI.Forms.Name, 150);
			column.Binding = "DisplayAs";
			column.EditMode = EditModeType.ReadOnly;
			controlDataGridRules.Columns.Add(column);

			column = new DataGridColumn("UIN", RenriVel.Resources.UI.Forms.JID, 150);
			column.Binding = "UIN";
			column.EditMode = EditModeType.ReadOnly;
			controlDataGridRules.Columns.Add(column);
			
			column = new DataGridColumn("PresenceIn", string.Empty, 24);
			column.ToolTipText = RenriVel.Resources.UI.Forms.ContactPresence;
			column.UseFixedWidth = true;
			column.DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly;
			column.ContentVerticalAlign = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center;
			column.EditMode = EditModeType.Editable;
			column.EditStyle = EditStyleType.OnClick;
			controlDataGridRules.Columns.Add(column);

			column = new DataGridColumn("PresenceOut", string.Empty, 24);
			column.ToolTipText = RenriVel.Resources.UI.Forms.UserPresence;
			column.UseFixedWidth = true;
			column.DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly;
			column.ContentVerticalAlign = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center;
			column.EditMode = EditModeType.Editable;
			column.EditStyle = EditStyleType.OnClick;
			controlDataGridRules.Columns.Add(column);

			column = new DataGridColumn("Messages", string.Empty, 24);
			column.ToolTipText = RenriVel.Resources.UI.Forms.Messages;
			column.UseFixedWidth = true;
			column.DisplayMode = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly;
			column.ContentVerticalAlign = RenriVel.Common.UI.Controls.ControlDataGrid.VerticalAlignment.Center;
			column.EditMode = EditModeType.Editable;
			column.EditStyle = EditStyleType.OnClick;
			controlDataGridRules.Columns.Add(column);
			
			setDataGridImages();
		}

		/// <summary>
		/// Rebuilds the column images at the new scale so the icons stay the right size.
		/// </summary>
		protected override void OnScaleChanged(float factor)
		{
			base.OnScaleChanged(factor);

			setDataGridImages();
		}
		/// <summary>
		/// Scales a 16x16 base size for this form and takes the best-fitting resolution of each
		/// icon. Each image column gets a binding image tied to its Allow* property, plus the same
		/// picture as its header image.
		/// </summary>
		private void setDataGridImages()
		{
			Size size = ScaleUtils.Scale(this, new Size(16, 16));

			foreach (DataGridColumn column in controlDataGridRules.Columns)
			{
				switch (column.Name)
				{
					
					case "PresenceIn":
						column.SetBindingImage("AllowPresenceIn",
						                       new Bitmap(MultiResImageResources.ContactPresence.GetSuitableImageForSize(size, false)));
						column.Image = new Bitmap(MultiResImageResources.ContactPresence.GetSuitableImageForSize(size, false));
						break;
					case "PresenceOut":
						column.SetBindingImage("AllowPresenceOut",
						                       new Bitmap(MultiResImageResources.UserPresence.GetSuitableImageForSize(size, false)));
						column.Image = new Bitmap(MultiResImageResources.UserPresence.GetSuitableImageForSize(size, false));
						break;
					case "Messages":
						column.SetBindingImage("AllowMessages",
						                       new Bitmap(MultiResImageResources.Chat.GetSuitableImageForSize(size, false)));
						column.Image = new Bitmap(MultiResImageResources.Chat.GetSuitableImageForSize(size, false));
						break;
				}
			}
		}

		/// <summary>
		/// Adds every local IM account. Only Jabber accounts produce lists; choosing any other
		/// account leaves the list grid empty.
		/// </summary>
		private void loadAccounts()
		{
			foreach (IIMAccount account in Program.AccountManager.LocalIMAccounts)
			{
				comboAccounts.Items.Add(account);
			}
		}

		private void FormIMPrivacyLists_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Rebuilds the list grid between BeginUpdate and EndUpdate. A list named "primary" is
		/// inserted at index 0, and the others follow in the order the manager returns them. Each
		/// wrapper is created with isDefault and isActive set to false. When lists exist, the first
		/// one is focused.
		/// </summary>
		private void comboAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			controlDataGridPrivacyLists.BeginUpdate();

			listPrivacyLists.Clear();

			IIMAccount account = (IIMAccount)comboAccounts.SelectedItem;
			if (account is JabberAccount)
			{
				PrivacyListManager plh;
				if ((plh = ((JabberAccount)account).PrivacyListManager) != null)
				{
					foreach (PrivacyList privacyList in plh.GetPrivacyLists())
					{
						UIPrivacyList list = new UIPrivacyList(privacyList, false, false);
						if (list.DisplayAs == "primary")
						{
							listPrivacyLists.Insert(0, list);
						}
						else
						{
							listPrivacyLists.Add(list);
						}
					}
				}
			}

			if (listPrivacyLists.Count > 0)
			{
				controlDataGridPrivacyLists.SelectFirst();
			}

			controlDataGridPrivacyLists.EndUpdate();
		}
		/// <summary>
		/// Builds the rule rows for one list, showing the wait cursor while it works. It first adds
		/// one row for each contact in the account's contact folders, then adds the list's own
		/// entries that no contact matched, then sorts the rows by display name and binds them to
		/// the grid.
		/// </summary>
		private void loadPrivacyItems(PrivacyList list)
		{
			Cursor.Current = Cursors.WaitCursor;

			listPrivacyItems = new List<UIPrivacyItem>();
			listManuallyAddedItems.Clear();

			controlDataGridRules.BeginUpdate();

			// These list-level flags supply the values for contacts that have no explicit entry in
			// the list.
			bool defaultAllowPresenceIn = (list.Flags & PrivacyListFlags.AllowPresenceInAsDefaultAction) != 0;
			bool defaultAllowPresenceOut = (list.Flags & PrivacyListFlags.AllowPresenceOutAsDefaultAction) != 0;
			bool defaultAllowMessages = (list.Flags & PrivacyListFlags.AllowMessagesAsDefaultAction) != 0;

			// The cast holds because lists are only loaded for a selected JabberAccount.
			foreach (Folder contactFolder in ((JabberAccount)comboAccounts.SelectedItem).GetHomeSet(FolderType.Contact))
			{
				foreach (ContactItem contactItem in contactFolder.ContactItems)
				{
					ContactIM ci = null;
					// Only the contact's first IM address is used; a contact with no IM addresses
					// gets no row.
					foreach (ContactIM value in contactItem.InstantMessengers)
					{
						ci = value;
						break;
					}

					if (ci != null)
					{
						PrivacyItem pi = list.FindPrivacyItem(ci.SpecificUin);

						// Example: a list flagged only with AllowMessagesAsDefaultAction, and a
						// contact with no entry in it, gives a row with messages allowed and both
						// presence directions blocked.
						UIPrivacyItem pli = new UIPrivacyItem(ci.SpecificUin, contactItem.Caption,
						                                      (pi != null ? ((pi.Flags & PrivacyItemFlags.AllowPresenceIn) != 0) : defaultAllowPresenceIn),
						                                      (pi != null ? ((pi.Flags & PrivacyItemFlags.AllowPresenceOut) != 0) : defaultAllowPresenceOut),
						                                      (pi != null ? ((pi.Flags & PrivacyItemFlags.AllowMessages) != 0) : defaultAllowMessages));

						listPrivacyItems.Add(pli);
					}
				}
			}

			// Entries with no matching contact are shown with their identifier as the name. The
			// isInList check is a linear scan for each entry.
			foreach (PrivacyItem pi in list.Items)
			{
				if (!isInList(pi.ResourceIdentifier))
				{
					UIPrivacyItem pli = new UIPrivacyItem(pi.ResourceIdentifier, pi.ResourceIdentifier,
					                                      ((pi.Flags & PrivacyItemFlags.AllowPresenceIn) != 0),
					                                      ((pi.Flags & PrivacyItemFlags.AllowPresenceOut) != 0),
					                                      ((pi.Flags & PrivacyItemFlags.AllowMessages) != 0));
					listPrivacyItems.Add(pli);
				}
			}

			controlDataGridRules.EndUpdate();

			// Sort items
			listPrivacyItems.Sort(new PrivacyItemComparer());
			BindableList<UIPrivacyItem> l = new BindableList<UIPrivacyItem>(listPrivacyItems);
			controlDataGridRules.SetDataSource(l);
			controlDataGridRules.Invalidate();

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Compares with an exact, case-sensitive string match against each row's UIN.
		/// </summary>
		private bool isInList(string uin)
		{
			foreach (UIPrivacyItem item in listPrivacyItems)
			{
				if (item.UIN == uin) { return true; }
			}

			return false;
		}

		/// <summary>
		/// Only a Yes answer saves. No and Cancel both discard the edits, because the newly focused
		/// list is loaded either way.
		/// </summary>
		private void controlDataGridPrivacyLists_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			if (isAnythingChanged())
			{
				if (askForSaving() == DialogResult.Yes)
				{
					saveItems();
				}
			}

			loadPrivacyItems(((UIPrivacyList)controlDataGridPrivacyLists.FocusedItem).List);
			lastPrivacyList = ((UIPrivacyList)controlDataGridPrivacyLists.FocusedItem).List;
		}

		/// <summary>
		/// Reports no changes when no list is focused, even if rows were edited.
		/// </summary>
		private bool isAnythingChanged()
		{
			if (controlDataGridPrivacyLists.FocusedItem != null)
			{
				if (listManuallyAddedItems.Count > 0 )
				{
					return true;
				}

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					if (item.WasChanged) { return true; }
				}
			}

			return false;
		}

		private DialogResult askForSaving()
		{
			return RenriVel.Common.UI.MessageBox.Show(RenriVel.Resources.UI.Forms.SomeItemsHasBeenChanged, RenriVel.Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel,
			                       MessageBoxIcon.Question);
		}

		/// <summary>
		/// Writes into lastPrivacyList between BeginUpdate and EndUpdate. For each changed row, any
		/// existing entry for the UIN is removed and a new UIN entry is added at the end of Items.
		/// Unchanged rows are left as they are.
		/// </summary>
		private void saveItems()
		{
			if (controlDataGridPrivacyLists.FocusedItem != null)
			{
				PrivacyList list = lastPrivacyList;

				list.BeginUpdate();

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					if (item.WasChanged)
					{
						PrivacyItem existingItem = list.FindPrivacyItem(item.UIN);

						// Example: presence-in allowed, presence-out blocked and messages allowed
						// gives AllowPresenceIn | AllowMessages.
						PrivacyItemFlags flags =
								(item.AllowPresenceIn ? PrivacyItemFlags.AllowPresenceIn : 0) |
								(item.AllowPresenceOut ? PrivacyItemFlags.AllowPresenceOut : 0) |
								(item.AllowMessages ? PrivacyItemFlags.AllowMessages : 0);

						if (existingItem != null)
						{
							list.Items.Remove(existingItem);
						}

						list.Items.Add(new PrivacyItem(PrivacyItemType.UIN, item.UIN, flags));
					}
				}

				foreach (UIPrivacyItem item in listManuallyAddedItems)
				{
					PrivacyItem existingItem = list.FindPrivacyItem(item.UIN);

					PrivacyItemFlags flags =
							(item.AllowPresenceIn ? PrivacyItemFlags.AllowPresenceIn : 0) |
							(item.AllowPresenceOut ? PrivacyItemFlags.AllowPresenceOut : 0) |
							(item.AllowMessages ? PrivacyItemFlags.AllowMessages : 0);

					if (existingItem != null)
					{
						list.Items.Remove(existingItem);
					}

					list.Items.Add(new PrivacyItem(PrivacyItemType.UIN, item.UIN, flags));
				}

				list.EndUpdate();
			}
		}

		/// <summary>
		/// Skipped when a button started the close. On a Windows shutdown the changes are saved
		/// without asking. Cancel in the prompt keeps the window open.
		/// </summary>
		private void FormIMPrivacyLists_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (closingByButton) { return; }

			if (isAnythingChanged())
			{
				DialogResult r;

				if (CloseReason == CloseReason.WindowsShutDown)
				{
					r = DialogResult.Yes;
				}
				else
				{
					r = askForSaving();
				}

				if (r == DialogResult.Yes)
				{
					saveItems();
				}
				else if (r == DialogResult.No)
				{
					e.Cancel = false;
				}
				else
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Closes without saving or prompting.
		/// </summary>
		private void stripButton_Cancel_Click(object sender, EventArgs e)
		{
			closingByButton = true;

			Close();
		}
		/// <summary>
		/// Saves before closing; closingByButton keeps FormClosing from prompting a second time.
		/// </summary>
		private void stripButton_Save_Click(object sender, EventArgs e)
		{
			closingByButton = true;
			saveItems();

			Close();
		}

		/// <summary>
		/// Draws the separator at the top edge of the bottom panel, on both sides of it.
		/// tableLayout_Bottom_Paint draws the part across the panel itself, so together they form
		/// one continuous line.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			int ly = tableLayout_Bottom.Top;
			e.Graphics.DrawLine(darkerLinePen, 1, ly, tableLayout_Bottom.Left, ly);
			e.Graphics.DrawLine(darkerLinePen, tableLayout_Bottom.Right, ly, Width - 2, ly);
		}

		private void tableLayout_Bottom_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.DrawLine(darkerLinePen, 0, 0, tableLayout_Bottom.Width, 0);
		}

		/// <summary>
		/// Disposes the old pen before replacing it, so each theme change leaves only one pen in
		/// use.
		/// </summary>
		protected override void setTheme(IColorTheme theme)
		{
			base.setTheme(theme);

			if (darkerLinePen != null) { darkerLinePen.Dispose(); }

			darkerLinePen = new Pen(ThemeManager.Instance.GetActiveTheme(this).DarkLine);
		}

		/// <summary>
		/// Clicking a header toggles that column for every row: if any row is blocked, all rows
		/// become allowed; otherwise all rows become blocked. Example: with three rows, two allowed
		/// and one blocked, a click allows all three and a second click blocks them all. Every
		/// setter call marks its row as changed, even when the value stays the same.
		/// </summary>
		private void controlDataGridRules_ColumnHeaderClicked(object sender, DataGridColumnHeaderClickedEventArgs e)
		{
			if (e.Column.Name == "PresenceOut")
			{
				bool v = false;

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					if (!item.AllowPresenceOut)
					{
						v = true;
						break;
					}
				}

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					item.AllowPresenceOut = v;
				}
			}
			else if (e.Column.Name == "PresenceIn")
			{
				bool v = false;

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					if (!item.AllowPresenceIn)
					{
						v = true;
						break;
					}
				}

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					item.AllowPresenceIn = v;
				}
			}
			else if (e.Column.Name == "Messages")
			{
				bool v = false;

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					if (!item.AllowMessages)
					{
						v = true;
						break;
					}
				}

				foreach (UIPrivacyItem item in listPrivacyItems)
				{
					item.AllowMessages = v;
				}
			}
		}
		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Save and Cancel are the form's accept and cancel buttons, so Enter and Esc also go
		/// through their click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormIMPrivacyLists));
			labelPrivacyLists = new RenriVel.Common.UI.Controls.LabelEx();
			comboAccounts = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			labelAccount = new RenriVel.Common.UI.Controls.LabelEx();
			picturePresenceIn = new System.Windows.Forms.PictureBox();
			labelPresenceIn = new RenriVel.Common.UI.Controls.LabelEx();
			picturePresenceOut = new System.Windows.Forms.PictureBox();
			labelPresenceOut = new RenriVel.Common.UI.Controls.LabelEx();
			pictureMessage = new System.Windows.Forms.PictureBox();
			labelMessage = new RenriVel.Common.UI.Controls.LabelEx();
			controlDataGridPrivacyLists = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			labelRules = new RenriVel.Common.UI.Controls.LabelEx();
			controlDataGridRules = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			tableLayoutPanel4 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			tableLayout_Bottom = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
			stripButton_Save = new RenriVel.Common.UI.Controls.ControlButton();
			stripButton_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
			((ISupportInitialize)picturePresenceIn).BeginInit();
			((ISupportInitialize)picturePresenceOut).BeginInit();
			((ISupportInitialize)pictureMessage).BeginInit();
			tableLayoutPanel2.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			tableLayout_Bottom.SuspendLayout();
			SuspendLayout();
			// 
			// labelPrivacyLists
			// 
			resources.ApplyResources(labelPrivacyLists, "labelPrivacyLists");
			labelPrivacyLists.Name = "labelPrivacyLists";
			// 
			// comboAccounts
			// 
			resources.ApplyResources(comboAccounts, "comboAccounts");
			comboAccounts.Name = "comboAccounts";
			comboAccounts.SelectedIndexChanged += new EventHandler<System.EventArgs>(comboAccounts_SelectedIndexChanged);
			// 
			// labelAccount
			// 
			resources.ApplyResources(labelAccount, "labelAccount");
			labelAccount.Name = "labelAccount";
			// 
			// picturePresenceIn
			// 
			picturePresenceIn.Image = Resources_MultiResImages.ContactPresence_16;
			resources.ApplyResources(picturePresenceIn, "picturePresenceIn");
			picturePresenceIn.Name = "picturePresenceIn";
			picturePresenceIn.TabStop = false;
			// 
			// labelPresenceIn
			// 
			resources.ApplyResources(labelPresenceIn, "labelPresenceIn");
			labelPresenceIn.AutoEllipsis = true;
			labelPresenceIn.Name = "labelPresenceIn";
			// 
			// picturePresenceOut
			// 
			picturePresenceOut.Image = Resources_MultiResImages.UserPresence_16;
			resources.ApplyResources(picturePresenceOut, "picturePresenceOut");
			picturePresenceOut.Name = "picturePresenceOut";
			picturePresenceOut.TabStop = false;
			// 
			// labelPresenceOut
			// 
			resources.ApplyResources(labelPresenceOut, "labelPresenceOut");
			labelPresenceOut.AutoEllipsis = true;
			labelPresenceOut.Name = "labelPresenceOut";
			// 
			// pictureMessage
			// 
			pictureMessage.Image = Resources_MultiResImages.Chat_16;
			resources.ApplyResources(pictureMessage, "pictureMessage");
			pictureMessage.Name = "pictureMessage";
			pictureMessage.TabStop = false;
			// 
			// labelMessage
			// 
			resources.ApplyResources(labelMessage, "labelMessage");
			labelMessage.AutoEllipsis = true;
			labelMessage.Name = "labelMessage";
			// 
			// controlDataGridPrivacyLists
			// 
			controlDataGridPrivacyLists.AutomaticallyResizeColumnsToFit = true;
			controlDataGridPrivacyLists.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(controlDataGridPrivacyLists, "controlDataGridPrivacyLists");
			controlDataGridPrivacyLists.Name = "controlDataGridPrivacyLists";
			controlDataGridPrivacyLists.ShowColumnHeader = false;
			controlDataGridPrivacyLists.UseSorting = true;
			controlDataGridPrivacyLists.FocusedIndexChanged += new EventHandler<DataGridFocusedIndexChangedEventArgs>(controlDataGridPrivacyLists_FocusedIndexChanged);
			// 
			// tableLayoutPanel2
			// 
			tableLayoutPanel2.BackColor = Color.Transparent;
			resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
			tableLayoutPanel2.Controls.Add(labelAccount, 0, 0);
			tableLayoutPanel2.Controls.Add(comboAccounts, 0, 1);
			tableLayoutPanel2.Controls.Add(labelPrivacyLists, 0, 2);
			tableLayoutPanel2.Controls.Add(controlDataGridPrivacyLists, 0, 3);
			tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 1, 0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
			tableLayoutPanel3.Controls.Add(labelRules, 0, 0);
			tableLayoutPanel3.Controls.Add(controlDataGridRules, 0, 1);
			tableLayoutPanel3.Controls.Add(tableLayoutPanel4, 0, 2);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel2.SetRowSpan(tableLayoutPanel3, 4);
			// 
			// labelRules
			// 
			resources.ApplyResources(labelRules, "labelRules");
			labelRules.Name = "labelRules";
			// 
			// controlDataGridRules
			// 
			controlDataGridRules.AutomaticallyResizeColumnsToFit = true;
			controlDataGridRules.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(controlDataGridRules, "controlDataGridRules");
			controlDataGridRules.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.All;
			controlDataGridRules.FullRowSelect = true;
			controlDataGridRules.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
			controlDataGridRules.Name = "controlDataGridRules";
			controlDataGridRules.ColumnHeaderClicked += new EventHandler<DataGridColumnHeaderClickedEventArgs>(controlDataGridRules_ColumnHeaderClicked);
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
			tableLayoutPanel4.Controls.Add(picturePresenceIn, 0, 0);
			tableLayoutPanel4.Controls.Add(labelPresenceIn, 1, 0);
			tableLayoutPanel4.Controls.Add(picturePresenceOut, 0, 1);
			tableLayoutPanel4.Controls.Add(labelPresenceOut, 1, 1);
			tableLayoutPanel4.Controls.Add(pictureMessage, 0, 2);
			tableLayoutPanel4.Controls.Add(labelMessage, 1, 2);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// tableLayout_Bottom
			// 
			resources.ApplyResources(tableLayout_Bottom, "tableLayout_Bottom");
			tableLayout_Bottom.BackColor = Color.Transparent;
			tableLayout_Bottom.Controls.Add(stripButton_Save, 1, 0);
			tableLayout_Bottom.Controls.Add(stripButton_Cancel, 2, 0);
			tableLayout_Bottom.Name = "tableLayout_Bottom";
			tableLayout_Bottom.Paint += new PaintEventHandler(tableLayout_Bottom_Paint);
			// 
			// stripButton_Save
			// 
			stripButton_Save.DialogResult = DialogResult.OK;
			resources.ApplyResources(stripButton_Save, "stripButton_Save");
			stripButton_Save.Name = "stripButton_Save";
			stripButton_Save.Click += new EventHandler(stripButton_Save_Click);
			// 
			// stripButton_Cancel
			// 
			stripButton_Cancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(stripButton_Cancel, "stripButton_Cancel");
			stripButton_Cancel.Name = "stripButton_Cancel";
			stripButton_Cancel.Click += new EventHandler(stripButton_Cancel_Click);
			// 
			// FormIMPrivacyLists
			// 
			AcceptButton = stripButton_Save;
			resources.ApplyResources(this, "$this");
			CancelButton = stripButton_Cancel;
			Controls.Add(tableLayoutPanel2);
			Controls.Add(tableLayout_Bottom);
			Name = "FormIMPrivacyLists";
			ShowIcon = false;
			FormClosing += new FormClosingEventHandler(FormIMPrivacyLists_FormClosing);
			Load += new EventHandler(FormIMPrivacyLists_Load);
			((ISupportInitialize)picturePresenceIn).EndInit();
			((ISupportInitialize)picturePresenceOut).EndInit();
			((ISupportInitialize)pictureMessage).EndInit();
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel3.PerformLayout();
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			tableLayout_Bottom.ResumeLayout(false);
			tableLayout_Bottom.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		#region Subclasses

		/// <summary>
		/// Wraps a PrivacyList for the list grid. DisplayAs returns the list name, which the single
		/// column binds to and which is compared with "primary".
		/// </summary>
		public class UIPrivacyList
		{
			#region Private Fields

			private PrivacyList list = null;
			private bool isDefault = false;
			private bool isActive = false;

			#endregion

			#region Public Properties

			public string DisplayAs { get { return list.Name; } }
			public PrivacyList List { get { return list; } }
			public bool IsDefault { get { return isDefault; } }
			public bool IsActive { get { return isActive; } }

			#endregion

			#region Constructor

			public UIPrivacyList(PrivacyList list, bool isDefault, bool isActive)
			{
				this.list = list;
				this.isDefault = isDefault;
				this.isActive = isActive;
			}

			#endregion
		}
		/// <summary>
		/// One row of the rules grid. Each Allow* setter sets wasChanged, even when the new value
		/// equals the old one. The constructor starts the row as unchanged, so only edits made
		/// through the grid or a header click count as changes.
		/// </summary>
		public class UIPrivacyItem
		{
			#region Private Properties

			private string displayAs;
			private string uin;
			private bool allowPresenceIn;
			private bool allowPresenceOut;
			private bool allowMessages;
			private bool wasChanged;

			#endregion

			#region Public Properties

			public string DisplayAs { get { return displayAs; } }
			public string UIN { get { return uin; } }
			public bool AllowPresenceIn
			{
				get { return allowPresenceIn; }
				set
				{
					allowPresenceIn = value;
					wasChanged = true;
				}
			}
			public bool AllowPresenceOut
			{
				get { return allowPresenceOut; }
				set
				{
					allowPresenceOut = value;
					wasChanged = true;
				}
			}
			public bool AllowMessages { get { return allowMessages; } set
			{
				allowMessages = value;
				wasChanged = true;
			} }

			public bool WasChanged { get { return wasChanged; } }

			#endregion

			#region Constructor

			public UIPrivacyItem(string uin, string displayAs, bool allowPresenceIn, bool allowPresenceOut, bool allowMessages)
			{
				this.uin = uin;
				this.displayAs = displayAs;
				this.allowPresenceIn = allowPresenceIn;
				this.allowPresenceOut = allowPresenceOut;
				this.allowMessages = allowMessages;
				this.wasChanged = false;
			}

			#endregion
		}
		/// <summary>
		/// Orders rows by display name using string.Compare, which is culture-sensitive; a null
		/// name sorts before any other name.
		/// </summary>
		public class PrivacyItemComparer : IComparer<UIPrivacyItem>
		{
			public PrivacyItemComparer()
			{
			}

			public int Compare(UIPrivacyItem x, UIPrivacyItem y)
			{
				return string.Compare(x.DisplayAs, y.DisplayAs);
			}
		}
		#endregion
	}
}
