/*
 * Toolbar button that shows the chosen folder's name and account avatar and opens a popup folder
 * tree for picking another folder. Subclasses supply the folder type filter and the tree control.
 * CreateDropDown builds the tree, wraps it in a panel and hosts it in a PopupWindowHelper. A pick
 * in the tree goes from FolderSelect into selectedFolder, then through refreshText, which rebuilds
 * text, tooltip and images, and SelectedFolderChanged, which raises FolderChanged and moves the
 * avatar-change subscription to the new account. OnDropDownOpening relies on CreateDropDown having
 * already run.
 */
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI.Controls.Folders;
using RenriVel.Storage.Application;
using RenriVel.Common.UI;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Accounts;
using Label = System.Windows.Forms.Label;
using Control = System.Windows.Forms.Control;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public abstract class ControlToolStripButtonFolders : Common.UI.Controls.ControlToolStrip.ControlToolStripButton
	{
		#region Costants
		/// <summary>
		/// Unscaled pixels. GetPreferredSizeInternal scales the value to the control's DPI before
		/// comparing it with the text width.
		/// </summary>
		private const int DEFAULT_MAXIMUM_TEXT_WIDTH = 220;
		#endregion

		#region Private Members

		/// <summary>
		/// Owns the popup helper created in CreateDropDown, so disposing the container in Dispose
		/// also disposes the popup.
		/// </summary>
		private readonly System.ComponentModel.IContainer components;
		private PopupWindowHelper popupHelper;
		private Folders.controlFolders controlFolders;
		/// <summary>
		/// The folder that SelectedFolderChanged last saw. It is compared with the new folder so
		/// the Configuration.PropertyChanged subscription moves only when the account really
		/// changes.
		/// </summary>
		private Folder oldFolder = null;
		private Folder selectedFolder = null;
		private string noAccountText = string.Empty;
		private System.Drawing.Image noAccountImage = null;
		/// <summary>
		/// True only while OnDropDownOpening copies SelectedFolder into the tree, so the
		/// FolderSelect event raised by that copy is not taken as a user pick.
		/// </summary>
		private bool settingFolder;
		private int maximumTextWidth = DEFAULT_MAXIMUM_TEXT_WIDTH;

		#endregion

		#region Protected Members

		protected abstract FolderType FolderType
		{
			get;
		}

		/// <summary>
		/// Called once per drop-down creation. The returned tree is configured and owned by this
		/// button from then on.
		/// </summary>
		protected abstract controlFolders getControlFolders();
		#endregion

		#region Public Properties
		[DefaultValue(typeof(System.Drawing.Size), "20, 20")]
		public new System.Drawing.Size ImageSize
		{
			get { return base.ImageSize; }
			set { base.ImageSize = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Folder SelectedFolder
		{
			get
			{
				return selectedFolder;
			}
			set
			{
				// Reference comparison, so assigning the current folder again raises no
				// FolderChanged and does no refresh.
				if (selectedFolder != value)
				{
					selectedFolder = value;
					refreshText();
					SelectedFolderChanged();
				}
			}
		}

		[Localizable(true)]
		[DefaultValue("")]
		public string NoFolderText
		{
			get
			{
				return noAccountText;
			}
			set
			{
				// No equality check here, so every assignment rebuilds text and images, even with
				// an unchanged value.
				noAccountText = value;
				refreshText();
			}
		}

		[DefaultValue(null)]
		public System.Drawing.Image NoFolderImage
		{
			get
			{
				return noAccountImage;
			}
			set
			{
				noAccountImage = value;
				refreshText();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text 
		{
			get => base.Text;
			set => base.Text = value;
		}

		public override bool DropDownCreatingPostponed
		{
			get { return true; }
		}

		[DefaultValue(DEFAULT_MAXIMUM_TEXT_WIDTH)]
		public int MaximumTextWidth
		{
			get
			{
				return maximumTextWidth;
			}
			set
			{
				if (maximumTextWidth != value)
				{
					// A value of zero or less turns off the width cap, because
					// GetPreferredSizeInternal applies it only when the scaled value is positive.
					maximumTextWidth = value;
					ResetPreferredSize();
					Invalidate();
				}
			}
		}

		#endregion

		#region Events

		public event EventHandler FolderChanged;

		#endregion

		#region Constructor
		public ControlToolStripButtonFolders()
		{
			components = new System.ComponentModel.Container();

			//This button doesn't have an image for background rendering.
			AllowImageInvert = false;

			// Ampersand should not be used as mnemonic prefix here.
			UseMnemonic = false;

			// No image, only text
			Image = null;

			// Non-empty size
			ImageSize = new System.Drawing.Size(20, 20);

			// Outside design mode the whole button opens the drop-down, with no separate arrow
			// area.
			if (!UIUtils.DesignMode)
				DropDownSplit = false; // Only use asimple button
		}
		#endregion

		#region Protected Methods

		protected override System.Windows.Forms.ToolStripDropDown CreateDropDown()
		{
			// The tree is reconfigured as a single-pick selector: no checkboxes, no drag and drop,
			// account folders selectable and account groups hidden.
			controlFolders = getControlFolders();
			controlFolders.TreeView.AnimatedNodesExpanding = false;
			controlFolders.BackColor = System.Drawing.SystemColors.Window;
			controlFolders.Location = new System.Drawing.Point(0, 0);
			controlFolders.Size = new System.Drawing.Size(300, 400);
			controlFolders.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			controlFolders.ShowCheckboxes = false;
			controlFolders.ComboBoxMode = true;
			controlFolders.AllowDragDrop = false;
			controlFolders.SelectableAccountFolders = true;
			controlFolders.ShowAccountGroups = false;
			controlFolders.FolderSelect += new EventHandler<RenriVel.UI.FolderChangeEventArgs>(controlFolders_FolderSelect);
			controlFolders.KeyDown += new KeyEventHandler(controlFolders_KeyDown);
			// Expanding or collapsing nodes changes the needed popup height, so both events
			// recompute it.
			controlFolders.TreeView.NodeExpanded += TreeView_NodeExpandedOrCollapsed;
			controlFolders.TreeView.NodeCollapsed += TreeView_NodeExpandedOrCollapsed;

			ControlFoldersDropDownPanel panel = new ControlFoldersDropDownPanel(controlFolders);
			panel.BorderStyle = BorderStyle.FixedSingle;
			panel.AutoSizeMode = AutoSizeMode.GrowOnly;

			// The helper is itself the ToolStripDropDown returned to the base class. LateOpened is
			// hooked so font and height can be corrected after the popup is shown.
			popupHelper = new PopupWindowHelper(components);
			popupHelper.AssignControl(panel);
			popupHelper.LateOpened += PopupHelper_LateOpened;

			return popupHelper;
		}

		protected override void OnDropDownOpening(CancelEventArgs e)
		{
			base.OnDropDownOpening(e);
			SyncDropDownFont();
			// The flag brackets the assignment so the FolderSelect event it triggers is ignored
			// and does not close the popup or raise FolderChanged.
			settingFolder = true;
			controlFolders.SelectedFolder = SelectedFolder;
			settingFolder = false;
			// Height is computed after the selection is set, because selecting a folder can expand
			// nodes in the tree.
			UpdateDropDownHeight();
		}

		private void UpdateDropDownHeight()
		{
			if (controlFolders == null)
				return;

			// A null result, or a height equal to the current one, leaves the layout untouched.
			var height = FolderDropDownUtils.CalculateHeight(controlFolders, this);
			if (!height.HasValue || controlFolders.Height == height.Value)
				return;

			controlFolders.Height = height.Value;
			popupHelper?.PerformLayout();

			if (popupHelper?.Visible == true)
			{
				// If the popup is currently open, keep the close button anchored
				// to the top-right corner while the folder tree grows.
				if (popupHelper.AssignedControl is { } assignedControl)
					popupHelper.ClientSize = assignedControl.Size;

				popupHelper.UpdateWindowDecoration();
			}
		}

		private void TreeView_NodeExpandedOrCollapsed(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeEventArgs e)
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
			if (popupHelper == null || controlFolders == null)
				return;

			// The button's font is copied to both popup and tree, so font or scale changes made
			// after creation show up on the next open.
			popupHelper.Font = Font;
			controlFolders.Font = Font;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (controlFolders != null)
				{
					controlFolders.TreeView.NodeExpanded -= TreeView_NodeExpandedOrCollapsed;
					controlFolders.TreeView.NodeCollapsed -= TreeView_NodeExpandedOrCollapsed;
				}

				if (popupHelper != null)
				{
					popupHelper.LateOpened -= PopupHelper_LateOpened;
				}

				// The subscription to remove is the one SelectedFolderChanged added for the
				// currently selected folder's resolved account.
				var acc = selectedFolder != null ? GetAccountForFolder(selectedFolder) : null;
				if (acc != null)
				{
					acc.Configuration.PropertyChanged -= Configuration_PropertyChanged;
				}

				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		protected virtual void SelectedFolderChanged() 
		{
			// FolderChanged is raised before the account subscription is moved and before
			// oldFolder is updated.
			FolderChanged?.Invoke(this, EventArgs.Empty);

			var oldAccount = oldFolder != null ? GetAccountForFolder(oldFolder) : null;
			var newAccount = selectedFolder != null ? GetAccountForFolder(selectedFolder) : null;

			// For example, switching between two folders of the same account leaves the single
			// existing subscription in place. Moving from a folder to null only unsubscribes.
			if (oldAccount != newAccount)
			{
				if (oldAccount != null)
				{
					oldAccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;
				}

				if (newAccount != null)
				{
					newAccount.Configuration.PropertyChanged += Configuration_PropertyChanged;
				}
			}

			oldFolder = selectedFolder;
		}
		#endregion

		#region Private Methods
		
		/// <summary>
		/// Retrieves display text based on selected folder,
		/// or the default text based on <see cref="NoFolderText"/> property.
		/// </summary>
		/// <returns>Calculated display text.</returns>
		protected string getDisplayText()
		{
			return SelectedFolder?.DisplayName ?? NoFolderText;
		}
		
		/// <summary>
		/// Returns the tooltip text that should be displayed for the button.
		/// When no folder is selected an empty string will be returned.
		/// </summary>
		/// <returns>Tooltip text.</returns>
		protected string getToolTipText()
		{
			return SelectedFolder?.DisplayPath ?? string.Empty;
		}

		private System.Drawing.Image getDisplayImage(System.Drawing.Size size)
		{
			// Any selected folder whose account is not an IAccountWithFolder falls through to the
			// NoFolderImage fallback.
			if (SelectedFolder?.Account is IAccountWithFolder account)
			{
				return AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, size));
			}

			if (NoFolderImage is System.Drawing.Bitmap bitmap)
			{
				return bitmap;
			}
			else if (NoFolderImage is not null)
			{
				return new System.Drawing.Bitmap(NoFolderImage);
			}

			return null;
		}

		private void refreshText()
		{
			if (selectedFolder != null)
			{
				ToolTipText = getToolTipText();
				Text = getDisplayText();

				// A new list is built on each refresh with two entries: the base size and twice
				// that size. With the default 20x20 these are 20x20 and 40x40, each added only if
				// an image exists.
				ImageList = new Common.UI.ImageList.ImageList();
				var img = getDisplayImage(ImageSize);
				if (img is not null)
					ImageList.AddImageCustomSize(img, ImageSize);

				img = getDisplayImage(CommonUIUtils.Mul(ImageSize, 2));
				if (img is not null)
					ImageList.AddImageCustomSize(img, CommonUIUtils.Mul(ImageSize, 2));
			}
			else
			{
				ToolTipText = string.Empty;
				Text = noAccountText;
				// With no folder the plain Image property is used instead of a list of images.
				Image = noAccountImage;
			}
		}

		protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Rebuilding after scaling fetches avatars at the new scaled pixel size.
			refreshText();
		}

		/// <summary>
		/// To normalize toolbar heights in Windows 7,
		/// we need to default to an image height of "16".
		/// </summary>
		protected override System.Drawing.Size GetImageSizeForPreferredHeight()
		{
			return ScaleUtils.Scale(this, new System.Drawing.Size(16, 16));
		}

		/// <summary>
		/// Forces the preferred size when the label does not fit the maximum text width.
		/// </summary>
		protected override System.Drawing.Size GetPreferredSizeInternal(System.Drawing.Size proposedSize)
		{
			System.Drawing.Size preferredSize = base.GetPreferredSizeInternal(proposedSize);

			// Move to scaled value
			int maxTextWidth = ScaleUtils.Scale(this, MaximumTextWidth);
			// Example: at 150% scale the 220 default becomes 330. A cached text width of 400 then
			// cuts 70 from the preferred width, and DrawText fills the shortened space with an
			// ellipsis.
			if (maxTextWidth > 0 && cachedTextSize.Width > maxTextWidth)
				preferredSize.Width -= (cachedTextSize.Width - maxTextWidth);

			return preferredSize;
		}

		// Overriding with ellipsis text format when text doesn't fit
		protected override void DrawText(string text, PaintEventArgs e, System.Drawing.Color foreColor, ref System.Drawing.Rectangle textRect, TextFormatFlags flagsToUse, int textWidth)
		{
			// Ellipsis characters overwrite the last character of the text coming back
			base.DrawText(text, e, foreColor, ref textRect, flagsToUse | TextFormatFlags.ModifyString, textWidth);
		}

		#endregion

		#region Private Controls methods
		private void controlFolders_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter closes the popup and raises FolderChanged again for the current folder. Since
			// oldFolder already equals it, the account subscription is left alone.
			if (e.KeyCode == Keys.Enter)
			{
				popupHelper?.Close();
				SelectedFolderChanged();
			}
		}

		private void controlFolders_FolderSelect(object sender, RenriVel.UI.FolderChangeEventArgs e)
		{
			var controlFolders = (RenriVel.UI.Controls.Folders.controlFolders)sender;
			// Events caused by OnDropDownOpening's own assignment are skipped here.
			if (!settingFolder)
			{
				// The folder's type flags must overlap this button's FolderType. For example, a
				// button using FolderType.Mail accepts any folder whose Type includes the Mail
				// flag.
				if (controlFolders.SelectedFolder != null && (controlFolders.SelectedFolder.Type & this.FolderType) > 0)
				{
					// If the newly selected folder differs from the current one
					if (controlFolders.SelectedFolder != selectedFolder)
					{
						// And if pseudo node or AccountGroup node was not selected
						if (!(controlFolders.SelectedFolderVirtualPath?.StartsWith("AccountGroup/") ?? false))
						{
							// The field is written directly instead of through SelectedFolder, so
							// the explicit refresh and change notification below are needed. The
							// stored folder may be a substitute for the clicked one.
							this.selectedFolder = AccountUtils.GetSubstituteFolder(controlFolders.SelectedFolder, this.FolderType);

							refreshText();
							SelectedFolderChanged();

							if (!settingFolder)
							{
								popupHelper.Close();
							}
						}
					}
				}
			}
		}

		#endregion

		#region Account Events

		private IAccount GetAccountForFolder(Folder folder)
		{
			IAccount result = folder.Account;

			// Walks up the binding chain and stops at the first account that is not bindable, has
			// no binding account, or is bound to Program.AccountManager. Example: folder account A
			// bound to B, and B bound to AccountManager, returns B.
			while (result is IBindableAccount bindable && bindable.BindingAccount != null && bindable.BindingAccount != Program.AccountManager)
			{
				result = bindable.BindingAccount;
			}

			return result;
		}

		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only avatar-related changes matter, because they change the button image.
			if (e.PropertyName == "Avatar" || e.PropertyName == "AvatarType")
			{
				// The refresh is deferred through SafeBeginInvoke. The account is looked up again
				// by its configuration id before the refresh, which runs only when that account is
				// an IAccountWithFolder.
				this.SafeBeginInvoke(() =>
				{
					var acc = Program.AccountManager.GetAccountById(((IAccountConfiguration)sender).ConfigurationUID);
					if (acc is IAccountWithFolder)
					{
						refreshText();
					}
				});
			}
		}

		#endregion

		#region Private classes

		private class ControlFoldersDropDownPanel : DropDownPanel
		{
			public ControlFoldersDropDownPanel(RenriVel.UI.Controls.Folders.ControlFoldersBase control)
				: base(control)
			{
				
			}

			public override Control GetContainedControl()
			{
				// The tree view, not the wrapper control, is reported as the contained control.
				return ((RenriVel.UI.Controls.Folders.ControlFoldersBase)base.control).TreeView;
			}
		}

		#endregion
	}
}
