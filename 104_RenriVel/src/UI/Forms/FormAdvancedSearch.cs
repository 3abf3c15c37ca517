/*
 * Holds a search dialog around an advanced-search control, with most public members passing
 * straight through to that control, and closes with OK after Search or after a filtered folder is
 * created. Its sizing runs through refreshAllowedSize, called once in OnLoad and again when the
 * control's composer visibility or preferred height changes after load. The SizeChanged handler
 * records heights in expandedHeight and sizeUpToHeight, which the next refresh reads, so user
 * resizing carries over into later automatic sizing.
 */
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	public partial class FormAdvancedSearch : BorderlessBaseForm
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Folder CreatedSearchFolder => createdSearchFolder;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> CurrentFolders
		{
			get => controlAdvancedSearch.CurrentFolders;
			set => controlAdvancedSearch.CurrentFolders = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> SelectedFolders => controlAdvancedSearch.SelectedFolders;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FolderRestrictionType FolderRestriction => controlAdvancedSearch.FolderRestriction;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IncludeArchive
		{
			get => controlAdvancedSearch.IncludeArchive;
			set => controlAdvancedSearch.IncludeArchive = value;
		}

		public bool TrySetCurrentFolders(IEnumerable<Folder> folders) => controlAdvancedSearch.TrySetCurrentFolders(folders);

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public QueryTextAndFolders QueryTextAndFolders
		{
			get => controlAdvancedSearch.QueryTextAndFolders;
			set => controlAdvancedSearch.QueryTextAndFolders = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string QueryText
		{
			get => controlAdvancedSearch.QueryText;
			set => controlAdvancedSearch.QueryText = value;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Folder> ActiveQueryFolders => controlAdvancedSearch.ActiveQueryFolders;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ItemType SearchItemType
		{
			get => controlAdvancedSearch.SearchItemType;
			set => controlAdvancedSearch.SearchItemType = value;
		}

		/// <summary>
		/// sizeUpToHeight caps the automatic height while the composer is shown and is DPI-scaled
		/// in OnLoad; expandedHeight holds the latest form height, below which automatic sizing
		/// does not go.
		/// </summary>
		private int expandedHeight, sizeUpToHeight = 500;
		/// <summary>
		/// Set only by the full constructor; the other constructors leave it at 0 by 0.
		/// </summary>
		private Size initialMinSize;
		/// <summary>
		/// Kept false while refreshAllowedSize changes the size, so SizeChanged does not take those
		/// changes as a user-chosen cap.
		/// </summary>
		private bool userResize;
		private Folder createdSearchFolder;
		/// <summary>
		/// Lets the control's events, which property setters in the constructor may raise, skip
		/// sizing until the form has loaded.
		/// </summary>
		private bool loaded;

		public FormAdvancedSearch()
		{
			InitializeComponent();
		}

		public FormAdvancedSearch(ItemType type)
			: this()
		{
			SearchItemType = type;
		}

		public FormAdvancedSearch(ItemType type, string queryText, IEnumerable<Folder> currentFolders, FolderRestrictionType folderRestriction, IEnumerable<Folder> selectedFolders, bool includeArchive)
			: this(type)
		{
			controlAdvancedSearch.CurrentFolders = currentFolders;
			controlAdvancedSearch.SelectedFolders = selectedFolders;
			controlAdvancedSearch.QueryText = queryText;
			controlAdvancedSearch.FolderRestriction = folderRestriction;
			controlAdvancedSearch.IncludeArchive = includeArchive;

			// Read after InitializeComponent, so it captures the designer's minimum size.
			initialMinSize = MinimumSize;
		}

		private void refreshCreateFilteredFolderVisibility()
		{
			// HasFlag is true when every bit of SearchItemType lies in Mail or Contact, which
			// includes None (zero).
			stripButton_CreateFilteredFolder.Visible = (ItemType.Mail | ItemType.Contact).HasFlag(SearchItemType);
		}

		protected override void OnLoad(EventArgs e)
		{
			// Scaled before base.OnLoad.
			sizeUpToHeight = ScaleUtils.Scale(this, sizeUpToHeight);

			base.OnLoad(e);

			loaded = true;

			refreshCreateFilteredFolderVisibility();
			refreshAllowedSize();
			userResize = true;
		}

		private void controlAdvancedSearch_QueryOkChanged(object sender, EventArgs e)
		{
			// Both buttons are enabled only while the control reports a valid query.
			stripButton_CreateFilteredFolder.Enabled = stripButton_Search.Enabled = controlAdvancedSearch.QueryOk;
		}
		private void controlAdvancedSearch_ComposerVisibleChanged(object sender, EventArgs e)
		{
			if (loaded)
				refreshAllowedSize();
		}
		private void controlAdvancedSearch_PreferredHeightChanged(object sender, EventArgs e)
		{
			if (loaded)
				refreshAllowedSize();
		}
		private void refreshAllowedSize()
		{
			userResize = false;

			if (controlAdvancedSearch.ComposerVisible)
			{
				// Calculate total height based on main content + controls at the bottom
				var preferredSize = controlAdvancedSearch.GetPreferredSize(new Size(Width, 0));
				// Client height is preferred content height plus bottom buttons plus the control's
				// top offset minus the header, e.g. 300 + 40 + 30 - 30 = 340; SizeFromClientSize
				// then adds the window frame.
				preferredSize.Height += tableLayoutBottom.Height + controlAdvancedSearch.Location.Y - HeaderHeight;
				preferredSize = SizeFromClientSize(preferredSize);

				var minWidth = controlAdvancedSearch.GetPreferredSize(Size.Empty).Width;
				minWidth = Math.Max(minWidth, initialMinSize.Width) + SystemInformation.VerticalScrollBarWidth + Padding.Horizontal;

				// A zero minimum width stays zero; otherwise it is the wider of content and
				// initial minimum, plus scrollbar width and padding.
				MinimumSize = new Size(MinimumSize.Width == 0 ? 0 : minWidth, initialMinSize.Height);
				MaximumSize = new Size(MaximumSize.Width == 0 ? int.MaxValue : MaximumSize.Width, int.MaxValue);

				// E.g. preferred 620 with cap 500 gives 500; if expandedHeight is 550 the form
				// stays at 550, and a preferred 300 with expandedHeight 0 sets expandedHeight to
				// 300.
				var sh = preferredSize.Height;
				if (sh > sizeUpToHeight)
					sh = sizeUpToHeight;
				if (sh < expandedHeight)
					sh = expandedHeight;
				else if (sh > expandedHeight)
					expandedHeight = sh;

				Size = new Size(Width, sh);
			}
			else
			{
				var preferredSize = controlAdvancedSearch.GetPreferredSize(new Size(Width, 0));
				preferredSize.Height += tableLayoutBottom.Height + controlAdvancedSearch.Location.Y - HeaderHeight;
				preferredSize = SizeFromClientSize(preferredSize);

				// Equal minimum and maximum heights lock the height to the content while the
				// composer is hidden.
				MinimumSize = new Size(MinimumSize.Width == 0 ? 0 : MinimumSize.Width, preferredSize.Height);
				MaximumSize = new Size(MaximumSize.Width == 0 ? int.MaxValue : MaximumSize.Width, preferredSize.Height);
			}

			userResize = true;
		}

		private void FormAdvancedSearch_SizeChanged(object sender, EventArgs e)
		{
			expandedHeight = Height;

			// A user resize above 200 pixels while the composer is shown becomes the new automatic
			// height cap.
			if (controlAdvancedSearch.ComposerVisible && userResize && Height != sizeUpToHeight && Height > 200)
				sizeUpToHeight = Height;
		}

		private void buttonCreateFilteredFolder_Click(object sender, EventArgs e)
		{
			var data = QueryTextAndFolders;
			var folder = UIUtils.CreateFilteredFolder(this, SearchItemType, data);
			// A null result leaves the dialog open with no folder recorded.
			if (folder != null)
			{
				createdSearchFolder = folder;
				DialogResult = DialogResult.OK;
			}
		}
		private void stripButton_Search_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		private void stripButton_Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult = DialogResult.Cancel;
		}
	}
}
