using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;
using RenriVel.Utils;

namespace RenriVel.UI.Controls
{
	#region ComboSelectContactFolder...

	/// <summary>
	/// Implements combo box control for selecting contact folders.
	/// </summary>
	public class ComboSelectContactFolder : ComboSelectFolder
	{
		#region Fields...

		/// <summary>
		/// Folder control for the dropdown list of the combo box.
		/// </summary>
		private controlContactFolders controlFolders;

		#endregion Fields

		#region Properties...

		/// <summary>
		/// Forwards to the contact folder tree of the dropdown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowAllItemFolders
		{
			get
			{
				return controlFolders.ShowAllItemFolders;
			}
			set
			{
				controlFolders.ShowAllItemFolders = value;
			}
		}

		#endregion Properties

		#region Constructors...

		/// <summary>
		/// Creates new instance of combo box for contact folder selection.
		/// </summary>
		public ComboSelectContactFolder()
			: base(new controlContactFolders())
		{
			// New control is created, because the base class needs to use its own instance of the controlContactFolders.

			controlFolders = (controlContactFolders)this.Control;

			// Read-only folders stay listed so they can still be chosen as a source.
			controlFolders.ShowReadonlyFolders = true;        // Readonly is e.g. the list of address books
			this.folderType = FolderType.Contact;

			setImage();
		}


		#endregion Constructors

		#region Methods...

		protected override void OnCultureChanged()
		{
			base.OnCultureChanged();
			// Folder names are localized, so the tree is rebuilt after a culture change.
			controlFolders.RefreshFolders();
		}

		protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			setImage();
		}

		protected override void OnBackColorChanged(System.EventArgs e)
		{
			base.OnBackColorChanged(e);
			setImage();
		}

		protected override void OnDpiChangedAfterParent(System.EventArgs e)
		{
			base.OnDpiChangedAfterParent(e);
			setImage();
			Invalidate();
		}

		/// <summary>
		/// The icon depends on the selected folder's account, so it is refreshed on every selection
		/// change.
		/// </summary>
		protected override void OnSelectedFolderChanged(System.EventArgs e)
		{
			base.OnSelectedFolderChanged(e);
			setImage();
		}

		#endregion Methods

		#region Private methods...

		/// <summary>
		/// Uses the account avatar when the folder has a set account, else the distribution-list
		/// icon chosen for background darkness; both sized to a DPI-scaled 16x16.
		/// </summary>
		private void setImage()
		{
			image = SelectedFolder?.Account?.IsSet() == true ?
				AccountAvatarCache.GetAccountImage(SelectedFolder.Account, RenriVel.Common.UI.ScaleUtils.Scale(this, new System.Drawing.Size(16, 16))) :
				MultiResImageResources.DistributionList.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(this, new System.Drawing.Size(16, 16)), BackColor.IsDarkColor());
		}

		#endregion Private methods
	}

	#endregion ComboSelectContactFolder
}
