using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.CommandPalette;

/// <summary>
/// What a palette command sees of the contact view: the view and its form, the folder new
/// contacts go to, the focused, selected and active contacts and the current view.
/// </summary>
public sealed class ContactViewCommandContext(
    ControlMainViewContact activeContactView,
    Form? formMain,
    Folder? folder,
    ContactItem? focusedContact,
    IReadOnlyList<ContactItem> selectedItems,
    IReadOnlyList<ContactItem> activeItems,
    string currentView
  ) : CommandExecutionContext
{
    public ControlMainViewContact ActiveContactView { get; } = activeContactView;

    public Form? FormMain { get; } = formMain;

    public Folder? Folder { get; } = folder;

    public ContactItem? FocusedContact { get; } = focusedContact;

    public IReadOnlyList<ContactItem> SelectedItems { get; } = selectedItems;

    public IReadOnlyList<ContactItem> ActiveItems { get; } = activeItems;

    public string CurrentView { get; } = currentView;
}
