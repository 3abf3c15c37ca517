/*
 * Shows and edits how lists look: four check boxes, three fonts, row and group heights, the folder
 * list indent and the scrollbar style. LoadSettings copies Program.Settings into the controls and
 * disables the fonts and scrollbar style where ServerSettings does not allow editing them.
 * SaveSettingsInternal writes the controls back. Each font is kept as a Font object in its text
 * box's Tag, with a readable string in Text. Three flags record which fonts changed, so only those
 * are saved. Choosing a font can raise the matching height fields through adaptRowHeight, and the
 * reset button changes only the controls until the next save.
 */
using System.ComponentModel;
using System.Drawing;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// Settings control used to set options for lists
/// </summary>
public class ControlSettingsListsAppearance : ControlSettingsBase
{
	/// <summary>
	/// Set when the user picks the matching font or presses reset; SaveSettingsInternal writes a
	/// font only when its flag is true, so an untouched font keeps its stored value.
	/// </summary>
	private bool listFontChanged;
	private bool groupFontChanged;
	private bool folderListFontChanged;

	/// <summary>
	/// Container created in InitializeComponent and disposed in Dispose when disposing is true.
	/// </summary>
	private IContainer components;
	private TableLayoutPanelEx tableLayoutPanel22;
	private ControlButton button_ListsAppearance_Reset;
	private SeparatorBox groupBox1;
	private TableLayoutPanelEx tableLayoutPanel12;
	private ControlNumericUpDown numeric_ListsAppearance_GroupHeight;
	private LabelEx label_ListsAppearance_GroupsHeightPixels;
	private ControlNumericUpDown numeric_ListsAppearance_MultilineLineHeight;
	private LabelEx label_ListsAppearance_RowHeightPixels;
	private ControlNumericUpDown numeric_ListsAppearance_RowHeight;
	private LabelEx label_ListsAppearance_MultilineLineHeightPixels;
	private LabelEx label_ListsAppearance_GroupsHeight;
	private LabelEx label_ListsAppearance_MultilineLineHeight;
	private LabelEx label_ListsAppearance_RowHeight;
	private SeparatorBox group_ListsAppearance_Fonts;
	private TableLayoutPanelEx tableLayoutPanel11;
	private LabelEx label_ListsAppearance_Font;
	private ControlTextBox text_ListsAppearance_Font;
	private ControlButton button_ListsAppearance_SelectFont;
	private ControlButton button_ListsAppearance_GroupsFont;
	private ControlTextBox text_ListsAppearance_GroupFont;
	private LabelEx label_ListsAppearance_GroupsFont;
	private SeparatorBox group_ListsAppearance_ListsProperties;
	private ControlCheckBox check_ListsAppearance_UseAlternatingColor;
	private ControlCheckBox check_ListsAppearance_ShowGridLines;
	private ControlCheckBox check_ListsAppearance_UseColorOfCategoryAsTextColor;
	private ControlCheckBox check_ListsAppearance_AllowIncellEditing;
	private ControlNumericUpDown numeric_FolderListsAppearance_RowHeight;
	private LabelEx label_FolderListsAppearance_RowHeightPixels;
	private LabelEx label_FolderListsAppearance_RowHeight;
	private ControlButton button_FolderListsAppearance_Font;
	private ControlTextBox text_FolderListsAppearance_Font;
	private LabelEx label_FolderListAppearance_Font;
	private SeparatorBox groups_ListsAppearance_Indentation;
	private TableLayoutPanelEx tableLayoutPanelEx1;
	private LabelEx label_Indent_FolderList;
	private ControlNumericUpDown numeric_Indent_FolderList;
	private LabelEx label_Indent_FolderListPixels;
	private TableLayoutPanelEx tableLayoutPanelEx2;
	private LabelEx label_ListAppearance_ScrollbarStyle;
	private ComboBoxWithDataGrid combo_ListAppearance_ScrollbarStyle;

	/// <summary>
	/// Initializes a new instance of <see cref="ControlSettingsListsAppearance"/>
	/// </summary>
	public ControlSettingsListsAppearance()
	{
		InitializeComponent();
	}

	/// <inheritdoc/>
	public override void LoadSettings()
	{
		// Check boxes mirror the boolean settings one to one, and SaveSettingsInternal writes them
		// back in the same pairs.
		check_ListsAppearance_UseColorOfCategoryAsTextColor.Checked = Program.Settings.UseCategoryColorsForLists;
		check_ListsAppearance_UseAlternatingColor.Checked = Program.Settings.UseAlternatingColorInLists;
		check_ListsAppearance_ShowGridLines.Checked = Program.Settings.ShowGridLinesInLists;
		check_ListsAppearance_AllowIncellEditing.Checked = Program.Settings.AllowInCellEditing;

		// Text gets the display string and Tag keeps the Font itself, which the save and
		// row-height code read later.
		Font f = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.List);
		text_ListsAppearance_Font.Text = UIUtils.PresentationFontString(f);
		text_ListsAppearance_Font.Tag = f;
		// The text box and its select button are enabled together, and only when the server allows
		// editing of this font setting.
		text_ListsAppearance_Font.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ListsFontInvariant");
		button_ListsAppearance_SelectFont.Enabled = text_ListsAppearance_Font.Enabled;

		f = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.ListGroup);
		text_ListsAppearance_GroupFont.Text = UIUtils.PresentationFontString(f);
		text_ListsAppearance_GroupFont.Tag = f;
		text_ListsAppearance_GroupFont.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ListsGroupFontInvariant");
		button_ListsAppearance_GroupsFont.Enabled = text_ListsAppearance_GroupFont.Enabled;

		f = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.FolderList);
		text_FolderListsAppearance_Font.Text = UIUtils.PresentationFontString(f);
		text_FolderListsAppearance_Font.Tag = f;
		text_FolderListsAppearance_Font.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("FolderListsFontInvariant");
		button_FolderListsAppearance_Font.Enabled = text_FolderListsAppearance_Font.Enabled;

		// Stored integers go straight into the numeric fields, whose ranges were set in
		// InitializeComponent.
		numeric_ListsAppearance_RowHeight.Value = Program.Settings.ListsRowHeight;
		numeric_ListsAppearance_MultilineLineHeight.Value = Program.Settings.ListsMultilineLineHeight;
		numeric_ListsAppearance_GroupHeight.Value = Program.Settings.ListsGroupHeight;
		numeric_FolderListsAppearance_RowHeight.Value = Program.Settings.FolderListsRowHeight;
		numeric_Indent_FolderList.Value = Program.Settings.FolderListsIndent;
		// The stored style is used as an index into the three items added in InitializeComponent.
		combo_ListAppearance_ScrollbarStyle.SelectedIndex = Program.Settings.ScrollbarsStyle;
		combo_ListAppearance_ScrollbarStyle.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("ScrollbarsStyle");
	}

	/// <inheritdoc/>
	public override void SaveSettingsInternal()
	{
		// Check box states are always written back, even for controls the server has locked.
		Program.Settings.UseCategoryColorsForLists = check_ListsAppearance_UseColorOfCategoryAsTextColor.Checked;
		Program.Settings.UseAlternatingColorInLists = check_ListsAppearance_UseAlternatingColor.Checked;
		Program.Settings.ShowGridLinesInLists = check_ListsAppearance_ShowGridLines.Checked;
		Program.Settings.AllowInCellEditing = check_ListsAppearance_AllowIncellEditing.Checked;

		// A font is serialized from the Font in Tag, not from the displayed text, and only when
		// its flag says it changed this session.
		if (listFontChanged)
		{
			Program.Settings.SetListsFontInvariant(UIUtils.SerializationFontString(
				(Font)text_ListsAppearance_Font.Tag.EnsureNotNull()));
		}

		if (groupFontChanged)
		{
			Program.Settings.SetListsGroupFontInvariant(UIUtils.SerializationFontString(
				(Font)text_ListsAppearance_GroupFont.Tag.EnsureNotNull()));
		}

		if (folderListFontChanged)
		{
			Program.Settings.SetFolderListsFontInvariant(UIUtils.SerializationFontString(
				(Font)text_FolderListsAppearance_Font.Tag.EnsureNotNull()));
		}

		// Numeric values are decimals. With an increment of 1 they hold whole numbers, so the int
		// cast keeps the value.
		Program.Settings.ListsRowHeight = (int)numeric_ListsAppearance_RowHeight.Value;
		Program.Settings.ListsMultilineLineHeight = (int)numeric_ListsAppearance_MultilineLineHeight.Value;
		Program.Settings.ListsGroupHeight = (int)numeric_ListsAppearance_GroupHeight.Value;
		Program.Settings.FolderListsRowHeight = (int)numeric_FolderListsAppearance_RowHeight.Value;
		Program.Settings.FolderListsIndent = (int)numeric_Indent_FolderList.Value;

		// The theme is reloaded only when the style really changed, which avoids a reload on every
		// save.
		if (Program.Settings.ScrollbarsStyle != combo_ListAppearance_ScrollbarStyle.SelectedIndex)
		{
			Program.Settings.ScrollbarsStyle = combo_ListAppearance_ScrollbarStyle.SelectedIndex;
			ThemeManager.Instance.ReloadTheme();
		}
	}

	/// <inheritdoc />
#pragma warning disable CA1861 // Every invocation needs a new array - this is safe in this case
	protected override Dictionary<string, Control[]?> GetAllowedControls() =>
		new()
		{
			{ "AllowInCellEditing", new Control[] { check_ListsAppearance_AllowIncellEditing } },
			{ "ShowGridLinesInLists", new Control[] { check_ListsAppearance_ShowGridLines } },
			{ "UseAlternatingColorInLists", new Control[] { check_ListsAppearance_UseAlternatingColor } },
			{ "UseCategoryColorsForLists", new Control[] { check_ListsAppearance_UseColorOfCategoryAsTextColor } },
			{ "ListsGroupHeight", new Control[] { numeric_ListsAppearance_GroupHeight } },
			{ "ListsMultilineLineHeight", new Control[] { numeric_ListsAppearance_MultilineLineHeight } },
			{ "ListsRowHeight", new Control[] { numeric_ListsAppearance_RowHeight } },
			{ "FolderListsRowHeight", new Control[] { numeric_FolderListsAppearance_RowHeight } },
			{ "FolderListsIndent", new Control[] { numeric_Indent_FolderList } },
		};
#pragma warning restore CA1861

	/// <summary>
	/// Restores defaults in the controls only. Each check box and numeric field is reset only if it
	/// is enabled, so values the server has locked stay as they are. The fonts are always reset.
	/// Nothing reaches Program.Settings until SaveSettingsInternal runs.
	/// </summary>
	private void button_ListsAppearance_Reset_Click(object sender, EventArgs e)
	{
		if (check_ListsAppearance_UseColorOfCategoryAsTextColor.Enabled)
		{
			check_ListsAppearance_UseColorOfCategoryAsTextColor.Checked = false;
		}
		if (check_ListsAppearance_UseAlternatingColor.Enabled)
		{
			check_ListsAppearance_UseAlternatingColor.Checked = true;
		}
		if (check_ListsAppearance_ShowGridLines.Enabled)
		{
			check_ListsAppearance_ShowGridLines.Checked = true;
		}
		if (check_ListsAppearance_AllowIncellEditing.Enabled)
		{
			check_ListsAppearance_AllowIncellEditing.Checked = true;
		}

		_ = UIUtils.DefaultListsFont;
		// Each default font string is turned into a Font and stored as both display text and Tag,
		// as in LoadSettings.
		Font f = FontCache.CreateFontFromString(UIUtils.DefaultListsFont , null, null);
		text_ListsAppearance_Font.Text = UIUtils.PresentationFontString(f);
		text_ListsAppearance_Font.Tag = f;

		f = FontCache.CreateFontFromString(UIUtils.DefaultGroupsFont , null, null);
		text_ListsAppearance_GroupFont.Text = UIUtils.PresentationFontString(f);
		text_ListsAppearance_GroupFont.Tag = f;

		Font f3 = FontCache.CreateFontFromString(UIUtils.DefaultListsFont , null, null);
		text_FolderListsAppearance_Font.Text = UIUtils.PresentationFontString(f3);
		text_FolderListsAppearance_Font.Tag = f3;

		// Each default value lies inside the range set in InitializeComponent, for example 32
		// within the list row range of 17–45.
		if (numeric_ListsAppearance_RowHeight.Enabled)
		{
			numeric_ListsAppearance_RowHeight.Value = 32;
		}

		if (numeric_ListsAppearance_MultilineLineHeight.Enabled)
		{
			numeric_ListsAppearance_MultilineLineHeight.Value = 21;
		}

		if (numeric_ListsAppearance_GroupHeight.Enabled)
		{
			numeric_ListsAppearance_GroupHeight.Value = 37;
		}

		if (numeric_FolderListsAppearance_RowHeight.Enabled)
		{
			numeric_FolderListsAppearance_RowHeight.Value = 30;
		}

		if (numeric_Indent_FolderList.Enabled)
		{
			numeric_Indent_FolderList.Value = 7;
		}

		// All three flags are set so that the next save writes the default fonts.
		listFontChanged = folderListFontChanged = groupFontChanged = true;
		combo_ListAppearance_ScrollbarStyle.SelectedIndex = 0;
	}

	private void button_ListsAppearance_SelectFont_Click(object sender, EventArgs e)
	{
		// When the dialog returns true, adaptRowHeight works from the font now in the text box's
		// Tag, and the flag marks the font for saving.
		if (SettingsControlsUtils.ShowFontDialog(text_ListsAppearance_Font, FontDialogOptions.None))
		{
			adaptRowHeight(text_ListsAppearance_Font, numeric_ListsAppearance_RowHeight,
				numeric_ListsAppearance_MultilineLineHeight);
			listFontChanged = true;
		}
	}

	private void button_ListsAppearance_GroupsFont_Click(object sender, EventArgs e)
	{
		if (SettingsControlsUtils.ShowFontDialog(text_ListsAppearance_GroupFont, FontDialogOptions.None))
		{
			// Group rows get an extra 2 pixels and have no multiline field to check.
			adaptRowHeight(text_ListsAppearance_GroupFont, numeric_ListsAppearance_GroupHeight, null, 2);
			groupFontChanged = true;
		}
	}

	private void button_FolderListsAppearance_Font_Click(object sender, EventArgs e)
	{
		if (SettingsControlsUtils.ShowFontDialog(text_FolderListsAppearance_Font, FontDialogOptions.None))
		{
			// Folder rows have no multiline field and no extra offset.
			adaptRowHeight(text_FolderListsAppearance_Font, numeric_FolderListsAppearance_RowHeight,
				null);
			folderListFontChanged = true;
		}
	}

	/// <summary>
	/// Convenience overload with no extra offset.
	/// </summary>
	private void adaptRowHeight(ControlTextBox fontTextBox, ControlNumericUpDown rowHeightNumeric,
		ControlNumericUpDown? multilineHeightNumeric)
	{
		adaptRowHeight(fontTextBox, rowHeightNumeric, multilineHeightNumeric, 0);
	}

	private void adaptRowHeight(ControlTextBox fontTextBox, ControlNumericUpDown rowHeightNumeric,
		ControlNumericUpDown? multilineHeightNumeric, int additionalOffset)
	{
		// With no Font in Tag there is nothing to measure, so the heights stay as they are.
		if (fontTextBox.Tag is not Font f)
		{
			return;
		}

		// Presumes the fonts used are sans serif
		int calculatedRowHeight = (int)(f.GetHeight() / ScaleUtils.OSScaleFactor.Width) + 2 + additionalOffset;
		// When a multiline field is given, the smaller of the two heights is tested, so the font
		// must fit both.
		decimal testValue = multilineHeightNumeric != null
			? Math.Min(multilineHeightNumeric.Value, rowHeightNumeric.Value)
			: rowHeightNumeric.Value;
		// Example at a scale factor of 1.0: a font 20 px high gives 20 + 2 + 0 = 22. With row 23
		// and multiline 21, the test value is 21. Because 22 > 21, the multiline field becomes 22
		// and the row stays at 23.
		if (calculatedRowHeight > testValue)
		{
			// font too big to show with current settings
			if (calculatedRowHeight > rowHeightNumeric.Maximum)
			{
				// font too big to show at all, notify user and shrink calculated height
				RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.FontSizeTooLarge, icon: MessageBoxIcon.Information);
				// The height is capped at the field's maximum, and the font is then shrunk to fit
				// it. Example for list rows: (45 − 2) * 72 / 96 uses integer division, 3096 / 96 =
				// 32 points. That is then scaled by the ratio of em height to line spacing, so a
				// ratio of 0.8 gives 25.
				calculatedRowHeight = (int)rowHeightNumeric.Maximum;

				int size = (int)((f.FontFamily.GetEmHeight(f.Style) / (float)f.FontFamily.GetLineSpacing(f.Style))
					* ((calculatedRowHeight - 2 - additionalOffset) * 72 / 96 /*Native dpi */));
				// Falls back to size 8 if the result is negative.
				if (size < 0)
				{
					size = 8;
				}
				f = FontCache.CreateFont(f.FontFamily, size, f.Style);
				// The shrunken font replaces both the display text and the Tag, so a later save
				// stores the smaller font.
				fontTextBox.Text = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(f) ?? string.Empty;
				fontTextBox.Tag = f;
			}

			// Heights are only ever raised here, never lowered.
			if (calculatedRowHeight > rowHeightNumeric.Value)
			{
				rowHeightNumeric.Value = calculatedRowHeight;
			}

			if (multilineHeightNumeric != null
				&& calculatedRowHeight > multilineHeightNumeric.Value)
			{
				multilineHeightNumeric.Value = calculatedRowHeight;
			}
		}
	}

	/// <summary>
	/// Works in the other direction from adaptRowHeight: it keeps the row height and shrinks the
	/// font until its scaled height plus 2 fits. Example at scale 1.0 with row 23: (23 − 2) * 72 /
	/// 96 = 15.75, times the em/line-spacing ratio, then truncated to int.
	/// </summary>
	private void adaptFontSize(ControlTextBox fontTextBox, ControlNumericUpDown rowHeightNumeric)
	{
		// With no Font in Tag, the method returns and leaves the font unchanged.
		if (fontTextBox.Tag is not Font f)
		{
			return;
		}

		// check if actual font height with 2 px space is greater than row height
		if (ScaleUtils.Scale(null, f.Height) + 2 > rowHeightNumeric.Value)
		{
			// font too big to show with current settings

			// calculate font size that fits in the desired row
			int fontSize = (int)(f.FontFamily.GetEmHeight(FontStyle.Regular)
				/ (float)f.FontFamily.GetLineSpacing(FontStyle.Regular)
				* ((float)(rowHeightNumeric.Value - 2) * 72f / (96f /*Native dpi */ * ScaleUtils.OSScaleFactor.Width)));

			// create new font of smaller size
			f = FontCache.CreateFont(f.FontFamily, fontSize, f.Style);
			// As in adaptRowHeight, both Text and Tag are replaced with the smaller font.
			fontTextBox.Text = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(f) ?? string.Empty;
			fontTextBox.Tag = f;
		}
	}

	/// <summary>
	///   Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">
	///   true if managed resources should be disposed; otherwise, false.
	/// </param>
	protected override void Dispose(bool disposing)
	{
		// The container is disposed only on an explicit dispose, not from a finalizer.
		if (disposing && (components != null))
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	#region Component Designer generated code

	/// <summary>
	///   Required method for Designer support - do not modify
	///   the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsListsAppearance));
		tableLayoutPanel22 = new TableLayoutPanelEx();
		group_ListsAppearance_ListsProperties = new SeparatorBox();
		tableLayoutPanelEx2 = new TableLayoutPanelEx();
		check_ListsAppearance_UseAlternatingColor = new ControlCheckBox();
		check_ListsAppearance_AllowIncellEditing = new ControlCheckBox();
		check_ListsAppearance_ShowGridLines = new ControlCheckBox();
		check_ListsAppearance_UseColorOfCategoryAsTextColor = new ControlCheckBox();
		label_ListAppearance_ScrollbarStyle = new LabelEx();
		combo_ListAppearance_ScrollbarStyle = new ComboBoxWithDataGrid();
		group_ListsAppearance_Fonts = new SeparatorBox();
		tableLayoutPanel11 = new TableLayoutPanelEx();
		label_ListsAppearance_Font = new LabelEx();
		text_ListsAppearance_Font = new ControlTextBox();
		button_ListsAppearance_SelectFont = new ControlButton();
		label_ListsAppearance_GroupsFont = new LabelEx();
		text_ListsAppearance_GroupFont = new ControlTextBox();
		button_ListsAppearance_GroupsFont = new ControlButton();
		label_FolderListAppearance_Font = new LabelEx();
		text_FolderListsAppearance_Font = new ControlTextBox();
		button_FolderListsAppearance_Font = new ControlButton();
		groupBox1 = new SeparatorBox();
		tableLayoutPanel12 = new TableLayoutPanelEx();
		label_ListsAppearance_RowHeight = new LabelEx();
		numeric_ListsAppearance_RowHeight = new ControlNumericUpDown();
		label_ListsAppearance_MultilineLineHeightPixels = new LabelEx();
		label_ListsAppearance_MultilineLineHeight = new LabelEx();
		numeric_ListsAppearance_MultilineLineHeight = new ControlNumericUpDown();
		label_ListsAppearance_RowHeightPixels = new LabelEx();
		label_ListsAppearance_GroupsHeight = new LabelEx();
		numeric_ListsAppearance_GroupHeight = new ControlNumericUpDown();
		label_ListsAppearance_GroupsHeightPixels = new LabelEx();
		label_FolderListsAppearance_RowHeight = new LabelEx();
		numeric_FolderListsAppearance_RowHeight = new ControlNumericUpDown();
		label_FolderListsAppearance_RowHeightPixels = new LabelEx();
		groups_ListsAppearance_Indentation = new SeparatorBox();
		tableLayoutPanelEx1 = new TableLayoutPanelEx();
		label_Indent_FolderList = new LabelEx();
		numeric_Indent_FolderList = new ControlNumericUpDown();
		label_Indent_FolderListPixels = new LabelEx();
		button_ListsAppearance_Reset = new ControlButton();
		tableLayoutPanel22.SuspendLayout();
		group_ListsAppearance_ListsProperties.SuspendLayout();
		tableLayoutPanelEx2.SuspendLayout();
		group_ListsAppearance_Fonts.SuspendLayout();
		tableLayoutPanel11.SuspendLayout();
		groupBox1.SuspendLayout();
		tableLayoutPanel12.SuspendLayout();
		((ISupportInitialize)numeric_ListsAppearance_RowHeight).BeginInit();
		((ISupportInitialize)numeric_ListsAppearance_MultilineLineHeight).BeginInit();
		((ISupportInitialize)numeric_ListsAppearance_GroupHeight).BeginInit();
		((ISupportInitialize)numeric_FolderListsAppearance_RowHeight).BeginInit();
		groups_ListsAppearance_Indentation.SuspendLayout();
		tableLayoutPanelEx1.SuspendLayout();
		((ISupportInitialize)numeric_Indent_FolderList).BeginInit();
		SuspendLayout();
		// 
		// tableLayoutPanel22
		// 
		resources.ApplyResources(tableLayoutPanel22, "tableLayoutPanel22");
		tableLayoutPanel22.Controls.Add(group_ListsAppearance_ListsProperties, 0, 0);
		tableLayoutPanel22.Controls.Add(group_ListsAppearance_Fonts, 0, 1);
		tableLayoutPanel22.Controls.Add(groupBox1, 0, 2);
		tableLayoutPanel22.Controls.Add(groups_ListsAppearance_Indentation, 0, 3);
		tableLayoutPanel22.Controls.Add(button_ListsAppearance_Reset, 0, 4);
		tableLayoutPanel22.Name = "tableLayoutPanel22";
		// 
		// group_ListsAppearance_ListsProperties
		// 
		resources.ApplyResources(group_ListsAppearance_ListsProperties, "group_ListsAppearance_ListsProperties");
		group_ListsAppearance_ListsProperties.BoxStyle = SeparatorBox.Style.Line;
		group_ListsAppearance_ListsProperties.Controls.Add(tableLayoutPanelEx2);
		group_ListsAppearance_ListsProperties.Name = "group_ListsAppearance_ListsProperties";
		// 
		// tableLayoutPanelEx2
		// 
		resources.ApplyResources(tableLayoutPanelEx2, "tableLayoutPanelEx2");
		tableLayoutPanelEx2.Controls.Add(check_ListsAppearance_UseAlternatingColor, 0, 0);
		tableLayoutPanelEx2.Controls.Add(check_ListsAppearance_ShowGridLines, 0, 1);
		tableLayoutPanelEx2.Controls.Add(check_ListsAppearance_UseColorOfCategoryAsTextColor, 0, 2);
		tableLayoutPanelEx2.Controls.Add(check_ListsAppearance_AllowIncellEditing, 0, 3);
		tableLayoutPanelEx2.Controls.Add(label_ListAppearance_ScrollbarStyle, 0, 4);
		tableLayoutPanelEx2.Controls.Add(combo_ListAppearance_ScrollbarStyle, 1, 4);
		tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
		tableLayoutPanelEx2.SetColumnSpan(check_ListsAppearance_UseAlternatingColor, 2);
		resources.ApplyResources(check_ListsAppearance_UseAlternatingColor, "check_ListsAppearance_UseAlternatingColor");
		check_ListsAppearance_UseAlternatingColor.Name = "check_ListsAppearance_UseAlternatingColor";
		tableLayoutPanelEx2.SetColumnSpan(check_ListsAppearance_AllowIncellEditing, 2);
		resources.ApplyResources(check_ListsAppearance_AllowIncellEditing, "check_ListsAppearance_AllowIncellEditing");
		check_ListsAppearance_AllowIncellEditing.Name = "check_ListsAppearance_AllowIncellEditing";
		tableLayoutPanelEx2.SetColumnSpan(check_ListsAppearance_ShowGridLines, 2);
		resources.ApplyResources(check_ListsAppearance_ShowGridLines, "check_ListsAppearance_ShowGridLines");
		check_ListsAppearance_ShowGridLines.Name = "check_ListsAppearance_ShowGridLines";
		tableLayoutPanelEx2.SetColumnSpan(check_ListsAppearance_UseColorOfCategoryAsTextColor, 2);
		resources.ApplyResources(check_ListsAppearance_UseColorOfCategoryAsTextColor, "check_ListsAppearance_UseColorOfCategoryAsTextColor");
		check_ListsAppearance_UseColorOfCategoryAsTextColor.Name = "check_ListsAppearance_UseColorOfCategoryAsTextColor";
		resources.ApplyResources(label_ListAppearance_ScrollbarStyle, "label_ListAppearance_ScrollbarStyle");
		label_ListAppearance_ScrollbarStyle.Name = "label_ListAppearance_ScrollbarStyle";
		resources.ApplyResources(combo_ListAppearance_ScrollbarStyle, "combo_ListAppearance_ScrollbarStyle");
		combo_ListAppearance_ScrollbarStyle.Items.Add(resources.GetString("combo_ListAppearance_ScrollbarStyle.Items"));
		combo_ListAppearance_ScrollbarStyle.Items.Add(resources.GetString("combo_ListAppearance_ScrollbarStyle.Items1"));
		combo_ListAppearance_ScrollbarStyle.Items.Add(resources.GetString("combo_ListAppearance_ScrollbarStyle.Items2"));
		combo_ListAppearance_ScrollbarStyle.Name = "combo_ListAppearance_ScrollbarStyle";
		combo_ListAppearance_ScrollbarStyle.TextEllipsis = false;
		// 
		// group_ListsAppearance_Fonts
		// 
		resources.ApplyResources(group_ListsAppearance_Fonts, "group_ListsAppearance_Fonts");
		group_ListsAppearance_Fonts.BoxStyle = SeparatorBox.Style.Line;
		group_ListsAppearance_Fonts.Controls.Add(tableLayoutPanel11);
		group_ListsAppearance_Fonts.Name = "group_ListsAppearance_Fonts";
		// 
		// tableLayoutPanel11
		// 
		resources.ApplyResources(tableLayoutPanel11, "tableLayoutPanel11");
		tableLayoutPanel11.Controls.Add(label_ListsAppearance_Font, 0, 0);
		tableLayoutPanel11.Controls.Add(text_ListsAppearance_Font, 1, 0);
		tableLayoutPanel11.Controls.Add(button_ListsAppearance_SelectFont, 2, 0);
		tableLayoutPanel11.Controls.Add(label_ListsAppearance_GroupsFont, 0, 1);
		tableLayoutPanel11.Controls.Add(text_ListsAppearance_GroupFont, 1, 1);
		tableLayoutPanel11.Controls.Add(button_ListsAppearance_GroupsFont, 2, 1);
		tableLayoutPanel11.Controls.Add(label_FolderListAppearance_Font, 0, 2);
		tableLayoutPanel11.Controls.Add(text_FolderListsAppearance_Font, 1, 2);
		tableLayoutPanel11.Controls.Add(button_FolderListsAppearance_Font, 2, 2);
		tableLayoutPanel11.Name = "tableLayoutPanel11";
		resources.ApplyResources(label_ListsAppearance_Font, "label_ListsAppearance_Font");
		label_ListsAppearance_Font.Name = "label_ListsAppearance_Font";
		text_ListsAppearance_Font.BackColor = SystemColors.Window;
		resources.ApplyResources(text_ListsAppearance_Font, "text_ListsAppearance_Font");
		text_ListsAppearance_Font.Name = "text_ListsAppearance_Font";
		text_ListsAppearance_Font.ReadOnly = true;
		resources.ApplyResources(button_ListsAppearance_SelectFont, "button_ListsAppearance_SelectFont");
		button_ListsAppearance_SelectFont.Name = "button_ListsAppearance_SelectFont";
		button_ListsAppearance_SelectFont.Click += button_ListsAppearance_SelectFont_Click;
		resources.ApplyResources(label_ListsAppearance_GroupsFont, "label_ListsAppearance_GroupsFont");
		label_ListsAppearance_GroupsFont.Name = "label_ListsAppearance_GroupsFont";
		text_ListsAppearance_GroupFont.BackColor = SystemColors.Window;
		resources.ApplyResources(text_ListsAppearance_GroupFont, "text_ListsAppearance_GroupFont");
		text_ListsAppearance_GroupFont.Name = "text_ListsAppearance_GroupFont";
		text_ListsAppearance_GroupFont.ReadOnly = true;
		resources.ApplyResources(button_ListsAppearance_GroupsFont, "button_ListsAppearance_GroupsFont");
		button_ListsAppearance_GroupsFont.Name = "button_ListsAppearance_GroupsFont";
		button_ListsAppearance_GroupsFont.Click += button_ListsAppearance_GroupsFont_Click;
		resources.ApplyResources(label_FolderListAppearance_Font, "label_FolderListAppearance_Font");
		label_FolderListAppearance_Font.Name = "label_FolderListAppearance_Font";
		text_FolderListsAppearance_Font.BackColor = SystemColors.Window;
		resources.ApplyResources(text_FolderListsAppearance_Font, "text_FolderListsAppearance_Font");
		text_FolderListsAppearance_Font.Name = "text_FolderListsAppearance_Font";
		text_FolderListsAppearance_Font.ReadOnly = true;
		resources.ApplyResources(button_FolderListsAppearance_Font, "button_FolderListsAppearance_Font");
		button_FolderListsAppearance_Font.Name = "button_FolderListsAppearance_Font";
		button_FolderListsAppearance_Font.Click += button_FolderListsAppearance_Font_Click;
		// 
		// groupBox1
		// 
		resources.ApplyResources(groupBox1, "groupBox1");
		groupBox1.BoxStyle = SeparatorBox.Style.Line;
		groupBox1.Controls.Add(tableLayoutPanel12);
		groupBox1.Name = "groupBox1";
		// 
		// tableLayoutPanel12
		// 
		resources.ApplyResources(tableLayoutPanel12, "tableLayoutPanel12");
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_RowHeight, 0, 0);
		tableLayoutPanel12.Controls.Add(numeric_ListsAppearance_RowHeight, 1, 0);
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_MultilineLineHeightPixels, 2, 0);
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_MultilineLineHeight, 0, 1);
		tableLayoutPanel12.Controls.Add(numeric_ListsAppearance_MultilineLineHeight, 1, 1);
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_RowHeightPixels, 2, 1);
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_GroupsHeight, 0, 2);
		tableLayoutPanel12.Controls.Add(numeric_ListsAppearance_GroupHeight, 1, 2);
		tableLayoutPanel12.Controls.Add(label_ListsAppearance_GroupsHeightPixels, 2, 2);
		tableLayoutPanel12.Controls.Add(label_FolderListsAppearance_RowHeight, 0, 3);
		tableLayoutPanel12.Controls.Add(numeric_FolderListsAppearance_RowHeight, 1, 3);
		tableLayoutPanel12.Controls.Add(label_FolderListsAppearance_RowHeightPixels, 2, 3);
		tableLayoutPanel12.Name = "tableLayoutPanel12";
		resources.ApplyResources(label_ListsAppearance_RowHeight, "label_ListsAppearance_RowHeight");
		label_ListsAppearance_RowHeight.Name = "label_ListsAppearance_RowHeight";
		numeric_ListsAppearance_RowHeight.BackColor = SystemColors.Control;
		resources.ApplyResources(numeric_ListsAppearance_RowHeight, "numeric_ListsAppearance_RowHeight");
		numeric_ListsAppearance_RowHeight.Increment = new decimal(new int[] { 1, 0, 0, 0 });
		numeric_ListsAppearance_RowHeight.Maximum = new decimal(new int[] { 45, 0, 0, 0 });
		numeric_ListsAppearance_RowHeight.Minimum = new decimal(new int[] { 17, 0, 0, 0 });
		numeric_ListsAppearance_RowHeight.Name = "numeric_ListsAppearance_RowHeight";
		numeric_ListsAppearance_RowHeight.Value = new decimal(new int[] { 23, 0, 0, 0 });
		resources.ApplyResources(label_ListsAppearance_MultilineLineHeightPixels, "label_ListsAppearance_MultilineLineHeightPixels");
		label_ListsAppearance_MultilineLineHeightPixels.Name = "label_ListsAppearance_MultilineLineHeightPixels";
		resources.ApplyResources(label_ListsAppearance_MultilineLineHeight, "label_ListsAppearance_MultilineLineHeight");
		label_ListsAppearance_MultilineLineHeight.Name = "label_ListsAppearance_MultilineLineHeight";
		numeric_ListsAppearance_MultilineLineHeight.BackColor = SystemColors.Control;
		resources.ApplyResources(numeric_ListsAppearance_MultilineLineHeight, "numeric_ListsAppearance_MultilineLineHeight");
		numeric_ListsAppearance_MultilineLineHeight.Increment = new decimal(new int[] { 1, 0, 0, 0 });
		numeric_ListsAppearance_MultilineLineHeight.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
		numeric_ListsAppearance_MultilineLineHeight.Minimum = new decimal(new int[] { 13, 0, 0, 0 });
		numeric_ListsAppearance_MultilineLineHeight.Name = "numeric_ListsAppearance_MultilineLineHeight";
		numeric_ListsAppearance_MultilineLineHeight.Value = new decimal(new int[] { 21, 0, 0, 0 });
		resources.ApplyResources(label_ListsAppearance_RowHeightPixels, "label_ListsAppearance_RowHeightPixels");
		label_ListsAppearance_RowHeightPixels.Name = "label_ListsAppearance_RowHeightPixels";
		resources.ApplyResources(label_ListsAppearance_GroupsHeight, "label_ListsAppearance_GroupsHeight");
		label_ListsAppearance_GroupsHeight.Name = "label_ListsAppearance_GroupsHeight";
		numeric_ListsAppearance_GroupHeight.BackColor = SystemColors.Control;
		resources.ApplyResources(numeric_ListsAppearance_GroupHeight, "numeric_ListsAppearance_GroupHeight");
		numeric_ListsAppearance_GroupHeight.Increment = new decimal(new int[] { 1, 0, 0, 0 });
		numeric_ListsAppearance_GroupHeight.Maximum = new decimal(new int[] { 45, 0, 0, 0 });
		numeric_ListsAppearance_GroupHeight.Minimum = new decimal(new int[] { 13, 0, 0, 0 });
		numeric_ListsAppearance_GroupHeight.Name = "numeric_ListsAppearance_GroupHeight";
		numeric_ListsAppearance_GroupHeight.Value = new decimal(new int[] { 30, 0, 0, 0 });
		resources.ApplyResources(label_ListsAppearance_GroupsHeightPixels, "label_ListsAppearance_GroupsHeightPixels");
		label_ListsAppearance_GroupsHeightPixels.Name = "label_ListsAppearance_GroupsHeightPixels";
		resources.ApplyResources(label_FolderListsAppearance_RowHeight, "label_FolderListsAppearance_RowHeight");
		label_FolderListsAppearance_RowHeight.Name = "label_FolderListsAppearance_RowHeight";
		numeric_FolderListsAppearance_RowHeight.BackColor = SystemColors.Control;
		resources.ApplyResources(numeric_FolderListsAppearance_RowHeight, "numeric_FolderListsAppearance_RowHeight");
		numeric_FolderListsAppearance_RowHeight.Increment = new decimal(new int[] { 1, 0, 0, 0 });
		numeric_FolderListsAppearance_RowHeight.Maximum = new decimal(new int[] { 48, 0, 0, 0 });
		numeric_FolderListsAppearance_RowHeight.Minimum = new decimal(new int[] { 18, 0, 0, 0 });
		numeric_FolderListsAppearance_RowHeight.Name = "numeric_FolderListsAppearance_RowHeight";
		numeric_FolderListsAppearance_RowHeight.Value = new decimal(new int[] { 32, 0, 0, 0 });
		resources.ApplyResources(label_FolderListsAppearance_RowHeightPixels, "label_FolderListsAppearance_RowHeightPixels");
		label_FolderListsAppearance_RowHeightPixels.Name = "label_FolderListsAppearance_RowHeightPixels";
		// 
		// groups_ListsAppearance_Indentation
		// 
		resources.ApplyResources(groups_ListsAppearance_Indentation, "groups_ListsAppearance_Indentation");
		groups_ListsAppearance_Indentation.BoxStyle = SeparatorBox.Style.Line;
		groups_ListsAppearance_Indentation.Controls.Add(tableLayoutPanelEx1);
		groups_ListsAppearance_Indentation.Name = "groups_ListsAppearance_Indentation";
		// 
		// tableLayoutPanelEx1
		// 
		resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
		tableLayoutPanelEx1.Controls.Add(label_Indent_FolderList, 0, 0);
		tableLayoutPanelEx1.Controls.Add(numeric_Indent_FolderList, 1, 0);
		tableLayoutPanelEx1.Controls.Add(label_Indent_FolderListPixels, 2, 0);
		tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
		resources.ApplyResources(label_Indent_FolderList, "label_Indent_FolderList");
		label_Indent_FolderList.Name = "label_Indent_FolderList";
		numeric_Indent_FolderList.BackColor = SystemColors.Control;
		resources.ApplyResources(numeric_Indent_FolderList, "numeric_Indent_FolderList");
		numeric_Indent_FolderList.Increment = new decimal(new int[] { 1, 0, 0, 0 });
		numeric_Indent_FolderList.Maximum = new decimal(new int[] { 25, 0, 0, 0 });
		numeric_Indent_FolderList.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
		numeric_Indent_FolderList.Name = "numeric_Indent_FolderList";
		numeric_Indent_FolderList.Value = new decimal(new int[] { 7, 0, 0, 0 });
		resources.ApplyResources(label_Indent_FolderListPixels, "label_Indent_FolderListPixels");
		label_Indent_FolderListPixels.Name = "label_Indent_FolderListPixels";
		// 
		// button_ListsAppearance_Reset
		// 
		resources.ApplyResources(button_ListsAppearance_Reset, "button_ListsAppearance_Reset");
		button_ListsAppearance_Reset.Name = "button_ListsAppearance_Reset";
		button_ListsAppearance_Reset.Click += button_ListsAppearance_Reset_Click;
		// 
		// ControlSettingsListsAppearance
		// 
		Controls.Add(tableLayoutPanel22);
		Name = "ControlSettingsListsAppearance";
		resources.ApplyResources(this, "$this");
		tableLayoutPanel22.ResumeLayout(false);
		tableLayoutPanel22.PerformLayout();
		group_ListsAppearance_ListsProperties.ResumeLayout(false);
		group_ListsAppearance_ListsProperties.PerformLayout();
		tableLayoutPanelEx2.ResumeLayout(false);
		tableLayoutPanelEx2.PerformLayout();
		group_ListsAppearance_Fonts.ResumeLayout(false);
		group_ListsAppearance_Fonts.PerformLayout();
		tableLayoutPanel11.ResumeLayout(false);
		tableLayoutPanel11.PerformLayout();
		groupBox1.ResumeLayout(false);
		groupBox1.PerformLayout();
		tableLayoutPanel12.ResumeLayout(false);
		tableLayoutPanel12.PerformLayout();
		((ISupportInitialize)numeric_ListsAppearance_RowHeight).EndInit();
		((ISupportInitialize)numeric_ListsAppearance_MultilineLineHeight).EndInit();
		((ISupportInitialize)numeric_ListsAppearance_GroupHeight).EndInit();
		((ISupportInitialize)numeric_FolderListsAppearance_RowHeight).EndInit();
		groups_ListsAppearance_Indentation.ResumeLayout(false);
		groups_ListsAppearance_Indentation.PerformLayout();
		tableLayoutPanelEx1.ResumeLayout(false);
		tableLayoutPanelEx1.PerformLayout();
		((ISupportInitialize)numeric_Indent_FolderList).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
	#endregion

}
