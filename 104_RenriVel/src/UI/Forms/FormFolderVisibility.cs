/*
 * Lists each non-null folder with a drop-down of three visibilities and writes the choices back on
 * OK. The rows list pairs every folder with its drop-down, and the choices array maps a drop-down
 * index to a visibility and back. Save relies on both staying in step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Forms;

/// <summary>
/// Lets the user choose, for each of the given folders, whether the folder tree shows it, shows it
/// only while it holds unread mail, or hides it. OK stores the choices on the folders.
/// </summary>
public class FormFolderVisibility : BorderlessBaseForm
{
	/// <summary>
	/// Kept in the same order as the captions added to each combo, so a selected index maps
	/// straight to a visibility and back through IndexOf.
	/// </summary>
	private static readonly FolderVisibility[] choices = [FolderVisibility.Show, FolderVisibility.ShowIfUnread, FolderVisibility.Hide];

	/// <summary>
	/// Save reads only these pairs; a folder not added here is never written.
	/// </summary>
	private readonly List<(Folder Folder, ComboBox Combo)> rows = new();

	/// <param name="folders">The folders to list.</param>
	/// <param name="hideNonSpecialFoldersByDefault">Whether the tree hides archive folders that have no visibility of their own.</param>
	public FormFolderVisibility(IEnumerable<Folder> folders, bool hideNonSpecialFoldersByDefault)
	{
		Text = Resources.UI_base.FolderVisibility;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		// AutoScroll with a height limit of 400 makes a long folder list scroll instead of growing
		// the dialog; width 0 leaves the width free.
		var list = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoScroll = true, MaximumSize = new System.Drawing.Size(0, 400), Dock = DockStyle.Fill };
		foreach (var folder in folders.Where(f => f != null))
		{
			var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
			combo.Items.AddRange([Resources.UI_base.FolderShow, Resources.UI_base.FolderShowIfUnread, Resources.UI_base.FolderHide]);
			var visibility = folder.Visibility;
			// A folder without its own visibility gets a default: archives are hidden only when
			// the flag is set, and every other folder is shown.
			if (visibility == FolderVisibility.Unknown)
				visibility = hideNonSpecialFoldersByDefault && folder.SpecialType == SpecialFolderType.Archive ? FolderVisibility.Hide : FolderVisibility.Show;
			combo.SelectedIndex = System.Array.IndexOf(choices, visibility);
			list.Controls.Add(new Label { Text = folder.DisplayName, AutoSize = true, Anchor = AnchorStyles.Left });
			list.Controls.Add(combo);
			rows.Add((folder, combo));
		}
		layout.Controls.Add(list, 0, 0);
		layout.SetColumnSpan(list, 2);

		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true, Anchor = AnchorStyles.Right };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		buttonOk.Click += (s, e) => Save();
		layout.Controls.Add(buttonOk, 0, 1);
		layout.Controls.Add(buttonCancel, 1, 1);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	private void Save()
	{
		foreach (var (folder, combo) in rows)
		{
			var visibility = choices[combo.SelectedIndex];
			// Only a changed choice is assigned. A folder whose visibility was Unknown and that
			// stays on its default Show still gets Show written, because Unknown differs from
			// Show.
			if (folder.Visibility != visibility)
				folder.Visibility = visibility;
		}
	}
}
