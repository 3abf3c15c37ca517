/*
 * Windows Forms control that keeps a free-text search query and a structured query composer in
 * step, and adds a folder-restriction combo box and an include-archive checkbox. An edit on either
 * side is copied to the other, and a pair of reentrancy flags stops the copy from echoing back.
 * Conversion errors are shown in the status box and set QueryOk to false. QueryTextAndFolders is
 * the whole-query entry point: reading it canonicalizes the text and resolves the active folders,
 * and assigning it applies every part before raising QueryChanged once. The combo entries depend
 * on the item type, the current folders and the custom selection, and a rebuild keeps the
 * previously chosen restriction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Storage.Query.TextConversion;
using System.ComponentModel;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Storage.Query;
using RenriVel.UI.Forms;
using System.Text;
using RenriVel.Collections;
using System.Linq;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.UI.Controls
{
	public class ControlAdvancedSearch : UserControl
	{
		/// <summary>
		/// Raised only at the end of the QueryTextAndFolders setter, which Clear also uses, not on
		/// each text or composer edit.
		/// </summary>
		public event EventHandler QueryChanged;
		/// <summary>
		/// Raised only when QueryOk actually flips between true and false.
		/// </summary>
		public event EventHandler QueryOkChanged;
		public event EventHandler ComposerVisibleChanged;
		/// <summary>
		/// Forwarded unchanged from the composer's own PreferredHeightChanged.
		/// </summary>
		public event EventHandler PreferredHeightChanged;

		/// <summary>
		/// Starts true, so the first successful sync raises no QueryOkChanged.
		/// </summary>
		private bool queryOk = true;

		private ItemType itemType;

		/// <summary>
		/// Both sync handlers set this flag and updatingQueryComposer together, so writing one side
		/// does not trigger the handler that would copy the value back.
		/// </summary>
		bool updatingQueryText;
		bool updatingQueryComposer;
		/// <summary>
		/// Set while QueryTextAndFolders is being applied, so a nested assignment during that time
		/// is ignored.
		/// </summary>
		bool updatingQuery;
		bool updatingFolder;
		/// <summary>
		/// Set while FolderRestriction selects an entry in code, so the combo handler opens the
		/// folder dialog only on a user choice.
		/// </summary>
		bool updatingRestriction;

		/// <summary>
		/// Set by every FolderRestriction assignment; OnLoad applies the default search range only
		/// while it is still false.
		/// </summary>
		bool restrictionInitialized;

		/// <summary>
		/// Folders of the current context; when it is empty the current-folder entries are left out
		/// of the combo.
		/// </summary>
		List<Folder> currentFolders;
		/// <summary>
		/// Folders picked in the folder dialog, backing the Custom restriction and its label.
		/// </summary>
		List<Folder> selectedFolders;

		public ControlAdvancedSearch()
		{
			InitializeComponent();

			updatingQueryText = false;
			updatingQueryComposer = false;
			updatingQuery = false;
			updatingFolder = false;
			updatingRestriction = false;

			restrictionInitialized = false;

			// Shows the "query OK" status text before any query exists.
			setError(null);

			selectedFolders = new List<Folder>();
			currentFolders = new List<Folder>();

			// Runs last because its setter path clears and reloads the two folder lists created
			// just above.
			Clear();
		}

		public void Clear()
		{
			// An empty list, unlike null, asks for the Custom restriction; with nothing selected,
			// the FolderRestriction setter then falls back to the first entry. The archive flag is
			// kept as it is.
			QueryTextAndFolders = new QueryTextAndFolders(string.Empty, new List<Folder>(), IncludeArchive, false, false);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> CurrentFolders
		{
			get { return currentFolders.AsReadOnly(); }
			set
			{
				// Equal sequences skip the rebuild, so assigning the same folders again keeps the
				// user's restriction; a change reloads the combo and reapplies the default range.
				if (!folderListEquals(currentFolders, value))
				{
					currentFolders.Clear();

					if (value != null)
					{
						currentFolders.AddRange(value);
					}

					reloadComboBoxFolder();
					folderRestrictionSelectDefault();
				}
			}
		}

		/// <summary>
		/// Compares element by element in order, treating null as equal to an empty list; for
		/// example [A, B] against [A] fails on the second step, where one side has an item and the
		/// other does not.
		/// </summary>
		static bool folderListEquals(List<Folder> currentFolders, IEnumerable<Folder> otherFolders)
		{
			if (otherFolders == null)
			{
				return currentFolders.Count == 0;
			}
			
			using (var e1 = currentFolders.GetEnumerator())
			using (var e2 = otherFolders.GetEnumerator())
			{
				while (true)
				{
					var b1 = e1.MoveNext();
					var b2 = e2.MoveNext();

					if (b1 != b2)
					{
						return false;
					}

					if (!b1)
					{
						return true;
					}
					
					if (!Equals(e1.Current, e2.Current))
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Accepts only a non-empty sequence whose every item is non-null and not physical;
		/// otherwise returns false and leaves CurrentFolders unchanged. The sequence is enumerated
		/// again by the setter.
		/// </summary>
		public bool TrySetCurrentFolders(IEnumerable<Folder> folders)
		{
			var some = false;

			foreach (var folder in folders)
			{
				if (folder == null || folder.IsPhysical)
				{
					return false;
				}

				some = true;
			}

			if (some)
			{
				CurrentFolders = folders;
				return true;
			}

			return false;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string QueryText
		{
			get { return controlSearchQuery.Text; }
			set
			{
				// Writes only on a real change, so an equal value does not pass through the text
				// box and its sync handler.
				if (!string.Equals(controlSearchQuery.Text, value))
				{
					controlSearchQuery.Text = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public QueryTextAndFolders QueryTextAndFolders
		{
			get
			{
				// The text is put into canonical form for the current item type, and the folders
				// are resolved from the selected restriction; the last two flags are always false.
				return new QueryTextAndFolders(
					QueryTextConverter.CanonicalSearch(
						QueryText,
						SearchItemType,
						null),
					ActiveQueryFolders,
					IncludeArchive,
					false,
					false);
			}
			set
			{
				if (!updatingQuery)
				{
					if (value == null)
					{
						throw new ArgumentNullException();
					}

					updatingQuery = true;
					QueryText = value.Text;
					SelectedFolders = value.Folders;
					// Null folders mean the current folder; any list, even an empty one, means
					// Custom. SelectedFolders is set first because the Custom entry's label and
					// its fallback depend on it.
					FolderRestriction = value.Folders == null ? FolderRestrictionType.CurrentFolder : FolderRestrictionType.Custom;
					IncludeArchive = value.IncludeArchive;
					updatingQuery = false;
					// One notification after every part has been applied.
					OnQueryChanged(new EventArgs());
				}
			}
		}

		protected void OnQueryChanged(EventArgs e)
		{
			if (QueryChanged != null)
			{
				QueryChanged(this, e);
			}
		}

		public bool QueryOk
		{
			get { return queryOk; }
			private set
			{
				if (queryOk != value)
				{
					queryOk = value;
					OnQueryOkChanged(new EventArgs());
				}
			}
		}

		protected void OnQueryOkChanged(EventArgs e)
		{
			if (QueryOkChanged != null)
			{
				QueryOkChanged(this, e);
			}
		}

		public ItemType SearchItemType
		{
			get { return itemType; }
			// Passes the type to the composer and to the text box, then adjusts the composer's
			// mail address condition to match.
			set
			{
				if (itemType != value)
				{
					itemType = value;

					controlSearchComposer.SearchItemType = value;

					controlSearchQuery.SearchedItemType = value;

					ensureProperMailFieldsInComposer();
				}
			}
		}

		public bool ComposerVisible
		{
			get { return controlSearchComposer.Visible; }
			set
			{
				if (ComposerVisible != value)
				{
					// Layout is suspended so the composer and the splitter appear or disappear in
					// a single layout pass; listeners are told after it resumes.
					SuspendLayout();

					controlSearchComposer.Visible = value;
					panelSplitter.Visible = value;

					setImage();

					toolTip.SetToolTip(buttonToggleComposer, value
						                                         ? Resources.UI.Controls_base.HideQueryComposer
						                                         : Resources.UI.Controls_base.ShowQueryComposer);

					ResumeLayout();

					OnComposerVisibleChanged(new EventArgs());
				}
			}
		}

		public bool IncludeArchive
		{
			get { return checkIncludeArchive.Checked; }
			set
			{
				if (checkIncludeArchive.Checked != value)
				{
					checkIncludeArchive.Checked = value;
				}
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float FirstColumnWidth
		{
			// Measures the wider of the two labels including margins, for example 60+6 and 70+6
			// give 76. It does not read the column back, so it can differ from the last value set.
			get { return Math.Max(labelQuery.Width + labelQuery.Margin.Horizontal, labelFolder.Width + labelFolder.Margin.Horizontal); }
			set
			{
				// Switches column 0 of the layout to an absolute width.
				tableLayoutTop.ColumnStyles[0].SizeType = SizeType.Absolute;
				tableLayoutTop.ColumnStyles[0].Width = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			// must be called to apply localization
			reloadComboBoxFolder();

			// Program settings are not used at design time.
			if (!UIUtils.DesignMode)
			{
				if (!restrictionInitialized)
				{
					folderRestrictionSelectDefault();
				}

				// generate images for button
				ComposerVisible = Program.Settings.GetValue("ControlAdvancedSearchComposerVisible", true);
				// Called again because the ComposerVisible setter returns early when the
				// visibility is unchanged and would then leave the button without an image.
				setImage();
			}
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// Regenerates the arrow image at the new scale.
			setImage();
		}

		private void setImage()
		{
			// The arrow points up while the composer is shown and down while it is hidden, with
			// 16x16 scaled to the control.
			buttonToggleComposer.Image = (controlSearchComposer.Visible ? MultiResImageResources.DoubleArrowUp : MultiResImageResources.DoubleArrowDown).GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
		}

		private void buttonToggleComposer_Click(object sender, EventArgs e)
		{
			ComposerVisible = !ComposerVisible;
			// Saved under the same key that OnLoad reads.
			Program.Settings.SetValue("ControlAdvancedSearchComposerVisible", ComposerVisible);
		}

		private void controlSearchComposer_QueryChanged(object sender, EventArgs e)
		{
			// Copies composer to text. If the composer throws InvalidSearchValueException, the
			// text box keeps its previous text and the error is shown.
			if (!updatingQueryComposer)
			{
				try
				{
					updatingQueryComposer = true;
					updatingQueryText = true;
					
					QueryText = controlSearchComposer.QueryText;

					setError(null);

					// NOTE: Validation is done in text box to display issues by textbox,
					// this does not prevent eg. to show query looking for something odd
					// like word "equals" etc.
					QueryOk = true;
				}
				catch (ControlAdvancedSearchComposer.InvalidSearchValueException ex)
				{
					setError(ex.Message);
					QueryOk = false;
				}
				finally
				{
					updatingQueryText = false;
					updatingQueryComposer = false;
				}
			}
		}

		private void controlSearchQuery_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Copies text to composer. If parsing throws TextConversionException, the composer
			// keeps its previous state and the error goes to the status box.
			if (!updatingQueryText)
			{
				try
				{
					updatingQueryText = true;
					updatingQueryComposer = true;
					
					controlSearchComposer.QueryText = controlSearchQuery.Text;

					setError(null);

					// NOTE: Validation is done in text box to display issues by textbox,
					// this does not prevent eg. to show query looking for something odd
					// like word "equals" etc.
					QueryOk = true;
				}
				catch (QueryTextConverter.TextConversionException ex)
				{
					setError(ex.Message);
					QueryOk = false;
				}
				finally
				{
					updatingQueryComposer = false;
					updatingQueryText = false;
				}
			}
		}

		/// <summary>
		/// Null shows the OK message; any other value is placed into the error format.
		/// </summary>
		void setError(string error)
		{
			if (error != null)
			{
				textBoxQueryStatus.Text = string.Format(Resources.UI.Controls_base.QueryError, error);
			}
			else
			{
				textBoxQueryStatus.Text = Resources.UI.Controls_base.QueryOk;
			}
		}

		private void controlSearchComposer_PreferredHeightChanged(object sender, EventArgs e)
		{
			OnPreferredHeightChanged(e);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<Folder> ActiveQueryFolders
		{
			get
			{
				// The restriction chosen in the combo, together with the current and selected
				// folders, is resolved into a concrete list; the extra output is discarded.
				return QueryTextConverter.GetFoldersFromRestrictionType(FolderRestriction, CurrentFolders, SelectedFolders, SearchItemType, out _);
			}
		}

		private void comboBoxFolder_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reacts only to user changes; only the Custom entry opens the folder picker, which
			// starts with the current selection.
			if (!updatingFolder && !updatingRestriction)
			{
				if (((FolderRestrictionMenuItem) comboBoxFolder.SelectedItem).FolderRestriction == FolderRestrictionType.Custom)
				{
					using (var formSelectFolder = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions
						                                                   {
							                                                   FolderType = (FolderType)SearchItemType,
							                                                   Checkboxes = true,
							                                                   CheckSubfolders = true,
							                                                   DefaultTypeOnly = true
						                                                   }) {SelectedFolders = selectedFolders})
					{
						if (formSelectFolder.ShowDialog() == DialogResult.OK)
						{
							selectedFolders.Clear();
							selectedFolders.AddRange(formSelectFolder.SelectedFolders);
							// Rebuilds the combo so the Custom label lists the newly chosen folder
							// names.
							reloadComboBoxFolder();
						}

						// An empty selection, whether cancelled with none picked before or
						// confirmed with none picked, falls back to AllFolders.
						if (selectedFolders.Count == 0)
						{
							FolderRestriction = FolderRestrictionType.AllFolders;
						}
					}
				}
			}
		}

		protected void OnComposerVisibleChanged(EventArgs e)
		{
			if (ComposerVisibleChanged != null)
			{
				ComposerVisibleChanged(this, e);
			}
		}

		protected void OnPreferredHeightChanged(EventArgs e)
		{
			if (PreferredHeightChanged != null)
			{
				PreferredHeightChanged(this, e);
			}
		}

		private void ensureProperMailFieldsInComposer()
		{
			// Address fields apply only to mail; for other types every address condition is
			// removed.
			var type = EmailFieldType.None;

			if (SearchItemType == ItemType.Mail)
			{
				var hasOnlyIncomingFolders = true;
				var hasOnlyOutcomingFolders = true;

				// we need current folders so we can determine what fields should be used
				var activeFolders = ActiveQueryFolders;

				if (activeFolders != null)
				{
					foreach (var folder in activeFolders)
					{
						// Outbox, Sent and Draft count as outgoing and every other folder as
						// incoming. Only Inbox gives From, only Sent gives Recipients, and a mix
						// of the two or no folders at all (both flags stay true) gives Email.
						if (folder.SpecialType == SpecialFolderType.Outbox || folder.SpecialType == SpecialFolderType.Sent || folder.SpecialType == SpecialFolderType.Draft)
						{
							// outcoming folders
							hasOnlyIncomingFolders = false;
						}
						else
						{
							// incoming folder
							hasOnlyOutcomingFolders = false;
						}
					}
				}

				// if we have both or none there are all kinds of folders everywhere so show Recipients, otherwise show only according to incoming/outcoming type.
				if (hasOnlyIncomingFolders == hasOnlyOutcomingFolders)
				{
					type = EmailFieldType.Email;
				}
				else if (hasOnlyIncomingFolders)
				{
					type = EmailFieldType.From;
				}
				else
				{
					type = EmailFieldType.Recipients;
				}
			}

			// The conditions that do not apply are removed before the one that does is ensured, so
			// the composer holds at most one address condition.
			if (type != EmailFieldType.From) controlSearchComposer.RemoveCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, ItemType.Mail), true);
			if (type != EmailFieldType.Recipients) controlSearchComposer.RemoveCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "recipient" }, ItemType.Mail), true);
			if (type != EmailFieldType.Email) controlSearchComposer.RemoveCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "email" }, ItemType.Mail), true);

			if (type == EmailFieldType.From) controlSearchComposer.EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "from" }, ItemType.Mail), true);
			if (type == EmailFieldType.Recipients) controlSearchComposer.EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "recipient" }, ItemType.Mail), true);
			if (type == EmailFieldType.Email) controlSearchComposer.EnsureCondition(QueryTextConverter.GetComposedConditionByKey(new[] { "email" }, ItemType.Mail), true);
		}

		private enum EmailFieldType
		{
			None,
			From,
			Recipients,
			Email
		}

		/// <summary>
		/// Combo entry pairing display text with a restriction; ToString supplies the text the
		/// combo shows.
		/// </summary>
		private class FolderRestrictionMenuItem
		{
			private string name;
			private FolderRestrictionType folderRestriction;

			public FolderRestrictionMenuItem(string name, FolderRestrictionType folderRestriction)
			{
				this.name = name;
				this.folderRestriction = folderRestriction;
			}

			public string Name
			{
				get { return name; }
			}

			public FolderRestrictionType FolderRestriction
			{
				get { return folderRestriction; }
			}

			public override string ToString()
			{
				return Name;
			}
		}

		private void reloadComboBoxFolder()
		{
			// The selected restriction is remembered so it can be selected again after the entries
			// are rebuilt.
			var currentSelection = (FolderRestrictionMenuItem)comboBoxFolder.SelectedItem;

			comboBoxFolder.Items.Clear();

			// Event searches offer only All and Current folder, with no subfolder or Custom
			// entries, whatever the current folders are.
			if (itemType == ItemType.Event)
			{
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.AllFolders, FolderRestrictionType.AllFolders));
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolder, FolderRestrictionType.CurrentFolder));
			}
			else
			{
				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.AllFolders, FolderRestrictionType.AllFolders));

				if (currentFolders.Count > 0)
				{
					comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolder, FolderRestrictionType.CurrentFolder));
					comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(Resources.UI.Controls_base.CurrentFolderWithSubfolders, FolderRestrictionType.CurrentFolderWithSubfolders));
				}

				var customText = new StringBuilder(Resources.UI.Controls_base.CustomSelection);

				if (selectedFolders.Count > 0)
				{
					var first = 0;

					foreach (var folder in selectedFolders)
					{
						// Builds the label, for example Inbox and Work give CustomSelection + "
						// (Inbox, Work)".
						customText.Append(first++ == 0 ? " (" : ", ");
						customText.Append(folder.DisplayName);
					}

					customText.Append(")");
				}

				comboBoxFolder.Items.Add(new FolderRestrictionMenuItem(customText.ToString(), FolderRestrictionType.Custom));
			}

			if (currentSelection != null)
			{
				// If the remembered restriction is no longer offered, no entry matches and nothing
				// is selected, which the getter reports as AllFolders.
				FolderRestriction = currentSelection.FolderRestriction;
			}
		}

		private void folderRestrictionSelectDefault()
		{
			if (currentFolders.Count > 0)
			{
				// Reads the "SearchRange" setting; an unknown value leaves the selection
				// unchanged.
				switch (Program.Settings.GetValue("SearchRange", "CurrentFolder"))
				{
					case "CurrentFolder":
						FolderRestriction = FolderRestrictionType.CurrentFolder;
						break;

					case "CurrentFolderAndSubfolders":
						FolderRestriction = FolderRestrictionType.CurrentFolderWithSubfolders;
						break;

					case "AllFolders":
						FolderRestriction = FolderRestrictionType.AllFolders;
						break;
				}
			}
			else
			{
				FolderRestriction = FolderRestrictionType.AllFolders;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> SelectedFolders
		{
			get { return selectedFolders.AsReadOnly(); }
			set
			{
				// Always replaces the contents, with no equality check, and rebuilds the combo so
				// the Custom label matches.
				selectedFolders.Clear();

				if (value != null)
				{
					selectedFolders.AddRange(value);
				}

				reloadComboBoxFolder();
			}
		}

		[DefaultValue(FolderRestrictionType.AllFolders)]
		public FolderRestrictionType FolderRestriction
		{
			get
			{
				var selection = (FolderRestrictionMenuItem)comboBoxFolder.SelectedItem;

                // No selection, such as right after the items are cleared, reads as AllFolders.
                return selection?.FolderRestriction ?? FolderRestrictionType.AllFolders;
            }

			set
			{
				// Fills the entries first when none exist yet.
				if (comboBoxFolder.Items.Count == 0)
				{
					reloadComboBoxFolder();
				}

				foreach (var item in comboBoxFolder.Items)
				{
					var folderRestrictionItem = (FolderRestrictionMenuItem)item;

					if (folderRestrictionItem.FolderRestriction == value)
					{
						updatingRestriction = true;

						// Custom without any selected folders would search nothing, so the first
						// entry (AllFolders) is selected instead.
						if (selectedFolders.Count == 0 && folderRestrictionItem.FolderRestriction == FolderRestrictionType.Custom)
						{
							// come back to default selection
							comboBoxFolder.SelectedIndex = 0;
						}
						else
						{
							comboBoxFolder.SelectedItem = folderRestrictionItem;
						}
						updatingRestriction = false;

						break;
					}
				}

				// The tooltip repeats the displayed text, which for Custom includes the folder
				// names.
				toolTip.SetToolTip(comboBoxFolder, comboBoxFolder.Text);

				// Set even when no entry matched the requested value.
				restrictionInitialized = true;
			}
		}

		#region Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		private RenriVel.UI.Controls.ControlAdvancedSearchComposer controlSearchComposer;
		private System.Windows.Forms.Panel panelSplitter;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutTop;
		private RenriVel.Common.UI.Controls.ControlButton buttonToggleComposer;
		private RenriVel.Common.UI.Controls.LabelEx labelQuery;
		private RenriVel.Common.UI.Controls.LabelEx labelFolder;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textBoxQueryStatus;
		private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboBoxFolder;
		private RenriVel.UI.Controls.TextBox.ControlSearchTextBox controlSearchQuery;
		private System.Windows.Forms.ToolTip toolTip;
		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkIncludeArchive;

		/// <summary>
		/// Layout grid: row 0 holds the label, the query box and the toggle button; row 1 the
		/// status; row 2 the folder label and combo; row 3 the archive checkbox; row 4 a splitter
		/// across all three columns. The composer is docked as a separate child.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAdvancedSearch));
			this.panelSplitter = new System.Windows.Forms.Panel();
			this.tableLayoutTop = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.labelQuery = new RenriVel.Common.UI.Controls.LabelEx();
			this.controlSearchQuery = new RenriVel.UI.Controls.TextBox.ControlSearchTextBox();
			this.buttonToggleComposer = new RenriVel.Common.UI.Controls.ControlButton();
			this.textBoxQueryStatus = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.labelFolder = new RenriVel.Common.UI.Controls.LabelEx();
			this.comboBoxFolder = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.checkIncludeArchive = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.controlSearchComposer = new RenriVel.UI.Controls.ControlAdvancedSearchComposer();
			this.tableLayoutTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSplitter
			// 
			resources.ApplyResources(this.panelSplitter, "panelSplitter");
			this.panelSplitter.BackColor = System.Drawing.SystemColors.ControlDark;
			this.tableLayoutTop.SetColumnSpan(this.panelSplitter, 3);
			this.panelSplitter.Name = "panelSplitter";
			// 
			// tableLayoutTop
			// 
			resources.ApplyResources(this.tableLayoutTop, "tableLayoutTop");
			this.tableLayoutTop.Controls.Add(this.labelQuery, 0, 0);
			this.tableLayoutTop.Controls.Add(this.controlSearchQuery, 1, 0);
			this.tableLayoutTop.Controls.Add(this.buttonToggleComposer, 2, 0);
			this.tableLayoutTop.Controls.Add(this.textBoxQueryStatus, 1, 1);
			this.tableLayoutTop.Controls.Add(this.labelFolder, 0, 2);
			this.tableLayoutTop.Controls.Add(this.comboBoxFolder, 1, 2);
			this.tableLayoutTop.Controls.Add(this.checkIncludeArchive, 1, 3);
			this.tableLayoutTop.Controls.Add(this.panelSplitter, 0, 4);
			this.tableLayoutTop.Name = "tableLayoutTop";
			// 
			// labelQuery
			// 
			resources.ApplyResources(this.labelQuery, "labelQuery");
			this.labelQuery.Name = "labelQuery";
			// 
			// controlSearchQuery
			// 
			resources.ApplyResources(this.controlSearchQuery, "controlSearchQuery");
			this.controlSearchQuery.AutoselectSuggestion = false;
			this.controlSearchQuery.DontShowContextMenuIfMouseOutOfPadding = true;
			this.controlSearchQuery.Name = "controlSearchQuery";
			this.controlSearchQuery.SearchedItemType = RenriVel.Storage.Application.ItemType.None;
			this.controlSearchQuery.ShowSearchIcon = false;
			this.controlSearchQuery.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.controlSearchQuery_TextChanged);
			// 
			// buttonToggleComposer
			// 
			resources.ApplyResources(this.buttonToggleComposer, "buttonToggleComposer");
			this.buttonToggleComposer.Name = "buttonToggleComposer";
			this.buttonToggleComposer.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
			this.toolTip.SetToolTip(this.buttonToggleComposer, resources.GetString("buttonToggleComposer.ToolTip"));
			this.buttonToggleComposer.Click += new System.EventHandler(this.buttonToggleComposer_Click);
			// 
			// textBoxQueryStatus
			// 
			resources.ApplyResources(this.textBoxQueryStatus, "textBoxQueryStatus");
			this.tableLayoutTop.SetColumnSpan(this.textBoxQueryStatus, 2);
			this.textBoxQueryStatus.Name = "textBoxQueryStatus";
			// 
			// labelFolder
			// 
			resources.ApplyResources(this.labelFolder, "labelFolder");
			this.labelFolder.Name = "labelFolder";
			// 
			// comboBoxFolder
			// 
			resources.ApplyResources(this.comboBoxFolder, "comboBoxFolder");
			this.tableLayoutTop.SetColumnSpan(this.comboBoxFolder, 2);
			this.comboBoxFolder.Name = "comboBoxFolder";
			this.comboBoxFolder.SelectedIndexChanged += this.comboBoxFolder_SelectedIndexChanged;
			// 
			// checkIncludeArchive
			// 
			this.tableLayoutTop.SetColumnSpan(this.checkIncludeArchive, 2);
			resources.ApplyResources(this.checkIncludeArchive, "checkIncludeArchive");
			this.checkIncludeArchive.Name = "checkIncludeArchive";
			// 
			// controlSearchComposer
			// 
			resources.ApplyResources(this.controlSearchComposer, "controlSearchComposer");
			this.controlSearchComposer.Name = "controlSearchComposer";
			this.controlSearchComposer.SearchItemType = RenriVel.Storage.Application.ItemType.None;
			this.controlSearchComposer.PreferredHeightChanged += new System.EventHandler(this.controlSearchComposer_PreferredHeightChanged);
			this.controlSearchComposer.QueryChanged += new System.EventHandler(this.controlSearchComposer_QueryChanged);
			// 
			// ControlAdvancedSearch
			// 
			this.Controls.Add(this.controlSearchComposer);
			this.Controls.Add(this.tableLayoutTop);
			this.Name = "ControlAdvancedSearch";
			resources.ApplyResources(this, "$this");
			this.tableLayoutTop.ResumeLayout(false);
			this.tableLayoutTop.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
