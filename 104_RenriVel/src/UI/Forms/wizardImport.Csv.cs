using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Import;
using RenriVel.Import.Csv;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.UI.Importers;
using RenriVel.UI.Wizard;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The CSV contact import pages: the file, its encoding and delimiter and the target folder, then
/// the columns of the file, each mapped to a contact field through the column header's menu.
/// </summary>
public partial class wizardImport
{
	private CsvImport csvImport;
	private CsvFile csvFile;
	private Folder csvTargetFolder;

	/// <summary>Index of the column whose field-type menu is open.</summary>
	private int csvMenuColumn = -1;

	/// <summary>Set while the field-type menu's check marks are set from code.</summary>
	private bool settingCsvMenuChecks;

	#region Page 1: file, encoding, delimiter, target

	private void wizardCsvImportPage1_ShowFromNext(object sender, EventArgs e)
	{
		if (combo_Csv_Encoding.Items.Count == 0)
		{
			// Nothing chosen lets the importer detect the encoding from the file.
			foreach (var info in Encoding.GetEncodings().OrderBy(i => i.DisplayName))
				combo_Csv_Encoding.Items.Add(info.DisplayName);
			combo_Csv_Encoding.SelectedIndex = -1;
		}

		csvTargetFolder ??= defaultLocalFolder(FolderType.Contact);
		textBox_Csv_TargetFolder.Text = csvTargetFolder?.DisplayName ?? string.Empty;
		check_Csv_SemicolonDelimiter.Enabled = !check_Csv_AutoDetectDelimiter.Checked;
	}

	private void wizardCsvImportPage_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardImportInitial;
	}

	/// <summary>
	/// Reads the file with the chosen settings; the page stays when the file is missing or cannot
	/// be read.
	/// </summary>
	private void wizardCsvImportPage1_CloseFromNext(object sender, PageEventArgs e)
	{
		var path = textBox_Csv_SelectFile.Text;
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			MessageBox.Show(this, Resources.UI.Forms.FileNotFound, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
			return;
		}

		csvImport = check_Csv_AutoDetectDelimiter.Checked
			? new CsvImport(path, true)
			: new CsvImport(path, check_Csv_SemicolonDelimiter.Checked ? ';' : ',');

		if (combo_Csv_Encoding.SelectedIndex >= 0)
		{
			var name = (string)combo_Csv_Encoding.Items[combo_Csv_Encoding.SelectedIndex];
			csvImport.Encoding = Encoding.GetEncodings().First(i => i.DisplayName == name).GetEncoding();
		}

		csvFile = csvImport.LoadCsvFile();
		if (csvFile == null)
		{
			MessageBox.Show(this, RenriVel.Import.Csv.Resources.Csv.ErrorFailedToLoadFile, icon: MessageBoxIcon.Warning);
			e.Cancel = true;
		}
	}

	private void button_Csv_SelectFile_Click(object sender, EventArgs e)
	{
		using var dialog = new OpenFileDialog
		{
			Filter = "CSV (*.csv)|*.csv|*.*|*.*",
			CheckFileExists = true,
			RestoreDirectory = true,
			FileName = textBox_Csv_SelectFile.Text,
		};

		if (dialog.ShowDialog(this) == DialogResult.OK)
			textBox_Csv_SelectFile.Text = dialog.FileName;
	}

	private void button_Csv_TargetFolder_Click(object sender, EventArgs e)
	{
		using var form = new formSelectFolder(csvTargetFolder, FolderType.Contact, false, false);
		if (form.ShowDialog(this) == DialogResult.OK && form.SelectedFolder != null)
		{
			csvTargetFolder = form.SelectedFolder;
			textBox_Csv_TargetFolder.Text = csvTargetFolder.DisplayName;
		}
	}

	private void check_Csv_AutoDetectDelimiter_CheckedChanged(object sender, EventArgs e)
	{
		// A delimiter is chosen by hand only when it is not detected.
		check_Csv_SemicolonDelimiter.Enabled = !check_Csv_AutoDetectDelimiter.Checked;
	}

	private void combo_Csv_Encoding_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The file is read again with the new encoding when the page is left.
		csvFile = null;
	}

	#endregion

	#region Page 2: columns and their fields

	private void wizardCsvImportPage2_ShowFromNext(object sender, EventArgs e)
	{
		check_Csv_ResolveFirstLine.Checked = csvFile.ResolveFirstLine;
		check_Csv_HideEmptyColumns.Checked = csvFile.HideEmptyColumns;
		refreshCsvGrid();
	}

	private void wizardCsvImportPage2_CloseFromBack(object sender, PageEventArgs e)
	{
		e.Page = wizardCsvImportPage1;
	}

	/// <summary>
	/// The contacts of the file go into the target folder when the wizard finishes.
	/// </summary>
	private void wizardCsvImportPage2_CloseFromNext(object sender, PageEventArgs e)
	{
		importerJob = new ImporterJob(UI_base.Import, csvImport, new DesktopUIImportTarget(new ImportTargetFolder(csvTargetFolder)));
	}

	private void check_Csv_ResolveFirstLine_CheckedChanged(object sender, EventArgs e)
	{
		if (csvFile == null) return;
		csvFile.ResolveFirstLine = check_Csv_ResolveFirstLine.Checked;
		refreshCsvGrid();
	}

	private void check_Csv_HideEmptyColumns_CheckedChanged(object sender, EventArgs e)
	{
		if (csvFile == null) return;
		csvFile.HideEmptyColumns = check_Csv_HideEmptyColumns.Checked;
		refreshCsvGrid();
	}

	/// <summary>
	/// One grid column per column of the file; the rows are the file's records.
	/// </summary>
	private void refreshCsvGrid()
	{
		dataGrid_Csv_ImportContacts.BeginUpdate();
		dataGrid_Csv_ImportContacts.Columns.Clear();
		for (int i = 0; i < csvFile.FieldCount; i++)
			dataGrid_Csv_ImportContacts.Columns.Add(new DataGridColumn(i.ToString(), getCsvColumnCaption(i), 120) { Tag = i, UseCustomBinding = true });
		dataGrid_Csv_ImportContacts.SetDataSource(new BindableList<List<string>>(csvFile.CurrentRecords));
		dataGrid_Csv_ImportContacts.EndUpdate();
	}

	/// <summary>
	/// The caption of the field a column is mapped to (the field-type menu's text), or the
	/// "unknown" entry's text for an unmapped column.
	/// </summary>
	private string getCsvColumnCaption(int column)
	{
		var type = column < csvFile.CurrentFieldsDefinition.Count ? csvFile.CurrentFieldsDefinition[column].Type : null;
		var item = contextCsvFieldType.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => Equals(i.Tag, type))
			?? menuItem_ContextCSVFieldType_Unknown;
		return item.Text.Replace("&", string.Empty);
	}

	private void dataGrid_Csv_ImportContacts_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
	{
		if (e.BoundObject is List<string> record && e.Column?.Tag is int column)
			e.Value = column < record.Count ? record[column] : string.Empty;
	}

	private void dataGrid_Csv_ImportContacts_DrawColumnHeader(object sender, DrawDataGridColumnHeaderEventArgs e)
	{
		// The header names the contact field the column goes to.
		if (e.Column?.Tag is int column)
			e.Column.Text = getCsvColumnCaption(column);
		e.DrawDefault();
		e.Handled = true;
	}

	/// <summary>
	/// Opens the field-type menu of the clicked column, with its current field checked.
	/// </summary>
	private void dataGrid_Csv_ImportContacts_ColumnHeaderClicked(object sender, DataGridColumnHeaderClickedEventArgs e)
	{
		if (e.Column?.Tag is not int column || column >= csvFile.CurrentFieldsDefinition.Count)
			return;

		csvMenuColumn = column;
		var type = csvFile.CurrentFieldsDefinition[column].Type;

		settingCsvMenuChecks = true;
		foreach (var item in contextCsvFieldType.Items.OfType<ToolStripMenuItem>())
			item.Checked = Equals(item.Tag, type);
		menuItem_ContextCSVFieldType_Unknown.Checked = type == null;
		settingCsvMenuChecks = false;

		contextCsvFieldType.Show(Cursor.Position);
	}

	/// <summary>
	/// Maps the column to the checked field (the item's Tag; the "unknown" item unmaps it). One
	/// field is checked at a time.
	/// </summary>
	private void context_Csv_Item_CheckedChanged(object sender, EventArgs e)
	{
		if (settingCsvMenuChecks || csvMenuColumn < 0 || sender is not ToolStripMenuItem { Checked: true } checkedItem)
			return;

		csvFile.CurrentFieldsDefinition[csvMenuColumn].Type = checkedItem.Tag as string;

		settingCsvMenuChecks = true;
		foreach (var item in contextCsvFieldType.Items.OfType<ToolStripMenuItem>())
			if (item != checkedItem)
				item.Checked = false;
		settingCsvMenuChecks = false;

		dataGrid_Csv_ImportContacts.Invalidate();
	}

	#endregion
}
