using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using HtmlEditorControl;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Forms
{
	public partial class formTask : AccountHeaderFormWithToolbar
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			DetachFolderCallbacks();

			CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
			if (!UIUtils.DesignMode)
				UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
			RenriVel.Common.UI.SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

			base.Dispose(disposing);
		}

		private formTask(TaskItem task, Folder targetFolder = null, FocusedUIItem focused = FocusedUIItem.Unset)
			: this()
		{
			// The constructor is private; focused decides which control OnLoad activates and
			// whether the form opens straight in advanced mode.
			focusedItem = focused;
			this.task = task;
			// Get folder
			if (this.task.Folder.IsPhysical)
			{
				// A task that already lives in a physical folder keeps that folder, so a separate
				// target folder is rejected rather than silently ignored.
				if (targetFolder != null)
					throw new ArgumentException(
						$"this.{nameof(this.task)}.{nameof(this.task.Folder)}.{nameof(this.task.Folder.IsPhysical)} && {nameof(targetFolder)} != null");
				// The IsPhysical test is always true in this branch, so the folder is always the
				// task folder's substitute for FolderType.Task.
				folder = this.task.Folder.IsPhysical ? RenriVel.Accounts.AccountUtils.GetSubstituteFolder(this.task.Folder, FolderType.Task) : UIUtils.GetDefaultFolderTask();
			}
			else
			{
				// A new or non-physical task takes the caller's target folder, which may be null;
				// later code uses folder?. or falls back to a default folder.
				folder = targetFolder;
			}
			comboRecurrence.Account = folder?.Account;

			// Check if we edit a recurrence
			editRecurrence = this.task.Type == RecurringItemType.Single ||
				this.task.Type == RecurringItemType.Recurring;
			// Only single items and recurrence masters may edit recurrence; any other type hides
			// the recurrence label and combo.
			if (!editRecurrence)
				label_Recurrence.Visible = comboRecurrence.Visible = false;

			stripButtonTaskFolders_Folder.SelectedFolder = folder;

			// Callbacks are attached before loading data so a deletion of the item is noticed from
			// the start.
			AttachFolderCallbacks();

			LoadDataFromTask(this.task);

			// Loading the task fills the controls, which would otherwise mark the form as changed.
			Changed = false;

			// change form if the user clicked INPUT_NOTES or INPUT_ASSIGN
			if (focused == FocusedUIItem.Notes || focused == FocusedUIItem.Assign)
				setFormMode(FormMode.Advanced);
		}


		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			var htmlSupported = SupportsHtml;
			text_General_Description.ToolbarVisible = htmlSupported;
			toolStripButton_BrowseFiles.Visible = !htmlSupported;

			CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
			RenriVel.Common.UI.SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;

			// Refresh layout
			refreshLayout();

			this.menuItem_Menu_Task_Tag.ParentItemType = ItemType.Task;

			// Windows adds weird spacing between the combo box and the textbox :-/
			// so we set the height of these controls to be the same
			combo_General_Category.Height = text_General_Subject.Height;

			// Focus on subject if empty
			if (focusedItem == FocusedUIItem.Unset)
			{
				// With an empty subject, or outside advanced mode, focus goes to the subject even
				// if notes already exist.
				if (text_General_Subject.Text == String.Empty ||
					formMode != FormMode.Advanced)
				{
					ActiveControl = text_General_Subject;
				}
				else if (formMode == FormMode.Advanced)
				{
					ActiveControl = text_General_Description.WebBrowser;
					// The browser may not exist yet, so the focus is applied again from
					// BrowserCreated once the document has loaded.
					shouldFocusWebBrowserWhenCreated = true;
				}
			}
			else
			{
				Control activeControl = focusedItem switch
				{
					FocusedUIItem.Subject => text_General_Subject,
					FocusedUIItem.Notes => text_General_Description.WebBrowser,
					FocusedUIItem.Assign => controlAttendeeTextBox,
					FocusedUIItem.Location => text_General_Location,
					FocusedUIItem.Recurrence => comboRecurrence,
					FocusedUIItem.Reminder => date_General_ReminderDate,
					_ => null
				};

				if (activeControl != null)
				{
					ActiveControl = activeControl;
					if (activeControl == text_General_Description.WebBrowser)
					{
						shouldFocusWebBrowserWhenCreated = true;
					}
				}
			}
			var checker = new RenriVel.Dictionaries.SpellCheckerHandler(RenriVel.Dictionaries.SpellCheckerSettings.GeneralSettings, this);
			text_General_Subject.SpellCheckerHandler = text_General_Description.SpellCheckerHandler = checker;
			text_General_Description.SpellCheckerActive = checker.SpellCheckerSettings.UseSpellChecker;

			setFormSize();

			setAttachmentsLabel(true);

			// GH #258 body was schedules as changed on load
			Changed = false;

			separator_Menu_Tools_Translate.Visible = menuItem_Menu_Tools_Translate.Visible = BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport);

			// Remembered so a later time zone change can be compared with the zone the form opened
			// with.
			oldStartTimeZone = StartTimezone;

			text_General_Description.WebBrowser.ChangeColorsWhenDark = true;
			text_General_Description.WebBrowser.BrowserCreated += text_General_BrowserCreated;

			text_General_Description.PasteNeeded += Text_General_Description_PasteNeeded;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);

			// A ghost folder means the item was removed while the form was opening; the check runs
			// here because the form is now visible.
			if (task != null && task.Folder.IsGhost)
			{
				itemDeleted = true;
				CheckItemValidity();
			}

			CheckUnsupportedFields();

			setFormSize();
		}

		protected override void OnDpiChanged(EventArgs e)
		{
			base.OnDpiChanged(e);
			// A negative value makes SetMinHeight take the minimum width again at the new DPI.
			origMinWidth = -1; // Recalculate min width
			setFormSize();
		}

		private void initializeAdvancedOptionsLink()
		{
			linkLabel_AdvancedOptions.ImageList = ImageResources.ArrowDown;
			linkLabel_AdvancedOptions.ImageSpacing = 2;
			linkLabel_AdvancedOptions.TintImageWithLinkColor = true;
		}

		private void setFormMode(FormMode mode)
		{
			this.formMode = mode;

			// Called before the rows change, so in advanced mode the table is sized from the
			// previous layout; other code calls it again as the layout changes.
			stretchMainTableToViewport();

			tableLayoutPanel_Main.SuspendLayout();

			// Show advanced options
			bool showAdvancedOptions = mode == FormMode.Advanced;
			// Only direct children of the main table tagged "advanced" are toggled; nested
			// controls follow their parent's visibility.
			foreach (Control control in tableLayoutPanel_Main.Controls)
			{
				if (control.Tag as String == "advanced")
					control.Visible = showAdvancedOptions;
			}

			int messageEditorRow = tableLayoutPanel_Main.GetRow(text_General_Description);

			// We do this because the Tag isn't always
			// perfect, and some things are hidden and
			// some are not
			tableLayoutPanel_Main.RowStyles[messageEditorRow] = showAdvancedOptions ?
				new RowStyle(SizeType.Percent, 100) :
				new RowStyle(SizeType.AutoSize);

			// The link is hidden once advanced mode is on; going back to normal does not show it
			// again here.
			if (showAdvancedOptions)
				linkLabel_AdvancedOptions.Visible = false;

			tableLayoutPanel_Main.ResumeLayout();
		}

		private void text_General_BrowserCreated(object sender, EventArgs e)
		{
			if (shouldFocusWebBrowserWhenCreated)
			{
				// The handler checks focus at load end, so the browser only takes focus if focus
				// has stayed inside the editor while the page loaded.
				text_General_Description.WebBrowser.LoadEnd += (object sender2, LoadEndEventArgs e2) =>
				{
					Control focusedControl = CommonUIUtils.FindFocusedControl(this);
					if (focusedControl == text_General_Description || text_General_Description.Contains(focusedControl))
					{
						// Focus the webBrowser during form loading (desired after clicking IC_NOTES)
						text_General_Description.WebBrowser.Focus();
					}


				};
			}

			if (descriptionToLoad != null)
			{
				// Replace emoticons with images (if needed)
				if (Program.Settings.ReplaceEmoticonsOnRead)
					descriptionToLoad = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(descriptionToLoad, this.GetScaleFactor());

			}
			else
				descriptionToLoad = string.Empty;
			// Descriptions with their own style block have the editor CSS override theirs; others
			// only get CSS where none is present.
			text_General_Description.LoadDocument(descriptionToLoad, descriptionToLoad.Contains("<style>", StringComparison.OrdinalIgnoreCase) ? controlMessageEditor.CssAppendType.CssOverrideHTMLStyles : controlMessageEditor.CssAppendType.AddCssIfMissing, true);
			// Cleared after loading so a later browser creation does not load the same description
			// again.
			descriptionToLoad = null;
			
			// Attached after LoadDocument so the initial load does not count as a user change.
			text_General_Description.WebBrowser.Modified += text_General_Description_Modified;

		}


		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			var e = new KeyEventArgs(keyData);

			// Filter out plain keys containing edit boxes
			if (keyData.IsPlain())
			{
				// Plain keys typed into an editable control go to that control, not to form
				// shortcuts or category hotkeys.
				var control = Control.FromChildHandle(msg.HWnd);

				if (control?.IsEditableEx() == true)
					return false;
			}

			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				Close();
				return true;
			}
			else if (e.KeyCode == Keys.N && e.Modifiers.IsDisjointModifier())
			{
				// Ctrl+N and similar open a new task in this form's folder, or the default task
				// folder when the form has none.
				Folder f = folder ?? UIUtils.GetDefaultFolderTaskCreate();
				if (f != null)
				{
					ShowTaskForm(f);
				}
				return true;
			}

			// Apply category hotkeys
			var category = Program.CategoryManager.GetCategory((int)e.KeyData);
			if (category != null && category.ParentTypes.HasFlag(ItemType.Task))
			{
				combo_General_Category.ToggleCategory(category);
				return true;
			}


			UIUtils.HandleGlobalShortcuts(e);

			// Click menu shortcuts
			foreach (ToolStripMenuItem item in toolStripButton_Menu.DropDownItems)
			{
				if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(item, keyData))
					return true;
			}


			// Click toolbar buttons shortcuts
			foreach (var toolStrip in text_General_Description.Toolbar.Items.OfType<ControlToolStripButton>())
			{
				// Only enabled toolbar buttons with drop-downs are searched, so disabled
				// formatting commands cannot fire by shortcut.
				if (toolStrip.HasDropDownItems && toolStrip.Enabled && ShortcutManager.FindAndClickOnMenuItemWithShortcut(toolStrip.DropDown, keyData))
				{

					return true;
				}

			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
		#region HTML	

		private void Text_General_Description_ToolBarEditContextMenuOpening(object sender, UI.Controls.ControlHtmlEditor.ToolBarEditContextMenuOpeningEventArgs e)
		{
			e.RemoveButtonEnabled = !(e.ToolStripItem == stripButton_Attachment);
		}

		private void Text_General_Description_PasteNeeded(object sender, PasteNeededEventArgs e)
		{
			// Set before pasting so the form counts as changed even when the paste fails.
			Changed = true;

			try
			{
				var dataObject = BaseDataObject.GetClipboardDataObject(out var _);

				// Paste attachments (except outlook objects)
				if (!UnsupportedFields.HasFlag(UnsupportedFields.Attachments) && controlAttachments.PasteFromDataObject(dataObject))
				{
					// When the clipboard held attachments they were added to the list, and the
					// editor is told to paste only text.
					e.Mode = PasteMode.Text;
					return;
				}
			}
			catch (ExternalException)
			{
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PasteOperationFailed, RenriVel.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		private void stretchMainTableToViewport()
		{
			// Guards against re-entry, since changing size, Dock or AutoSize can raise layout
			// events that call this again.
			if (updatingMainTable)
				return;

			updatingMainTable = true;
			try
			{
				if (formMode == FormMode.Advanced)
				{
					tableLayoutPanel_Main.MinimumSize = Size.Empty;
					tableLayoutPanel_Main.AutoSize = false;
					tableLayoutPanel_Main.Dock = DockStyle.Top;

					var mainTablePreferredHeight = getMainTablePreferredHeight();
					// In advanced mode the table fills at least the visible scroll area, so the
					// notes row, sized at 100 percent, takes the spare height.
					tableLayoutPanel_Main.Height = Math.Max(
						mainTablePreferredHeight,
						scrollPanel_Content.Height - scrollPanel_Content.Padding.Vertical);
				}
				else
				{
					tableLayoutPanel_Main.MinimumSize = Size.Empty;
					tableLayoutPanel_Main.Dock = DockStyle.Top;
					tableLayoutPanel_Main.AutoSize = true;
				}
			}
			finally
			{
				updatingMainTable = false;
			}
		}

		/// <summary>
		/// Measure the main table at the scroll panel's actual content width.
		/// </summary>
		private int getMainTablePreferredHeight()
		{
			// The width taken off leaves room for the vertical scrollbar so text wraps as it will
			// be shown; a height of 0 leaves the height free.
			return tableLayoutPanel_Main.GetPreferredSize(new Size(
				scrollPanel_Content.Width - ScaleUtils.Scale(this, 20),
				0)).Height;
		}

		/// <summary>
		/// Calculate the form height needed to show the full content in advanced mode.
		/// Chrome (non-client) area is computed from existing layout properties.
		/// </summary>
		private int getAdvancedFormHeight()
		{
			// Form height minus scroll panel height is the non-client area and toolbars; padding
			// and the measured table height are added back.
			return Height - scrollPanel_Content.Height + scrollPanel_Content.Padding.Vertical + getMainTablePreferredHeight();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			var previousWindowState = lastWindowState;
			lastWindowState = WindowState;

			// Reset to standard size after un-maximizing
			if (previousWindowState == FormWindowState.Maximized &&
				WindowState == FormWindowState.Normal &&
				IsHandleCreated)
			{
				// Kept because setFormSize may shrink the window below the size the user had
				// before maximizing.
				int heightBeforeReset = Height;
				setFormSize();

				// setFormSize sets Height to the exact estimated value,
				// which can be too small if the estimate is off.
				// Restore the pre-reset height if it was larger.
				if (formMode == FormMode.Advanced)
				{
					Height = Math.Min(
						Math.Max(heightBeforeReset, Height),
						Screen.FromControl(this).WorkingArea.Height);
				}
			}
		}

		private void setFormSize()
		{
			if (!IsHandleCreated)
				return;

			// Use the working area (excluding taskbar) instead of the full
			// device bounds. On macOS, the primary screen also contains
			// the menu bar and Dock. Using device bounds causes the form
			// to overflow and extend behind the Dock.
			int screenHeight = Screen.FromControl(this).WorkingArea.Height;

			if (formMode == FormMode.Simple)
			{
				// Calculate the form's optimial height - work out the size we need to fit all the content in the primary section

				// Set the minimum height of the form so all this content will be visible, unless we are in advanced mode - then nothing will be cut off and no minimum size required.
				// The system caption and border, where the form keeps them, lie outside the client area.
				int minHeight = Height - ClientSize.Height + panel_Content.Top + panel_Content.Padding.Vertical +
					Math.Max(this.linkLabel_AdvancedOptions.Bottom + this.linkLabel_AdvancedOptions.Margin.Bottom, // If the link is visible, its bottom should be taken into account. If hidden, its bottom is less than the tableLayoutPanel_Main's and tableLayoutPanel_Main's bottom taken in to acount here instead
					   this.tableLayoutPanel_Main.Height) + ScaleUtils.Scale(this, 1); // Border

				int minHeightTarget = minHeight;

				if (additionalReminderRows.Count > 5)
				{
					var rowHeights = tableLayoutPanel_Main.GetRowHeights();
					for (int i = 5; i < additionalReminderRows.Count; i++)
					{
						// Reminder rows from the sixth on are taken out of the minimum, so the
						// user can shrink the form and hide them; the first five stay in.
						minHeightTarget -= rowHeights[tableLayoutPanel_Main.GetRow(additionalReminderRows[i].Label)];
					}
				}

				SetMinHeight(minHeightTarget);

				if (WindowState != FormWindowState.Maximized)
				{
					// The height always follows the content in normal mode, capped at the working
					// area.
					Height = Math.Min(minHeight, screenHeight);
				}
			}
			else
			{
				// Use the actual content width for measurement, not the form width.
				// When the horizontal scrollbar is visible, the scroll panel's
				// ClientSize.Width is smaller than its Width property, which
				// underestimates the text wrapping and produces a form height
				// that's too small.
				int desiredAdvancedHeight = getAdvancedFormHeight() + ScaleUtils.Scale(this, 1);

				// Calculate the minimum required height of the form - so the window cannot be sized lower than the content will display
				int minHeight = desiredAdvancedHeight;

				// Take out the remindres we allow hideing - otherwise we cannot reduce the size of the form
				int minHeightTarget = minHeight;
				if (additionalReminderRows.Count > 5)
				{
					var rowHeights = tableLayoutPanel_Main.GetRowHeights();
					for (int i = 5; i < additionalReminderRows.Count; i++)
					{
						minHeightTarget -= rowHeights[tableLayoutPanel_Main.GetRow(additionalReminderRows[i].Label)];
					}
				}

				SetMinHeight(minHeightTarget);

				if (WindowState != FormWindowState.Maximized)
				{
					// In advanced mode the form only grows to fit the content and never shrinks
					// below the user's height, capped at the working area.
					Height = Math.Min(Math.Max(Height, desiredAdvancedHeight), screenHeight);
				}
			}
		}
		private void SetMinHeight(int h)
		{
			if (origMinWidth < 0)
			{
				origMinWidth = this.MinimumSize.Width;
			}
			// Clamped so a long reminder list cannot set a minimum taller than the screen.
			h = Math.Clamp(h, 0, Screen.FromControl(this).WorkingArea.Height);
			if (OperatingSystem.IsMacOS())
				this.MinimumSize = new Size((int)(origMinWidth * 1.3), h);
			else
				this.MinimumSize = new Size(origMinWidth, h);
		}

		private void AttachFolderCallbacks()
		{
			// Items never stored (Oid 0) have no folder collection to watch, and attaching is
			// skipped when already attached.
			if (callbacksFolder == null &&
				task != null &&
				task.DataObject != null &&
				task.DataObject.Oid != 0)
			{
				// Attach to folders collection of items to be notified if the item is deleted
				while (!task.Folder.Equals(callbacksFolder))
				{
					DetachFolderCallbacks();
					callbacksFolder = task.Folder;
					callbacksFolder.TaskItems.RemoveItems += Folder_RemoveItems;
					callbacksFolder.TaskItems.RefreshItems += Folder_RefreshItems;
					callbacksFolder.TaskItems.Activate();
				}
				if (task.IsGhost || task.ParentItem != null && ((TaskItem)task.ParentItem).IsGhost)
				{
					itemDeleted = true;
					// If the form is not visible yet, OnShown runs the validity check instead.
					if (Visible) // if not Visible, OnShow will trigger CheckItemValidity
						CheckItemValidity();
				}
			}
		}

		private void DetachFolderCallbacks()
		{
			if (callbacksFolder != null)
			{
				// Detach event handlers
				callbacksFolder.TaskItems.Deactivate();
				callbacksFolder.TaskItems.RemoveItems -= Folder_RemoveItems;
				callbacksFolder.TaskItems.RefreshItems -= Folder_RefreshItems;
				callbacksFolder = null;
			}
		}
	}
}
