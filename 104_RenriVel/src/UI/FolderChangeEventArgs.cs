using RenriVel.Storage.Application;

namespace RenriVel.UI;

/// <summary>
/// Event arguments class for folders.
/// </summary>
public class FolderChangeEventArgs : EventArgs
{
	/// <summary>
	/// True if the folder is in a checked state, otherwise false.
	/// </summary>
	public readonly bool Checked;

	/// <summary>
	/// True when the selection came from a mouse click; the shorter constructor sets it to false.
	/// </summary>
	public readonly bool SelectByMouse;

	/// <summary>
	/// Folder that has had its state changed.
	/// </summary>
	public Folder Folder { get; }

	/// <summary>
	/// Get/set whether to focus after select.
	/// </summary>
	public bool FocusAfterSelect { get; set; }

	/// <summary>
	/// Create a new instance of the <see cref="FolderChangeEventArgs"/> class.
	/// </summary>
	/// <param name="folder">Folder that has had its state changed.</param>
	/// <param name="checked">True if the folder is in a checked state, otherwise false.</param>
	public FolderChangeEventArgs(Folder folder, bool @checked)
		: this(folder, @checked, false)
	{
	}

	/// <summary>
	/// Create a new instance of the <see cref="FolderChangeEventArgs"/> class.
	/// </summary>
	/// <param name="folder">Folder that has had its state changed.</param>
	/// <param name="checked">True if the folder is in a checked state, otherwise false.</param>
	/// <param name="byMouse">Whether the folder was selected by mouse.</param>
	public FolderChangeEventArgs(Folder folder, bool @checked, bool byMouse)
	{
		Folder = folder;
		Checked = @checked;
		SelectByMouse = byMouse;
	}

	/// <summary>
	/// Create a new instance of the <see cref="FolderChangeEventArgs"/> class.
	/// </summary>
	/// <param name="folder">Folder that has had its state changed.</param>
	/// <param name="checked">True if the folder is in a checked state, otherwise false.</param>
	/// <param name="byMouse">Whether the folder was selected by mouse.</param>
	/// <param name="focusAfterSelect">Whether to focus after select.</param>
	public FolderChangeEventArgs(
		Folder folder,
		bool @checked,
		bool byMouse,
		bool focusAfterSelect)
		: this(folder, @checked, byMouse)
	{
		// Set after the chained constructor has filled folder, checked state and mouse flag.
		FocusAfterSelect = focusAfterSelect;
	}
}
