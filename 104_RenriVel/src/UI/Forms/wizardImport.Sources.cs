using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// The browse buttons of the import sources: each puts the chosen file or folder into the text
/// box beside it, where the source page reads it.
/// </summary>
public partial class wizardImport
{
	private void btnSelectPstFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_PstImportSelectSource_PstFileLocation, "Outlook (*.pst;*.ost)|*.pst;*.ost");

	private void btnSelectEmdfFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_EmdfImportSelectSource_EmdfFileLocation, "*.emdf|*.emdf");

	private void btnSelectRwzFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_RwzImportSelectSource_PstFileLocation, "Outlook rules (*.rwz)|*.rwz");

	private void button_OlmImportSelectSource_SelectFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_OlmImportSelectSource_OlmFileLocation, "Outlook for Mac (*.olm)|*.olm");

	private void button_ICS_SelectFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_ICS_ImportFile, "iCalendar (*.ics)|*.ics");

	private void button_vNote_SelectFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_vNote_ImportFile, "vNote (*.vnt)|*.vnt");

	private void button_WinAddress_Browse_Click(object sender, System.EventArgs e) => browseSourceFile(text_WinAddress_file, "Windows Address Book (*.wab)|*.wab");

	private void button_Mbox_Browse_Click(object sender, System.EventArgs e) => browseSourceFile(text_Mbox_Path, null);

	private void button_SettingsImport_SelectFile_Click(object sender, System.EventArgs e) => browseSourceFile(text_SettingsImport_SelectFile, null);

	private void button_EML_Browse_Click(object sender, System.EventArgs e) => browseSourceFolder(text_EML_Path);

	private void button_BAT_SelectFolder_Click(object sender, System.EventArgs e) => browseSourceFolder(text_Bat_Folder);

	private void button_Express_ChooseSourceFolder_Click(object sender, System.EventArgs e) => browseSourceFolder(text_Express_SourcePath);

	/// <summary>
	/// Lets the user pick an existing file; the filter (null for all files) is followed by "all
	/// files".
	/// </summary>
	private void browseSourceFile(ControlTextBox textBox, string filter)
	{
		using var dialog = new OpenFileDialog
		{
			Filter = filter == null ? "*.*|*.*" : filter + "|*.*|*.*",
			CheckFileExists = true,
			RestoreDirectory = true,
			FileName = textBox.Text,
		};

		if (dialog.ShowDialog(this) == DialogResult.OK)
			textBox.Text = dialog.FileName;
	}

	private void browseSourceFolder(ControlTextBox textBox)
	{
		using var dialog = new FolderBrowserDialog { SelectedPath = textBox.Text };

		if (dialog.ShowDialog(this) == DialogResult.OK)
			textBox.Text = dialog.SelectedPath;
	}
}

public partial class wizardImport
{
	/// <summary>
	/// Only the controls of the chosen target (a folder, the account's default folders or a new
	/// data file) can be used.
	/// </summary>
	private void radio_SelectFolder_CheckedChanged(object sender, System.EventArgs e)
	{
		tableLayout_WindowsMailSelectFolder_SpecificFolder.Enabled = radio_WindowsMailSelectFolder_SpecificFolder.Checked;
		combo_WindowsMailSelectFolder_Account.Enabled = radio_WindowsMailSelectFolder_DefaultFolders.Checked;
		tableLayout_WindowsMailSelectFolder_NewDataFile.Enabled = radio_WindowsMailSelectFolder_NewDataFile.Checked;
	}

	/// <summary>The source folder is typed or browsed only when it is not detected.</summary>
	private void radio_Express_UseFolder_CheckedChanged(object sender, System.EventArgs e)
	{
		text_Express_SourcePath.Enabled = button_Express_ChooseSourceFolder.Enabled = radio_Express_UseFolder.Checked;
	}

	/// <summary>The address book file is typed or browsed only when it is not detected.</summary>
	private void radio_WinAddress_SpecificFile_CheckedChanged(object sender, System.EventArgs e)
	{
		text_WinAddress_file.Enabled = button_WinAddress_Browse.Enabled = radio_WinAddress_SpecificFile.Checked;
	}

	/// <summary>The folder structure can be kept only when subfolders are imported.</summary>
	private void checkBox_VCF_IncludeSubfolders_CheckedChanged(object sender, System.EventArgs e)
	{
		checkBox_VCF_PreserveDirectoryStructure.Enabled = checkBox_VCF_IncludeSubfolders.Checked;
	}
}

public partial class wizardImport
{
	/// <summary>Each service row of the better configuration page shows the image of its kind of data.</summary>
	private void DataGrid_BetterConfiguration_Services_CellNeedImage(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
	{
		if (e.BoundObject is UIServiceItem service)
		{
			e.Value = service.ServiceImage?.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(this, new System.Drawing.Size(16, 16)),
				RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
		}
	}
}
