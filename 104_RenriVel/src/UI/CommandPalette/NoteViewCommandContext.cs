using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.CommandPalette;

/// <summary>
/// Context snapshot for a note list view command palette execution: the active
/// <see cref="ControlMainViewNote"/>, the host main form, the current folder,
/// and the selected notes captured at open time.
/// </summary>
public sealed class NoteViewCommandContext (
    ControlMainViewNote activeNoteView,
    Form? formMain,
    IViewProvider? folder,
    IReadOnlyList<NoteItem> selectedItems
  ) : CommandExecutionContext {
  
  /// <summary>
  /// This is the view the command acts on, so commands can call back into it.
  /// </summary>
  public ControlMainViewNote ActiveNoteView { get; } = activeNoteView;

  public Form? FormMain { get; } = formMain;

  public IViewProvider? Folder { get; } = folder;

  /// <summary>
  /// These are the notes selected when the context was created. The list does not follow later
  /// selection changes.
  /// </summary>
  public IReadOnlyList<NoteItem> SelectedItems { get; } = selectedItems;
}
