/*
 * Shows the data-file accounts in a grid and lets the user create, mount (including importing a
 * .pst), unmount and reorder them, and edit each one's display name and avatar. Name and avatar
 * edits go into copies kept in newConfigurations, keyed by the real configuration. The grid
 * callbacks and the details panel read through GetTemporaryConfiguration, so edits show at once,
 * and FormClosing writes them back onto the originals. A static field tracks the open instance, so
 * ShowAccountProperties reuses it instead of opening a second dialog. Reordering swaps Priority
 * values between neighbouring rows and then moves the item in the bound list to match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.RestoreState;
using RenriVel.Resources;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
	public partial class formDataAccounts : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// Set when ShowAccountProperties creates the dialog and cleared in OnFormClosed; while it
		/// is non-null, further calls refocus this instance.
		/// </summary>
		private static formDataAccounts openedForm;
		/// <summary>
		/// Logical pixels; scaled to the form's DPI before each use.
		/// </summary>
		const int ICON_SIZE = 32;
		Font accountFont;
		Bitmap emptyFolderImage;
		private readonly BindableList<IAccountConfiguration> accountList = new BindableList<IAccountConfiguration>();
		private Color emptyFolderImageTint = Color.Empty;
		readonly Color gray = Color.FromArgb(72, 72, 72);
		private DataGridColumn iconColumn;
		private DataGridColumn accountNameColumn;
		private DataGridColumn accountTypeColumn;
		/// <summary>
		/// Maps each original configuration to its edited copy. Copies are created lazily on the
		/// first edit, read by the cell callbacks and the details panel, and applied on close.
		/// </summary>
		Dictionary<DataFileAccountConfiguration, DataFileAccountConfiguration> newConfigurations = new Dictionary<DataFileAccountConfiguration, DataFileAccountConfiguration>();
		/// <summary>
		/// Kept until OnLoad, because the grid has no rows when ShowAccountProperties sets it.
		/// </summary>
		private DataFileAccountConfiguration preselectedAccountRoot;
		/// <summary>
		/// Re-entrancy guard: assigning Padding inside PaddingChanged raises the event again.
		/// </summary>
		private bool settingPadding;
		private JsonConfigurationCollection<IAccountConfiguration> accountConfigurations;

		/// <summary>
		/// The getter yields null when nothing is focused or the focused item is not a
		/// DataFileAccountConfiguration. The setter makes the focused row the only selected row; if
		/// focus ends up on no item, the selection is left as it was.
		/// </summary>
		private DataFileAccountConfiguration SelectedAccount
		{
			get { return dataGridAccounts.FocusedItem as DataFileAccountConfiguration; }
			set
			{
				dataGridAccounts.BeginUpdate();

				dataGridAccounts.FocusedItem = value;

				if (dataGridAccounts.FocusedItem != null)
				{
					dataGridAccounts.SelectedRows.Clear();
					dataGridAccounts.SelectedRows.Add(dataGridAccounts.FocusedIndex);
				}

				dataGridAccounts.EndUpdate();
			}
		}

		/// <summary>
		/// Private, so instances come only from ShowAccountProperties, which keeps openedForm
		/// consistent.
		/// </summary>
		private formDataAccounts()
		{
			InitializeComponent();

			stripButton_ActionButton.ImageList = MultiResImageResources.Save;
			stripButton_NewDataFile.ImageList = MultiResImageResources.New;
			stripButton_Mount.ImageList = MultiResImageResources.Mount;
			stripButton_MoveUp.ImageList = MultiResImageResources.Up;
			stripButton_MoveDown.ImageList = MultiResImageResources.Down;
			stripButton_Unmount.ImageList = MultiResImageResources.Unmount;

			if (!UIUtils.DesignMode)
				Icon = BrandingUtils.ApplicationIcon;

			panelPadding.PaddingChanged += PanelPadding_PaddingChanged;
		}

		/// <summary>
		/// Centres the scaled icon vertically in the row and converts the offset back to logical
		/// units for the padding. For example, with a row height of 72 and the icon scaled to 48 at
		/// factor 1.5, (72-48)/2 = 12, and 12/1.5 gives 8. Skipped before OnLoad creates the
		/// column.
		/// </summary>
		private void DataGridAccounts_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
		{
			if (iconColumn != null)
			{
				int iconLeftOffset = (dataGridAccounts.CurrentRowHeight - ICON_SIZE.Scale(this)) / 2;
				iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 48,
					new Padding(12, (int)(iconLeftOffset / this.ScaleFactor.Height), 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
			}
		}

		/// <summary>
		/// With a form already open, this focuses the root account's configuration and restores the
		/// window; a root whose configuration is not a data-file one casts to null. Otherwise it
		/// shows a new modal dialog, and ShowDialog blocks until it closes.
		/// </summary>
		public static void ShowAccountProperties(IAccount account)
		{
			if (openedForm != null)
			{
				if (account != null)
					openedForm.SelectedAccount = account.GetRootAccount().Configuration as DataFileAccountConfiguration;

				openedForm.Restore();
			}
			else
			{
				formDataAccounts frm = new formDataAccounts();
				openedForm = frm;

				if (account != null)
					frm.preselectedAccountRoot = account.GetRootAccount().Configuration as DataFileAccountConfiguration;

				frm.ShowDialog();
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Cleared so that the next ShowAccountProperties call creates a fresh form.
			openedForm = null;

			base.OnFormClosed(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// This field is set only for a tinted copy; the untinted resource image is
				// returned without being stored here.
				emptyFolderImage?.Dispose();
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Rows are ordered by ascending Priority, so adjacent rows are neighbours in priority,
		/// which the move buttons depend on. Columns are built inside BeginUpdate/EndUpdate. A
		/// preselected account is applied once the data source is set, and the first row is
		/// selected as a fallback when nothing ends up focused.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			setFonts();

			accountConfigurations = Program.AccountManager.AccountConfigurations;
			foreach (IAccountConfiguration account in accountConfigurations.Where(a => a is DataFileAccountConfiguration).OrderBy(c => c.Priority))
			{
				AddAccountIntoList(account);
			}

			dataGridAccounts.BeginUpdate();

			iconColumn = new DataGridColumn("icon", "Icon", 48);
			iconColumn.UseFixedWidth = true;
			iconColumn.UseBindingImages = true;
			iconColumn.HorizontalAlign = HorizontalAlignment.Center;
			iconColumn.ContentVerticalAlign = VerticalAlignment.Center;
			dataGridAccounts.Columns.Add(iconColumn);

			accountNameColumn = new DataGridColumn("accountName", "Account name", 100);
			accountNameColumn.UseCustomBinding = true;
			accountNameColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, 0, new Padding(0, 6, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
			dataGridAccounts.Columns.Add(accountNameColumn);

			accountTypeColumn = new DataGridColumn("accountType", "Account type", 100);
			accountTypeColumn.UseCustomBinding = true;
			accountTypeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(52, 4, 3, 0), false, gray, TextFormatFlags.Default);
			dataGridAccounts.Columns.Add(accountTypeColumn);

			dataGridAccounts.SetDataSource(accountList);
			if (accountList.Count > 0)
			{
				if (preselectedAccountRoot != null)
					SelectedAccount = preselectedAccountRoot;

				if (dataGridAccounts.FocusedIndex < 0)
					dataGridAccounts.SelectFirst();
			}

			dataGridAccounts.Select();

			dataGridAccounts.EndUpdate();

			updateButtonsEnabledState();
		}

		/// <summary>
		/// Forces a 1-pixel left padding whatever was set, keeping child controls off the line that
		/// panelPadding_Paint draws at x = 0.
		/// </summary>
		private void PanelPadding_PaddingChanged(object sender, EventArgs e)
		{
			if (settingPadding)
				return;

			settingPadding = true;

			panelPadding.Padding = new Padding(1, 0, 0, 0);

			settingPadding = false;
		}

		/// <summary>
		/// Escape closes without setting DialogResult to OK, but FormClosing still applies pending
		/// edits.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			KeyEventArgs kea = new KeyEventArgs(keyData);

			if (kea.KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			setFonts();
		}

		/// <summary>
		/// The account-name font is 10% larger than the form font and is rebuilt whenever the form
		/// font changes.
		/// </summary>
		void setFonts()
		{
			accountFont = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 1.1f);
		}

		private void AddAccountIntoList(IAccountConfiguration accountConfiguration)
		{
			accountList.Add(accountConfiguration);
		}

		private void RemoveAccountFromList(IAccountConfiguration accountConfiguration)
		{
			accountList.Remove(accountConfiguration);
		}

		/// <summary>
		/// Handlers are detached while the fields are filled so that programmatic assignments do
		/// not create an edited copy for an account the user has not touched. Values come from the
		/// edited copy when one exists; the identifier comes from the original, and a missing file
		/// shows a size of "0".
		/// </summary>
		private void listAccounts_SelectedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			DataFileAccountConfiguration selectedAccount = dataGridAccounts.FocusedItem as DataFileAccountConfiguration;
			if (selectedAccount == null)
				return;

			panel_Details.SuspendLayout();

			textBox_DisplayName.TextChanged -= textBox_DisplayName_TextChanged;
			controlChooseAccountAvatar.AvatarChanged -= controlChooseAccountAvatar_AvatarChanged;

			DataFileAccountConfiguration config = GetTemporaryConfiguration(selectedAccount);
			controlChooseAccountAvatar.LoadImageFromAccountConfiguration(config);

			label_Properties_FileLocation_Value.Text = config.DataFilePath;
			textBox_DisplayName.Text = config.AccountName;
			label_Properties_FileSize_Value.Text = File.Exists(config.DataFilePath) ? BaseTextHelpers.SizeToString(new FileInfo(config.DataFilePath).Length) : "0";
			label_Properties_Identifier_Value.Text = selectedAccount.ConfigurationUID;

			textBox_DisplayName.TextChanged += textBox_DisplayName_TextChanged;
			controlChooseAccountAvatar.AvatarChanged += controlChooseAccountAvatar_AvatarChanged;

			panel_Details.ResumeLayout();

			updateButtonsEnabledState();
		}

		/// <summary>
		/// MountDataFile is called with true for a new file; a null result leaves the list
		/// unchanged.
		/// </summary>
		private void buttonNewDataFile_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.DefaultExt = "emdf";
				dlg.Filter = string.Format("{0} (*.emdf)|*.emdf", string.Format(DataFile.BrandDataFile, BrandingUtils.BrandName));
				dlg.RestoreDirectory = true;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					DataFileAccount dataFile = UIUtils.MountDataFile(dlg.FileName, true);
					if (dataFile != null)
					{
						AddAccountIntoList(dataFile.Configuration);
						updateButtonsEnabledState();
					}
				}
			}
		}

		/// <summary>
		/// The extension test is case-insensitive. .pst files go through ImportPst, and everything
		/// else is mounted directly. A cancelled dialog leaves dataFile null, so nothing is added.
		/// </summary>
		private void buttonMount_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog { Filter = $"{string.Format(DataFile.BrandDataFile, BrandingUtils.BrandName)} (*.emdf)|*.emdf|{DataFile.OutlookDataFile} (*.pst)|*.pst;", CheckFileExists = true })
			{
				DataFileAccount dataFile = null;

				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					if (Path.GetExtension(dlg.FileName).EndsWith("pst", StringComparison.OrdinalIgnoreCase))
						dataFile = UIUtils.ImportPst(this, dlg.FileName);
					else
						dataFile = UIUtils.MountDataFile(dlg.FileName, false);
				}

				if (dataFile != null)
				{
					AddAccountIntoList(dataFile.Configuration);
					updateButtonsEnabledState();
				}
			}
		}

		/// <summary>
		/// The account is unmounted, dropped from the account manager's collection and then removed
		/// from the grid's list, in that order.
		/// </summary>
		private void stripButton_Remove_Click(object sender, EventArgs e)
		{
			if (SelectedAccount != null)
			{
				UIUtils.UnmountDataFile(SelectedAccount);

				Program.AccountManager.AccountConfigurations.Remove(SelectedAccount);

				RemoveAccountFromList(SelectedAccount);
				updateButtonsEnabledState();
			}
		}

		/// <summary>
		/// For each edited account, the name is copied across, and the avatar is carried through
		/// the details control: the copy's image is loaded into it and then saved to the original.
		/// </summary>
		private void formDataAccounts_FormClosing(object sender, FormClosingEventArgs e)
		{
			foreach (var kvp in newConfigurations)
			{
				kvp.Key.AccountName = kvp.Value.AccountName;

				controlChooseAccountAvatar.LoadImageFromAccountConfiguration(kvp.Value);
				controlChooseAccountAvatar.SaveImageToAccountConfiguration(kvp.Key);
			}
		}

		/// <summary>
		/// Swaps priorities with the row above, then moves that row down one place. For example, if
		/// index 1 has priority 3 and index 2 has priority 5, index 1 gets 5 and index 2 gets 3,
		/// then the item at index 1 is reinserted at 2. The swap is bracketed by
		/// Begin/EndPriorityUpdate on both items.
		/// </summary>
		private void buttonMoveUp_Click(object sender, EventArgs e)
		{
			int index = dataGridAccounts.FocusedIndex;

			if (index > 0)
			{
				var Item = accountList[index - 1];

				int tmp = Item.Priority;

				accountList[index - 1].BeginPriorityUpdate();
				accountList[index].BeginPriorityUpdate();
				saveAccountPriority(accountList[index - 1], accountList[index].Priority);
				saveAccountPriority(accountList[index], tmp);
				accountList[index].EndPriorityUpdate();
				accountList[index - 1].EndPriorityUpdate();

				accountList.RemoveAt(index - 1);
				accountList.Insert(index, Item);
			}

			updateButtonsEnabledState();
		}

		/// <summary>
		/// Mirror of buttonMoveUp_Click with the row below; the bounds check requires a focused row
		/// that is not the last one.
		/// </summary>
		private void buttonMoveDown_Click(object sender, EventArgs e)
		{
			int index = dataGridAccounts.FocusedIndex;

			if (index >= 0 && index + 1 < accountList.Count)
			{
				var Item = accountList[index + 1];

				int tmp = Item.Priority;

				accountList[index + 1].BeginPriorityUpdate();
				accountList[index].BeginPriorityUpdate();
				saveAccountPriority(accountList[index + 1], accountList[index].Priority);

				saveAccountPriority(accountList[index], tmp);
				accountList[index].EndPriorityUpdate();
				accountList[index + 1].EndPriorityUpdate();
				accountList.RemoveAt(index + 1);
				accountList.Insert(index, Item);
			}

			updateButtonsEnabledState();
		}

		/// <summary>
		/// Recurses through binding configurations so that every child account gets the same
		/// priority as its parent.
		/// </summary>
		private void saveAccountPriority(IAccountConfiguration account, int priority)
		{
			IBindingAccountConfiguration bindingAccount = account as IBindingAccountConfiguration;
			if (bindingAccount != null)
			{
				foreach (IAccountConfiguration childAccount in bindingAccount.AccountConfigurations)
				{
					saveAccountPriority(childAccount, priority);
				}
			}

			account.Priority = priority;
		}

		/// <summary>
		/// oneSelectedItem is true when more than one row is selected, and that disables both move
		/// buttons. Hiding the properties group on an empty list and invalidating panel_Details
		/// lets its Paint handler draw the empty placeholder.
		/// </summary>
		private void updateButtonsEnabledState()
		{
			bool oneSelectedItem = dataGridAccounts.SelectedRows.Count > 1;

			stripButton_MoveUp.Enabled = !oneSelectedItem && dataGridAccounts.FocusedIndex > 0;
			stripButton_MoveDown.Enabled = !oneSelectedItem && dataGridAccounts.FocusedIndex < accountList.Count - 1 && dataGridAccounts.FocusedIndex >= 0;
			stripButton_Unmount.Enabled = dataGridAccounts.FocusedItem != null;

			group_Properties.Visible = accountList.Count > 0;
			panel_Details.Invalidate();
		}

		private void dataGridAccounts_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
		{
			if (e.Column == accountNameColumn)
				e.Color = dataGridAccounts.ForeColor;

			if (e.Column == accountTypeColumn)
				e.Color = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineSecondLineColor;
		}

		/// <summary>
		/// The direct cast relies on the list holding only data-file configurations, from OnLoad's
		/// filter and from the mount results. The name is read through the edited copy so that
		/// unsaved renames show.
		/// </summary>
		private void dataGridAccounts_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
		{
			var account = (DataFileAccountConfiguration)e.BoundObject;
			if (e.Column == accountNameColumn)
				e.Value = GetTemporaryConfiguration(account).AccountName;
			else if (e.Column == accountTypeColumn)
				e.Value = DataFile.DataFileAccountType;
		}

		private void dataGridAccounts_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			if (e.Column?.Name == "icon")
			{
				var account = (DataFileAccountConfiguration)e.BoundObject;
				var size = new Size(ICON_SIZE, ICON_SIZE).Scale(this);
				// The avatar is looked up from the edited copy, so a changed avatar appears before
				// saving.
				e.Value = AccountAvatarCache.GetAccountImage(GetTemporaryConfiguration(account), size);
			}
		}

		/// <summary>
		/// A tooltip shows only for a column named "delete"; every other column is ignored.
		/// </summary>
		private void dataGridAccounts_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
		{
			if (e.Column.Name == "delete")
			{
				e.Action = CustomToolTipAction.Show;
				e.Text = Resources.UI.Controls_base.Remove;
			}
			else
			{
				e.Action = CustomToolTipAction.Ignore;
			}
		}

		/// <summary>
		/// Draws a full-height vertical separator at x = 0 in the theme's LightLine colour.
		/// </summary>
		private void panelPadding_Paint(object sender, PaintEventArgs e)
		{
			using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
			{
				e.Graphics.DrawLine(pen, 0, 0, 0, panelPadding.Height);
			}
		}

		/// <summary>
		/// The Save button closes with OK; the edits themselves are applied in FormClosing.
		/// </summary>
		private void stripButton_ActionButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void dataGridAccounts_BackColorChanged(object sender, EventArgs e)
		{
			// Keeps the surrounding table panel the same colour as the grid.
			tableLayoutPanelEx1.BackColor = dataGridAccounts.BackColor;
		}

		private void dataGridAccounts_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
		{
			if (e.Column == accountNameColumn)
				e.Font = accountFont;
		}

		/// <summary>
		/// The copy is created on the first keystroke, and the grid is invalidated so the name
		/// column re-reads it.
		/// </summary>
		private void textBox_DisplayName_TextChanged(object sender, Common.UI.Controls.ControlTextBox.TextChangedEventArgs e)
		{
			if (SelectedAccount != null)
			{
				CreateTemporaryConfiguration(SelectedAccount).AccountName = textBox_DisplayName.Text;
				dataGridAccounts.Invalidate();
			}
		}

		/// <summary>
		/// Saves the new avatar into the edited copy, creating it if needed, and redraws the grid.
		/// </summary>
		private void controlChooseAccountAvatar_AvatarChanged(object sender, EventArgs e)
		{
			if (SelectedAccount != null)
			{
				controlChooseAccountAvatar.SaveImageToAccountConfiguration(CreateTemporaryConfiguration(SelectedAccount));
				dataGridAccounts.Invalidate();
			}
		}

		/// <summary>
		/// The copy takes only the path, name, priority, avatar and avatar type. Later calls return
		/// the same copy, so repeated edits build on each other.
		/// </summary>
		private DataFileAccountConfiguration CreateTemporaryConfiguration(DataFileAccountConfiguration originalConfiguration)
		{
			if (!newConfigurations.ContainsKey(originalConfiguration))
			{
				newConfigurations[originalConfiguration] = new DataFileAccountConfiguration(originalConfiguration.DataFilePath, originalConfiguration.AccountName, originalConfiguration.Priority)
				{
					Avatar = originalConfiguration.Avatar,
					AvatarType = originalConfiguration.AvatarType
				};
			}
			return newConfigurations[originalConfiguration];
		}

		/// <summary>
		/// Never creates a copy; returns the original when the account has not been edited.
		/// </summary>
		private DataFileAccountConfiguration GetTemporaryConfiguration(DataFileAccountConfiguration originalConfiguration)
		{
			DataFileAccountConfiguration value;
			if (newConfigurations.TryGetValue(originalConfiguration, out value))
			{
				return value;
			}
			return originalConfiguration;
		}

		/// <summary>
		/// Runs only while the list is empty: it draws an 82x65 scaled image centred in the panel
		/// and the message 10 scaled pixels below it, inset 8 pixels. The interpolation mode is
		/// restored afterwards.
		/// </summary>
		private void panel_Details_Paint(object sender, PaintEventArgs e)
		{
			if (accountList.Count == 0)
			{
				Graphics g = e.Graphics;

				var imgSize = new Size(82, 65).Scale(this);
				var rc = new Rectangle((panel_Details.Width - imgSize.Width) / 2, (panel_Details.Height - imgSize.Height) / 2, imgSize.Width, imgSize.Height);
				var intMode = g.InterpolationMode;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(getEmptyFolderImage(), rc);
				g.InterpolationMode = intMode;

				TextRendererEx.DrawText(g, DataFile.NoDataFileIsSelected, Font, new Rectangle(8.Scale(this), rc.Bottom + 10.Scale(this), Math.Min(panel_Details.Width, panel_Details.Width - 16.Scale(this)), Math.Min(panel_Details.Height, panel_Details.Height - 16.Scale(this))), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);
			}
		}

		/// <summary>
		/// A fully transparent tint means the plain resource image is used. Otherwise a tinted copy
		/// is cached and rebuilt, with the old one disposed, when the tint's ARGB value changes;
		/// comparing by ToArgb makes named and equivalent ARGB colours count as equal.
		/// </summary>
		private Bitmap getEmptyFolderImage()
		{
			Color tintColor = ThemeManager.Instance.GetActiveTheme(this).NoItemsImageTintColor;
			if (tintColor.A == 0)
				return Properties.Resources.empty_folder;
			if (emptyFolderImage == null || emptyFolderImageTint.ToArgb() != tintColor.ToArgb())
			{
				emptyFolderImage?.Dispose();

				emptyFolderImage = CommonPaintUtils.MakeTintedImage(Properties.Resources.empty_folder, tintColor);
				emptyFolderImageTint = tintColor;
			}
			return emptyFolderImage;
		}
	}
}
