/*
 * A combo box whose dropdown is a folder tree. It keeps its own selected folder apart from the
 * tree's selection: ShowDropDown copies the selection into the tree, and the tree's FolderSelect
 * event copies an accepted choice back. Each change refreshes the cached display name, repaints
 * and raises SelectedFolderChanged. The dropdown height is recalculated when it opens, when it
 * finishes opening late, when nodes expand or collapse and when the DPI changes; while the popup
 * is visible it is also moved and its connected border is set up again. Subclasses supply
 * folderType, image and an OnCultureChanged override.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Protocols.AI;
using RenriVel.UI.Controls.Folders;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.Resources.UI;
using RenriVel.UI.Themes;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
	#region ComboSelectFolder...

	[DefaultEvent("SelectedFolderChanged")]
	public class ComboSelectFolder : ComboBoxControl
	{
		#region Fields...

		/// <summary>
		/// The tree control passed to the constructor; the base class, the DPI scaler and every
		/// handler here work on this same instance.
		/// </summary>
		private controlFolders controlFolders;
		private Folder selectedFolder;
		/// <summary>
		/// Captured before any connected-popup setup changes it; ConfigureDefaultDropDownControl
		/// restores it and ConfigureConnectedTreeView uses it as the minimum padding.
		/// </summary>
		private readonly Padding treeViewDefaultPadding;
		private readonly FolderDropDownDpiScaler dropDownDpiScaler;
		/// <summary>
		/// Drawn at the left edge by OnPaint; when null, the text still leaves room for a scaled 16
		/// px image.
		/// </summary>
		protected Image image;
		/// <summary>
		/// Flag mask checked in controlFolders_FolderSelect; while it is zero, no folder chosen in
		/// the tree is accepted, because (Type &amp; 0) is always 0.
		/// </summary>
		protected FolderType folderType;
		/// <summary>
		/// True only while ShowDropDown pushes the current selection into the tree, so the
		/// FolderSelect this triggers does not close the dropdown that is opening.
		/// </summary>
		private bool settingFolder;

		#endregion Fields

		#region Properties...

		/// <summary>
		/// Returns the selected folder.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Folder SelectedFolder
		{
			get
			{
				return selectedFolder;
			}
			// There is no equality check, so assigning the same folder still repaints and raises
			// SelectedFolderChanged; the tree itself is only updated the next time the dropdown
			// opens.
			set
			{
				selectedFolder = value;
				UpdateFolderDisplayName();
				OnSelectedFolderChanged(EventArgs.Empty);
			}
		}

		public event EventHandler<ComboBoxOwnerDrawEventArgs> OwnerDraw;

		#endregion Properties

		#region FolderDisplayName...

		/// <summary>
		/// Stays empty while no folder is selected; recomputed only by UpdateFolderDisplayName.
		/// </summary>
		private string folderDisplayName = string.Empty;

		[Browsable(false)]
		public string FolderDisplayName
		{
			get
			{
				return folderDisplayName;
			}
		}

		#endregion FolderDisplayName

		#region Constructors...

		/// <summary>
		/// Sets the tree up for combo use (no checkboxes, no drag and drop, account nodes
		/// selectable, no expand animation) and hooks its events; culture and theme hooks are
		/// skipped in design mode, and Dispose checks the same condition before unhooking.
		/// </summary>
		public ComboSelectFolder(controlFolders control)
			: base(control)
		{
			controlFolders = control;
			dropDownDpiScaler = new FolderDropDownDpiScaler(this, popupHelper, DropDownPanel.EnsureNotNull(), controlFolders);

			controlFolders.Location = new Point(0, 0);
			controlFolders.Size = new Size(300, 400);
			controlFolders.Margin = new Padding(0, 0, 0, 0);
			controlFolders.ShowCheckboxes = false;
			controlFolders.ComboBoxMode = true;
			controlFolders.AllowDragDrop = false;
			controlFolders.SelectableAccountFolders = true;
			controlFolders.ShowAccountGroups = false;
			controlFolders.TreeView.AnimatedNodesExpanding = false;
			treeViewDefaultPadding = controlFolders.TreeView.Padding;

			controlFolders.FolderSelect += controlFolders_FolderSelect;
			controlFolders.KeyDown += controlFolders_KeyDown;
			controlFolders.TreeView.NodeClicked += TreeView_NodeClicked;
			controlFolders.TreeView.NodeExpanded += TreeView_NodeExpandedOrCollapsed;
			controlFolders.TreeView.NodeCollapsed += TreeView_NodeExpandedOrCollapsed;
			popupHelper.LateOpened += PopupHelper_LateOpened;

			if (!UIUtils.DesignMode)
			{
				CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
				ThemeSetter.SetThemeForControl(controlFolders.TreeView);
			}
		}

		/// <summary>
		/// The path is preferred; a folder with a null or empty DisplayPath shows its DisplayName
		/// instead.
		/// </summary>
		private void UpdateFolderDisplayName()
		{
			if (selectedFolder != null)
			{
				folderDisplayName = (string.IsNullOrEmpty(selectedFolder.DisplayPath)) ?
					selectedFolder.DisplayName : selectedFolder.DisplayPath;
			}
			else
			{
				folderDisplayName = "";
			}

			Invalidate();
		}

		/// <summary>
		/// The name is refreshed before the subclass hook runs, so overrides already see the text
		/// in the new culture.
		/// </summary>
		private void Instance_CultureChanged(object sender, System.EventArgs e)
		{
			UpdateFolderDisplayName();
			this.OnCultureChanged();
		}

		#endregion Constructors

		#region Events...

		/// <summary>
		/// Raised when user changes folder for this control.
		/// </summary>
		public event System.EventHandler<System.EventArgs> SelectedFolderChanged;

		/// <summary>
		/// Raises the SelectedFolderChanged event.
		/// </summary>
		/// <param name="e">An empty System.EventArgs that contains the event data.</param>
		protected virtual void OnSelectedFolderChanged(System.EventArgs e)
		{
			// Always passes EventArgs.Empty, whatever e holds.
			SelectedFolderChanged?.Invoke(this, System.EventArgs.Empty);
		}

		#endregion Events

		#region Dispose...

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				controlFolders.TreeView.NodeExpanded -= TreeView_NodeExpandedOrCollapsed;
				controlFolders.TreeView.NodeCollapsed -= TreeView_NodeExpandedOrCollapsed;
				popupHelper.LateOpened -= PopupHelper_LateOpened;

				if (!UIUtils.DesignMode)
				{
					CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
				}
			}

			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Listener methods...

		private void TreeView_NodeClicked(object sender, ControlTreeView.TreeViewCancelEventArgs e)
		{
			// Closes the dropdown only when the clicked node is already the selection in both the
			// tree and this combo.
			if (e.Node is FolderTreeNode node && node.Folder == controlFolders.SelectedFolder && node.Folder == selectedFolder)
			{
				HideDropDown(ToolStripDropDownCloseReason.ItemClicked);
			}
		}

		private void controlFolders_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter closes the dropdown and raises SelectedFolderChanged even if the selection did
			// not change.
			if (e.KeyCode == Keys.Enter)
			{
				HideDropDown(ToolStripDropDownCloseReason.Keyboard);
				OnSelectedFolderChanged(EventArgs.Empty);  // keyDown not firing with the selection...
			}
		}

		private void controlFolders_FolderSelect(object sender, FolderChangeEventArgs e)
		{
			// Accepted only when the popup is not in its showing state, the tree has a selection
			// and that folder's Type shares a bit with folderType; the stored folder is whatever
			// GetSubstituteFolder returns, so it may differ from the tree's own selection.
			if (showing == false && controlFolders.SelectedFolder != null && ((controlFolders.SelectedFolder.Type & folderType) != 0))
			{
				selectedFolder = AccountUtils.GetSubstituteFolder(controlFolders.SelectedFolder, folderType);

				UpdateFolderDisplayName();
				OnSelectedFolderChanged(EventArgs.Empty);

				if (!settingFolder)
				{
					HideDropDown(ToolStripDropDownCloseReason.Keyboard);
				}
			}
		}

		#endregion Listener methods

		#region FolderPopup open & close...

		/// <summary>
		/// The scaler and font run first and the control is created before the tree selection is
		/// set; the height is calculated once before base.ShowDropDown and again after it, when
		/// popupHelper.Visible lets UpdateDropDownHeight also reposition the open popup.
		/// </summary>
		protected internal override void ShowDropDown()
		{
			dropDownDpiScaler.EnsureScaled(SyncDropDownFont);
			controlFolders.CreateControl();

			settingFolder = true;
			controlFolders.SelectedFolder = selectedFolder;
			controlFolders.EnsureVisible();
			settingFolder = false;

			UpdateDropDownHeight();

			DropDownAutoScaleMode = AutoScaleMode.None;
			base.ShowDropDown();
			UpdateDropDownHeight();

			controlFolders.TreeView.Focus();
		}

		#endregion FolderPopup open & close

		#region Layout & paint methods...

		/// <summary>
		/// Reset makes the next EnsureScaled scale again; an open popup is rescaled at once and
		/// widened to this control's width.
		/// </summary>
		protected override void OnDpiChangedAfterParent(EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);

			dropDownDpiScaler.Reset();

			controlFolders.AutoScaleMode = AutoScaleMode.Inherit;
			controlFolders.PerformLayout();

			if (popupHelper.Visible)
			{
				dropDownDpiScaler.EnsureScaled(SyncDropDownFont);
				controlFolders.Width = Width;
				UpdateDropDownHeight();
			}
		}

		/// <summary>
		/// A null height from CalculateHeight leaves every size unchanged; otherwise the popup size
		/// is taken from the tree after its new height is applied.
		/// </summary>
		private void UpdateDropDownHeight()
		{
			var desiredHeight = FolderDropDownUtils.CalculateHeight(controlFolders, this);
			if (desiredHeight == null)
			{
				return;
			}

			controlFolders.Height = desiredHeight.Value;

			var popupSize = FolderDropDownUtils.CalculateSize(controlFolders);
			var dropDownPanel = DropDownPanel;

			if (dropDownPanel != null)
			{
				dropDownPanel.Size = popupSize;
				dropDownPanel.PerformLayout();
			}

			if (popupHelper.Visible)
			{
				UpdateVisibleDropDown(popupSize);
			}
		}

		/// <summary>
		/// If the popup has switched between above and below the combo, the whole connected
		/// decoration is rebuilt; otherwise only the tree's padding and connection are refreshed.
		/// </summary>
		private void UpdateVisibleDropDown(Size popupSize)
		{
			var dropDownPanel = DropDownPanel.EnsureNotNull();
			var popupBounds = FolderDropDownUtils.CalculateBounds(this, popupSize);
			FolderDropDownUtils.ResizeVisiblePopup(popupHelper, dropDownPanel, controlFolders, popupBounds);

			bool above = FolderDropDownUtils.IsAboveSource(this, popupBounds);
			if (above != ConnectedPopupAbove)
			{
				ConfigureConnectedDropDownDecoration(above);
			}
			else
			{
				ConfigureConnectedTreeView(above);
			}

			popupHelper.UpdateWindowDecoration();
		}

		private void TreeView_NodeExpandedOrCollapsed(object sender, ControlTreeView.TreeNodeEventArgs e)
		{
			UpdateDropDownHeight();
		}

		private void PopupHelper_LateOpened(object sender, EventArgs e)
		{
			SyncDropDownFont();
			UpdateDropDownHeight();
		}

		private void SyncDropDownFont()
		{
			popupHelper.Font = this.Font;
			DropDownPanel.EnsureNotNull().Font = this.Font;
			controlFolders.Font = this.Font;
		}

		protected override DropDownPanel CreateDropDownPanel(Control dropDownControl)
		{
			return new DropDownPanel(dropDownControl);
		}

		protected override void ConfigureConnectedDropDownControl(bool above)
		{
			base.ConfigureConnectedDropDownControl(above);

			var panel = DropDownPanel.EnsureNotNull();
			panel.BorderStyle = BorderStyle.None;
			ConfigureConnectedTreeView(above);
			panel.Invalidate();
		}

		protected override void ConfigureDefaultDropDownControl()
		{
			base.ConfigureDefaultDropDownControl();

			ConnectedPopupControlUtils.ConfigureDefaultTreeView(controlFolders.TreeView);
			controlFolders.TreeView.Padding = treeViewDefaultPadding;
			DropDownPanel?.Invalidate();
		}

		/// <summary>
		/// Any OwnerDraw subscriber replaces the image and text drawing below, although base
		/// painting still runs. A non-physical folder is shown with the AllContacts label. With a
		/// 16 px image the text starts at x = 22; for Width 200 and a 20 px arrow it is 200 - 22 -
		/// 20 - 4 = 154 px wide.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (OwnerDraw != null)
			{
				OwnerDraw(this, new ComboBoxOwnerDrawEventArgs(e.Graphics, ClientRectangle, buttonPushed));
			}
			else
			{
				if (image != null)
				{
					// The image is centred vertically: Height 24 and image height 16 give y = 4.
					e.Graphics.DrawImage(image, 4, (Height - image.Height) / 2, image.Width, image.Height);
				}

				if (selectedFolder != null)
				{
					var text = selectedFolder.IsPhysical ? folderDisplayName : Controls_base.AllContacts;

					int imageWidth = image != null ? image.Width : RenriVel.Common.UI.ScaleUtils.Scale(this, 16);
					int offsetFromImage = imageWidth + 6;

					TextRendererEx.DrawText(e.Graphics, text, Font,
						new Rectangle(offsetFromImage, 0, Width - offsetFromImage - DropDownArrowRectangle.Width - 4, Height),
						ForeColor, TextFormatFlags.VerticalCenter);
				}
			}
		}

		/// <summary>
		/// The bounds are computed in screen coordinates and converted to client coordinates for
		/// the base class.
		/// </summary>
		protected override Point CalculateDropDownLocation()
		{
			var dropDownSize = FolderDropDownUtils.CalculateSize(controlFolders);
			var dropDownBounds = FolderDropDownUtils.CalculateBounds(this, dropDownSize);
			return PointToClient(dropDownBounds.Location);
		}
		#endregion Layout & paint methods

		#region Connected dropdown...

		/// <summary>
		/// Uses the real popup bounds while it is visible; otherwise it predicts them from
		/// CalculateDropDownLocation, converted back to screen coordinates.
		/// </summary>
		private Rectangle GetConnectedSourceBounds(Control popupControl)
		{
			var popupBounds = popupHelper.Visible
				? popupHelper.Bounds
				: new Rectangle(PointToScreen(CalculateDropDownLocation()), popupControl.Size);

			return ConnectedPopupControlUtils.GetConnectedSourceBounds(this, popupBounds);
		}

		private void ConfigureConnectedTreeView(bool above)
		{
			// The side margin is the corner radius when rounded corners are allowed, and never
			// less than 1. Each padding side is the larger of the scaled default and that margin:
			// a default of 2 at 150% scales to 3, and with radius 8 every side becomes 8.
			int connectedSideMargin = Math.Max(1, AllowRoundedCorners ? RoundedCornerRadius : 0);
			var padding = RenriVel.Common.UI.ScaleUtils.Scale(this, treeViewDefaultPadding);
			controlFolders.TreeView.Padding = new Padding(
				Math.Max(padding.Left, connectedSideMargin),
				Math.Max(padding.Top, connectedSideMargin),
				Math.Max(padding.Right, connectedSideMargin),
				Math.Max(padding.Bottom, connectedSideMargin));

			if (controlFolders.TreeView is ConnectedPopupTreeView connectedTreeView)
			{
				ConnectedPopupControlUtils.ConfigureConnectedTreeView(
					connectedTreeView,
					this,
					above,
					GetConnectedSourceBounds(connectedTreeView));
			}
		}

		#endregion Connected dropdown

		/// <summary>
		/// Empty hook, called after the display name has been refreshed for a new culture.
		/// </summary>
		protected virtual void OnCultureChanged()
		{
		}
	}

	#endregion ComboSelectFolder
}
