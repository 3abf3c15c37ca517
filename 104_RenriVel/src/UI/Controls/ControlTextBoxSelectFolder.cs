/*
 * Implements a text box that picks a folder from a tree shown in a popup attached to its top or
 * bottom edge. Typing filters the tree's nodes and then opens, resizes or closes the popup
 * depending on whether any node is left. Enter, the folders control's FolderSelect event, or a
 * click on the already accepted node commits the choice and closes the popup. Whether the popup
 * sits above or below decides which corners stay rounded and where a separator line is drawn.
 * Reentrancy flags stop text, selection and focus changes made by this code from triggering
 * filtering, selection or another popup opening.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
	public class ControlTextBoxSelectFolder : ControlTextBoxWithControl, IControlWithConnectedPopup, IRoundedCornersControl
	{
		/// <summary>
		/// Supplied by the caller and reconfigured here as a combo-style tree; this control
		/// disposes it.
		/// </summary>
		private readonly controlFolders controlFolders;
		private readonly PopupWindowHelper popupHelper;
		private readonly DropDownPanel panelDropDown;
		private readonly FolderDropDownDpiScaler dropDownDpiScaler;
		/// <summary>
		/// The tree's padding as it was at construction, so each connected layout rescales from the
		/// original value instead of compounding earlier changes.
		/// </summary>
		private readonly Padding treeViewDefaultPadding;

		/// <summary>
		/// When not None, only folders whose Type flags overlap this value are accepted, and the
		/// substitute folder from AccountUtils is stored instead of the clicked one.
		/// </summary>
		protected FolderType folderType;
		private Folder selectedFolder;

		/// <summary>
		/// True while UpdateDisplayText writes Text, so OnTextChanged neither filters nor opens the
		/// popup.
		/// </summary>
		private bool suppressFilter;
		/// <summary>
		/// True while ShowDropDown mirrors selectedFolder into the tree, so
		/// ControlFolders_FolderSelect ignores that change.
		/// </summary>
		private bool settingFolder;
		/// <summary>
		/// Keeps OnGotFocus from opening the popup a second time while ShowDropDown is running.
		/// </summary>
		private bool showingDropDown;
		private bool focusWithoutPopup;
		/// <summary>
		/// Set when the popup opens and cleared in PopupHelper_Closed; together with dropDownAbove
		/// it drives corner rounding and the separator.
		/// </summary>
		private bool connectedDropDownOpen;
		private bool dropDownAbove;

		public event EventHandler<EventArgs> SelectedFolderChanged;

		public bool ConnectPopupToControl => true;
		public bool ConnectedPopupOpen => connectedDropDownOpen;
		public bool ConnectedPopupAbove => dropDownAbove;

		[DefaultValue(false)]
		public bool DrawConnectedPopupSourceBorder { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Folder SelectedFolder
		{
			get => selectedFolder;
			// Raises SelectedFolderChanged even when the value is unchanged, and does not apply
			// the folderType filter.
			set
			{
				selectedFolder = value;
				UpdateDisplayText();
				OnSelectedFolderChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Because Focused also counts focus inside the popup, this returns early when the tree has
		/// focus; the flag makes OnGotFocus skip opening the popup.
		/// </summary>
		public void FocusWithoutShowingDropDown()
		{
			if (Focused)
				return;

			focusWithoutPopup = true;
			Focus();
			focusWithoutPopup = false;
		}

		[DefaultValue(true)]
		public bool UseFocusedPopupBorderColor { get; set; } = true;

		public ControlTextBoxSelectFolder(controlFolders control)
		{
			controlFolders = control;
			controlFolders.ShowCheckboxes = false;
			controlFolders.ComboBoxMode = true;
			controlFolders.AllowDragDrop = false;
			controlFolders.SelectableAccountFolders = true;
			controlFolders.ShowAccountGroups = false;
			controlFolders.ShouldSelectDefaultFolder = false;
			controlFolders.AllowFolderContextMenu = false;
			controlFolders.FolderSelect += ControlFolders_FolderSelect;
			controlFolders.TreeView.NodeClicked += TreeView_NodeClicked;
			controlFolders.TreeView.KeyDown += TreeView_KeyDown;
			controlFolders.TreeView.KeyPress += TreeView_KeyPress;
			controlFolders.TreeView.ProcessCommandKeys += TreeView_ProcessCommandKeys;
			controlFolders.TreeView.NodeExpanded += TreeView_NodeExpandedOrCollapsed;
			controlFolders.TreeView.NodeCollapsed += TreeView_NodeExpandedOrCollapsed;
			// Captured before any connected layout changes the padding.
			treeViewDefaultPadding = controlFolders.TreeView.Padding;

			panelDropDown = new DropDownPanel(controlFolders);
			controlFolders.Margin = Padding.Empty;
			controlFolders.Location = Point.Empty;
			panelDropDown.AutoSize = false;

			popupHelper = new PopupWindowHelper(null);
			popupHelper.AutoSize = false;
			popupHelper.AssignControl(panelDropDown);
			popupHelper.Closed += PopupHelper_Closed;
			dropDownDpiScaler = new FolderDropDownDpiScaler(
				this,
				popupHelper,
				panelDropDown,
				controlFolders);

			if (!UIUtils.DesignMode)
				ThemeSetter.SetThemeForControl(controlFolders.TreeView);
		}

		protected virtual void OnSelectedFolderChanged(EventArgs e) => SelectedFolderChanged?.Invoke(this, e);

		private void ShowDropDown()
		{
			// Fonts are scaled first so the sizes measured below use the current DPI.
			dropDownDpiScaler.EnsureScaled(
				SyncDropDownFont,
				ScaleDropDownFonts);

			showingDropDown = true;
			try
			{
				settingFolder = true;
				controlFolders.SelectedFolder = selectedFolder;
				settingFolder = false;
				controlFolders.Width = Width;
				UpdateDropDownHeight();
				popupHelper.DropDownAutoScaleMode = AutoScaleMode.None;

				// Bounds are computed from the panel size just set, and the decoration is
				// configured before Show so the popup opens already shaped for its side.
				Rectangle popupBounds = FolderDropDownUtils.CalculateBounds(this, panelDropDown.Size);
				ConfigureConnectedDropDownDecoration(IsDropDownAbove(popupBounds));
				popupHelper.Show(this, PointToClient(popupBounds.Location));
				// Runs again now that the popup is visible, which repositions it and may switch it
				// between above and below.
				UpdateDropDownHeight();
			}
			finally
			{
				showingDropDown = false;
			}
		}

		/// <summary>
		/// With the popup below, the top corners stay rounded and the bottom ones become square;
		/// above, the reverse.
		/// </summary>
		protected override bool RoundTopCorners => base.RoundTopCorners && (!connectedDropDownOpen || !dropDownAbove);
		protected override bool RoundBottomCorners => base.RoundBottomCorners && (!connectedDropDownOpen || dropDownAbove);

		public override bool Focused => base.Focused || popupHelper.ContainsFocus;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawConnectedDropDownSeparator(e.Graphics);
		}

		private bool IsDropDownAbove(Rectangle popupBounds) => FolderDropDownUtils.IsAboveSource(this, popupBounds);

		private void ConfigureConnectedDropDownDecoration(bool above)
		{
			connectedDropDownOpen = true;
			dropDownAbove = above;
			ConfigureConnectedTreeView(above);
			popupHelper.ConfigureConnectedPopup(this, above);
			panelDropDown.Invalidate();
			Invalidate();
		}

		private void ConfigureConnectedTreeView(bool above)
		{
			// The tree is padded at least as far as the corner radius, and never less than 1
			// pixel; with radius 4 and a scaled default padding of 2, every side gets 4.
			int cornerClearance = Math.Max(1, (AllowRoundedCorners ? RoundedCornerRadius : 0));
			Padding defaultPadding = ScaleUtils.Scale(this, treeViewDefaultPadding);
			controlFolders.TreeView.Padding = new Padding(
				Math.Max(defaultPadding.Left, cornerClearance),
				Math.Max(defaultPadding.Top, cornerClearance),
				Math.Max(defaultPadding.Right, cornerClearance),
				Math.Max(defaultPadding.Bottom, cornerClearance));

			if (controlFolders.TreeView is ConnectedPopupTreeView tree)
				ConnectedPopupControlUtils.ConfigureConnectedTreeView(
					tree,
					this,
					above,
					GetConnectedSourceBounds());
		}

		private Rectangle GetConnectedSourceBounds()
		{
			// Uses the real popup bounds once shown, otherwise the bounds it would get.
			Rectangle popupBounds = popupHelper.Visible
				? popupHelper.Bounds
				: FolderDropDownUtils.CalculateBounds(this, panelDropDown.Size);

			return ConnectedPopupControlUtils.GetConnectedSourceBounds(this, popupBounds);
		}

		private void DrawConnectedDropDownSeparator(Graphics graphics)
		{
			if (!connectedDropDownOpen)
				return;

			var theme = ThemeManager.Instance.GetActiveTheme(this);
			using Pen pen = new(theme.DarkLine);
			// The line runs along the edge shared with the popup, inset 1 pixel at each end: row 0
			// when the popup is above, the last row when it is below.
			if (dropDownAbove)
				graphics.DrawLine(pen, 1, 0, Width - 2, 0);
			else
				graphics.DrawLine(pen, 1, Height - 1, Width - 2, Height - 1);
		}

		private void UpdateDropDownHeight()
		{
			int? height = FolderDropDownUtils.CalculateHeight(controlFolders, this);
			// A null height leaves both the tree and the popup as they are.
			if (!height.HasValue)
				return;

			controlFolders.Height = height.Value;

			Size popupSize = FolderDropDownUtils.CalculateSize(controlFolders);
			panelDropDown.Size = popupSize;

			if (popupHelper.Visible)
				UpdateVisibleDropDown(popupSize);
		}

		private void UpdateVisibleDropDown(Size popupSize)
		{
			Rectangle popupBounds = FolderDropDownUtils.CalculateBounds(this, popupSize);
			FolderDropDownUtils.ResizeVisiblePopup(popupHelper, panelDropDown, controlFolders, popupBounds);

			bool above = IsDropDownAbove(popupBounds);
			// A change of side redoes the whole decoration; otherwise only the tree padding and
			// connected bounds are refreshed.
			if (above != dropDownAbove)
				ConfigureConnectedDropDownDecoration(above);
			else
				ConfigureConnectedTreeView(above);

			popupHelper.UpdateWindowDecoration();
		}

		private void TreeView_NodeExpandedOrCollapsed(object sender, TreeNodeEventArgs e) => UpdateDropDownHeight();

		private void SyncDropDownFont()
		{
			popupHelper.Font = Font;
			panelDropDown.Font = Font;
			controlFolders.Font = Font;
		}

		private void ScaleDropDownFonts(int oldDpi, int newDpi)
		{
			// Nothing is scaled if either DPI is not positive or both are equal. From 96 to 144
			// DPI the factor is 1.5, so a 9 pt font becomes 13.5 pt.
			if (oldDpi <= 0 || newDpi <= 0 || oldDpi == newDpi)
				return;

			float factor = (float)newDpi / oldDpi;
			ScaleFontRecursive(panelDropDown, factor);
			popupHelper.Font = ScaleFont(popupHelper.Font, factor);
		}

		private static void ScaleFontRecursive(Control control, float factor)
		{
			// Children are scaled before their parent, each getting a new Font built from its
			// current one.
			foreach (Control child in control.Controls)
				ScaleFontRecursive(child, factor);
			control.Font = ScaleFont(control.Font, factor);
		}

		private static Font ScaleFont(Font font, float factor)
			=> new(font.FontFamily, font.Size * factor, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);

		private void HideDropDown(ToolStripDropDownCloseReason closeReason) => popupHelper.Close(closeReason);

		private void UpdateDisplayText()
		{
			suppressFilter = true;
			// DisplayPath is preferred, DisplayName is used when the path is empty, and a null
			// folder shows empty text.
			Text = selectedFolder != null
				? string.IsNullOrEmpty(selectedFolder.DisplayPath) ? selectedFolder.DisplayName : selectedFolder.DisplayPath
				: string.Empty;
			suppressFilter = false;
		}

		/// <summary>
		/// The caret is shown only while the popup is open.
		/// </summary>
		protected override bool shouldHideCaret() => !popupHelper.Visible;

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);

			if (suppressFilter)
				return;

			// No matching node closes an open popup; matches open a closed popup or resize an open
			// one.
			controlFolders.TreeView.FilterNodes(Text);
			if (controlFolders.TreeView.FindFirstNode() == null)
			{
				if (popupHelper.Visible)
					HideDropDown(ToolStripDropDownCloseReason.Keyboard);
			}
			else if (!popupHelper.Visible)
			{
				ShowDropDown();
			}
			else
			{
				UpdateDropDownHeight();
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (!popupHelper.Visible && !focusWithoutPopup && !showingDropDown)
				ShowDropDown();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Down, Escape and Enter are handled here only while the popup is visible; Down moves
			// focus into the tree, and Enter commits the tree's selection, if any, before closing.
			if (e.KeyCode == Keys.Down && popupHelper.Visible)
			{
				controlFolders.TreeView.Focus();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape && popupHelper.Visible)
			{
				HideDropDown(ToolStripDropDownCloseReason.Keyboard);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Enter && popupHelper.Visible)
			{
				if (controlFolders.SelectedFolder != null)
					AcceptFolderSelection(controlFolders.SelectedFolder);
				HideDropDown(ToolStripDropDownCloseReason.Keyboard);
				e.Handled = true;
			}
			else
			{
				base.OnKeyDown(e);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape also closes the popup at command-key level, which runs before OnKeyDown.
			if (keyData == Keys.Escape && popupHelper.Visible)
			{
				HideDropDown(ToolStripDropDownCloseReason.Keyboard);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void TreeView_KeyPress(object sender, KeyPressEventArgs e) => OnKeyPress(e);

		private void TreeView_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			// Command keys from the tree are replayed through this box's ProcessCmdKey as a
			// WM_KEYDOWN message on this handle, so Escape there closes the popup too.
			Message msg = Message.Create(Handle, 0x100, new IntPtr((int)e.KeyData), IntPtr.Zero);
			bool handled = ProcessCmdKey(ref msg, e.KeyData);
			e.Handled = handled;
		}

		private void TreeView_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
					if (controlFolders.SelectedFolder != null)
						AcceptFolderSelection(controlFolders.SelectedFolder);
					HideDropDown(ToolStripDropDownCloseReason.Keyboard);
					e.Handled = true;
					break;

				case Keys.Escape:
					HideDropDown(ToolStripDropDownCloseReason.Keyboard);
					Focus();
					e.Handled = true;
					break;
			}
			// Every key, handled above or not, is then passed to this box's OnKeyDown.
			OnKeyDown(e);
		}

		private void ControlFolders_FolderSelect(object sender, FolderChangeEventArgs e)
		{
			// Accepts only a non-null selection made by the user, not one mirrored by
			// ShowDropDown, and only if no folder type is set or the folder's type flags overlap
			// it.
			if (!settingFolder && controlFolders.SelectedFolder != null && (folderType == FolderType.None || (controlFolders.SelectedFolder.Type & folderType) != FolderType.None))
			{
				Folder effectiveFolder = folderType != FolderType.None
					? AccountUtils.GetSubstituteFolder(controlFolders.SelectedFolder, folderType)
					: controlFolders.SelectedFolder;

				AcceptFolderSelection(effectiveFolder);
				HideDropDown(ToolStripDropDownCloseReason.Keyboard);
			}
		}

		private void TreeView_NodeClicked(object sender, TreeViewCancelEventArgs e)
		{
			// Re-clicking the folder that is both the tree's selection and the accepted one just
			// closes the popup.
			if (e.Node is FolderTreeNode folderNode && folderNode.Folder == controlFolders.SelectedFolder && folderNode.Folder == selectedFolder)
				HideDropDown(ToolStripDropDownCloseReason.ItemClicked);
		}

		private void AcceptFolderSelection(Folder folder)
		{
			// Same steps as the SelectedFolder setter.
			selectedFolder = folder;
			UpdateDisplayText();
			OnSelectedFolderChanged(EventArgs.Empty);
		}

		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);

			// The scaler is reset so fonts are scaled again on the next show, or right away below
			// when the popup is already open.
			dropDownDpiScaler.Reset();
			if (controlFolders is UserControl folders)
			{
				folders.AutoScaleMode = AutoScaleMode.Inherit;
				folders.PerformLayout();
			}

			if (popupHelper.Visible)
			{
				dropDownDpiScaler.EnsureScaled(
					SyncDropDownFont,
					ScaleDropDownFonts);
				controlFolders.Width = Width;
				UpdateDropDownHeight();
			}
		}

		private void PopupHelper_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Clearing the filter lets the next opening start from the full tree.
			controlFolders.TreeView.FilterNodes(string.Empty);
			connectedDropDownOpen = false;
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are detached before the owned folders control, panel and popup are
				// disposed.
				controlFolders.FolderSelect -= ControlFolders_FolderSelect;
				controlFolders.TreeView.NodeClicked -= TreeView_NodeClicked;
				controlFolders.TreeView.KeyDown -= TreeView_KeyDown;
				controlFolders.TreeView.KeyPress -= TreeView_KeyPress;
				controlFolders.TreeView.NodeExpanded -= TreeView_NodeExpandedOrCollapsed;
				controlFolders.TreeView.NodeCollapsed -= TreeView_NodeExpandedOrCollapsed;

				popupHelper.Closed -= PopupHelper_Closed;
				panelDropDown.Dispose();
				popupHelper.Dispose();
				controlFolders.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
