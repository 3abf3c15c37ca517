/*
 * Exposes the Folder associated with a view.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Mobile.UI.Views;

public interface IFolderView
{
    Folder Folder { get; }
}
