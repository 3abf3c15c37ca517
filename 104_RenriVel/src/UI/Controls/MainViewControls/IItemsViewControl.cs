/*
 * Declares the contract for an item list view. It takes a view provider, or separate folders for
 * new items and for column layout, runs and resets searches, raises events when selection or
 * folder changes, and answers selection, printing and paste questions.
 */
using RenriVel.Storage.Application;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.MainViewControls
{
  internal interface IItemsViewControl
  {
    event EventHandler SelectedItemsChanged;

    event EventHandler SelectedItemsRefreshed;

    event EventHandler<ViewProviderEventArgs> FolderChanged;

    void SetFolder(IViewProvider provider, Object? tag = null);
    void SetFolderNew(Folder folderNew);
    void SetFolderColumns(Folder folderColumns);
    void WaitForSetFolderAsync();
    bool IsAnyItemSelected();
    bool CanPrintAll();
    bool CanPaste(IDataObject clipboardObject);
    /// <summary>
    /// Reports through two out flags whether the selection holds flagged items, unflagged items or
    /// both.
    /// </summary>
    void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged);

    void SetSearch(String searchTerm, IViewProvider provider, Folder folderNew, Folder folderColumns);
    void ResetSearch();

    /// <summary>
    /// Implementers that do not care about clicks on the selected folder leave it empty.
    /// </summary>
    void SelectedFolderClicked(Folder folder);
  }
}
