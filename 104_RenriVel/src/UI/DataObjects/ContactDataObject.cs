using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Import;
using RenriVel.Import.Vcf;
using RenriVel.Logging;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Streams;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Importers;
using RenriVel.VObject;

namespace RenriVel.UI.DataObjects;

/// <summary>
/// Provides data representing a contact in one or more data formats.
/// </summary>
public class ContactDataObject : BaseDataObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ContactDataObject"/> class with the specified contact item.
    /// </summary>
    /// <param name="items">An enumerable collection of items to associate with this data object.</param>
    /// <param name="sourceFolder">The source folder for this data object.</param>
    /// <exception cref="ArgumentNullException"><paramref name="items"/> is <c>null</c>.</exception>
    public ContactDataObject(IEnumerable<IContact> items, Folder? sourceFolder)
    {
        var fileDescriptors = new List<FileDescriptor>();
        // Every item is cast to ContactItem here, so an IContact of another type throws an invalid
        // cast exception and no data object is made.
        foreach (ContactItem item in items)
        {
            // The loop variable is kept in a local used by the stream callback, so each descriptor
            // composes the vCard of its own contact.
            var itemCopy = item;
            var descriptor = new FileDescriptor { Name = item.Caption + ".vcf" };
            // A default timestamp means unknown, so no time is set rather than a bogus year-one
            // date.
            descriptor.CreateTimeUtc = item.Created != default ? item.Created.ToUniversalTime() : null;
            descriptor.ChangeTimeUtc = item.Updated != default ? item.Updated.ToUniversalTime() : null;
            // The vCard text is composed only when the receiver asks for the file's content, not
            // when the data object is built.
            descriptor.GetStream = () =>
            {
                Card card = itemCopy.Card;
                return new ScatteredMemoryStream(System.Text.Encoding.UTF8.GetBytes(card.Compose()));
            };

            fileDescriptors.Add(descriptor);
        }

        var fileDescriptorsArray = fileDescriptors.ToArray();
        this.SetData(fileDescriptorsArray);
        this.SetData("ContactItems", new List<IContact>(items));

        var sb = new StringBuilder();
        foreach (ContactItem item in items)
        {
            sb.AppendLine(item.Caption);

            if (!string.IsNullOrEmpty(item.Organization))
            {
                sb.AppendLine(item.Organization);
            }

            if (item.PrimaryEmail != null)
            {
                sb.AppendLine(item.PrimaryEmail.Email.ToString());
            }

            sb.AppendLine();
        }

        this.SetText(sb.ToString());

        // The category names of the source folder travel with the contacts so that a paste can
        // apply them at the target.
        if (sourceFolder is not null)
        {
            if (sourceFolder.AssociatedCategoryName != null)
            {
                this.SetData("CategoryName", sourceFolder.AssociatedCategoryName);
            }

            if (sourceFolder.QueryTextAndFolders?.Folders != null)
            {
                var names = sourceFolder.QueryTextAndFolders.Folders.Where(f => f.AssociatedCategoryName != null)
                    .Select(f => f.AssociatedCategoryName).ToArray();
                if (names.Length != 0)
                {
                    this.SetData("CategoryNames", names);
                }
            }
        }

        this.SetDragAndDropImage(Resources_MultiResImages.UserOutline_32);
    }

    /// <summary>
    /// Creates a new <see cref="ContactDataObject"/> for the specified items.
    /// </summary>
    /// <param name="items">An enumerable collection of items for which to create the data object.</param>
    /// <param name="sourceFolder">The source folder for the items.</param>
    /// <returns>A new instance of <see cref="ContactDataObject"/>.</returns>
    public static ContactDataObject Create<TItem>(IEnumerable<TItem> items, Folder? sourceFolder)
        where TItem : IContact
    {
        List<IContact> list = new List<IContact>();
        foreach (TItem item in items)
        {
            list.Add(item);
        }

        return new ContactDataObject(list, sourceFolder);
    }

    /// <summary>
    /// Determines whether the specified data object contains contact items.
    /// </summary>
    /// <param name="dataObject">The data object to examine.</param>
    /// <returns><c>true</c> if the data object contains contact items; otherwise <c>false</c>.</returns>
    public static bool IsContactDataObject(IDataObject dataObject)
    {
        return IsContactDataObject(dataObject, true);
    }

    /// <summary>
    /// Determines whether the specified data object contains contact items.
    /// </summary>
    /// <param name="dataObject">The data object to examine.</param>
    /// <param name="includeFile"><c>true</c> to include vcard file item check; otherwise <c>false</c>.</param>
    /// <returns><c>true</c> if the data object contains contact items; otherwise <c>false</c>.</returns>
    public static bool IsContactDataObject(IDataObject dataObject, bool includeFile)
    {
        dataObject = UnwrapDataObject(dataObject);
        if (dataObject.GetDataPresent("ContactItems"))
        {
            return true;
        }

        if (includeFile)
        {
            if (dataObject.GetDataPresent(DataFormats.FileDrop) ||
                FileDataObject.IsFilePromise(dataObject) ||
                FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.VCard))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the compatible item types for the specified data object.
    /// </summary>
    /// <param name="dataObject">The data object for which to get the compatible item types.</param>
    /// <returns>The compatible item types for the specified data object.</returns>
    public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
    {
        if (IsContactDataObject(dataObject))
        {
            return ItemType.Contact;
        }

        return ItemType.None;
    }

    /// <summary>
    /// Gets the contacts from the specified data object if it contains contact items.
    /// </summary>
    /// <param name="dataObject">The data object that has contact items.</param>
    /// <returns>An enumerable collection of contacts retrieved from the data object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="dataObject"/> is <c>null</c>.</exception>
    public static IEnumerable<IContact> GetContacts(IDataObject dataObject)
    {
        dataObject = UnwrapDataObject(dataObject);
        if (dataObject.GetData("ContactItems") is List<IContact> items)
        {
            foreach (IContact item in items)
            {
                // Contacts flagged as deleted are left out; contacts that are not ContactItem
                // instances are always returned.
                if (item is not ContactItem contact)
                {
                    yield return item;
                }
                else if ((contact.Flags & ItemFlags.Deleted) == 0)
                {
                    yield return item;
                }
            }
        }
    }

    /// <summary>
    /// Pastes items from the specified data object to the specified folder.
    /// <para/>
    /// This method does not stop handling if one data item could not be pasted.
    /// </summary>
    /// <param name="dataObject">The data object that contains items to paste.</param>
    /// <param name="folder">The folder to paste the items to.</param>
    /// <param name="effect">The desired effect.</param>
    /// <returns>The drop effect that resulted from the paste operation.</returns>
    public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder, DragDropEffects effect)
    {
        return PasteFromDataObject((IWin32Window?) null, dataObject, folder, effect);
    }

    /// <summary>
    /// Pastes contact items from the specified data object to the specified folder.
    /// <para/>
    /// This method does not stop handling if one data item could not be pasted.
    /// </summary>
    /// <param name="owner">An owner to use for dialog boxes shown by this method.</param>
    /// <param name="dataObject">The data object that contains items to paste.</param>
    /// <param name="folder">The folder to paste the items to.</param>
    /// <returns>The drop effect that resulted from the paste operation.</returns>
    public static DragDropEffects PasteFromDataObject(IWin32Window? owner, IDataObject dataObject, Folder folder)
    {
        DragDropEffects effect = GetPreferredDropEffect(dataObject);
        return PasteFromDataObject(
            owner,
            dataObject,
            folder,
            effect);
    }

    /// <summary>
    /// Pastes contact items from the specified data object to the specified folder.
    /// <para/>
    /// This method does not stop handling if one data item could not be pasted.
    /// </summary>
    /// <param name="owner">An owner to use for dialog boxes shown by this method.</param>
    /// <param name="dataObject">The data object that contains items to paste.</param>
    /// <param name="folder">The folder to paste the items to.</param>
    /// <param name="effect">The effect to use when copying or moving items.</param>
    /// <returns>The drop effect that resulted from the paste operation.</returns>
    public static DragDropEffects PasteFromDataObject(IWin32Window? owner, IDataObject dataObject, Folder folder,
        DragDropEffects effect)
    {
        // Only physical or category folders that hold contacts can take the paste; anything else
        // is refused before the data is read.
        if (((folder.Type & FolderType.Contact) == 0) || !folder.IsPhysicalOrCategory)
        {
            return DragDropEffects.None;
        }

        dataObject = UnwrapDataObject(dataObject);
        if (dataObject.GetData("ContactItems") is List<IContact> contacts)
        {
            List<string>? categoryNames = new List<string>();
            string[]? foundCategoryNames = dataObject.GetData("CategoryNames") as string[];
            if (foundCategoryNames != null)
            {
                categoryNames.AddRange(foundCategoryNames);
            }

            string? categoryName = dataObject.GetData("CategoryName") as string;
            if (categoryName != null)
            {
                categoryNames.Add(categoryName);
            }

            // The category names gathered above are not used past this point.
            if (effect != DragDropEffects.Copy && effect != DragDropEffects.Move)
            {
                return DragDropEffects.None;
            }

            try
            {
                string name = effect == DragDropEffects.Move
                    ? Resources.UI.Contact.MovingContacts
                    : Resources.UI.Contact.CopyingContacts;
                List<ContactItem> alive = new List<ContactItem>(contacts.Count);
                List<ContactItem> newContacts = new List<ContactItem>();

                // Foreign contacts are turned into new items to add, while stored contacts not
                // flagged as deleted are copied or moved; deleted ones are skipped.
                foreach (IContact contact in contacts)
                {
                    if (contact is not ContactItem item)
                    {
                        newContacts.Add(new ContactItem(contact));
                    }
                    else if ((item.Flags & ItemFlags.Deleted) == 0)
                    {
                        alive.Add(item);
                    }
                }

                // A move runs at once as a command that can be undone, while copies and additions
                // run later as a cancellable long operation.
                if ((alive.Count > 0) && effect == DragDropEffects.Move)
                {
                    var cmd = BaseMoveToFolderCommandFactory.Create(alive, folder, null, Program.AccountManager,
                        Program.Settings, Program.LongOperationService);
                    cmd.SetUndoIfPossibleAndExecute();
                }

                Program.LongOperationService.InitOperation(name,
                    cancellationToken => {
                        if ((alive.Count > 0) && (effect != DragDropEffects.Move))
                        {
                            alive.ForEachFolder((f, i) => f.ContactItems.CopyRange(i, folder, cancellationToken));
                        }

                        if (newContacts.Count > 0)
                        {
                            folder.ContactItems.AddRange(newContacts, cancellationToken);
                        }
                    });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                if (e.InnerException is OperationException operationException)
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        owner,
                        operationException.Message,
                        Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    throw;
                }
            }

            return effect;
        }

        // File drops are checked in this order: real paths, promised files, then vCard content
        // saved to temp files. Each of these reports Copy whether or not anything was imported.
        if (dataObject.GetDataPresent(DataFormats.FileDrop))
        {
            string[]? filesToImport = dataObject.GetData(DataFormats.FileDrop) as string[];
            if (filesToImport != null)
            {
                Import(owner, folder, filesToImport);
            }

            return DragDropEffects.Copy;
        }
        else if (FileDataObject.IsFilePromise(dataObject))
        {
            FileDataObject.ReceivePromisedFiles(dataObject, file => { Import(owner, folder, new[] { file }); });

            return DragDropEffects.Copy;
        }
        else if (FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.VCard))
        {
            Import(owner, folder,
                FileDataObject.SaveFilesToTemp(owner, dataObject));
            return DragDropEffects.Copy;
        }

        return DragDropEffects.None;
    }

    /// <summary>
    /// Imports the specified vcards into the data store.
    /// </summary>
    /// <param name="owner">The owner to use for dialogs.</param>
    /// <param name="folder">The folder to add the contacts to.</param>
    /// <param name="fileNames">An array of file names of vcards.</param>
    public static void Import(IWin32Window? owner, Folder folder, string[] fileNames)
    {
        List<string>? names = new List<string>();
        foreach (string fileName in fileNames)
        {
            // Files that are not vCards are ignored silently; if none remain, no import dialog is
            // shown.
            if (UIUtils.GetItemType(fileName) == UIUtils.FileItemType.VCard)
            {
                names.Add(fileName);
            }
        }

        if (names.Any())
        {
            VcfImport importer = new VcfImport(names);
            ImporterJob? job = new ImporterJob(UI_base.Import, importer,
                new DesktopUIImportTarget(new ImportTargetFolder(folder)));
            using (formProgress? dlg = new formProgress(job.Name, job.ImportDataWorker, true))
            {
                dlg.ShowDialog(owner);
            }
        }
    }

    /// <summary>
    /// Pastes contact items from the system clipboard, if data is present in a supported format, to the specified target folder.
    /// </summary>
    /// <param name="owner">An owner to use for dialog boxes shown by this method.</param>
    /// <param name="folder">The folder to paste the items to.</param>
    public static void PasteFromClipboard(IWin32Window? owner, Folder folder)
    {
        IDataObject? clipboardDataObject = GetClipboardDataObject(out DragDropEffects effect);
        // After a move the clipboard is cleared so the moved contacts cannot be pasted again from
        // their old place. A clipboard held by another process makes Clear throw, and that error
        // is ignored.
        if (clipboardDataObject != null && PasteFromDataObject(owner, clipboardDataObject, folder, effect) ==
            DragDropEffects.Move)
        {
            try
            {
                Clipboard.Clear();
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
            }
        }
    }
}
