/*
 * Packages mail messages and conversations for clipboard and drag-and-drop transfer, and turns
 * such transfers back into mail operations on a target folder. The constructors expose each
 * message as a virtual .eml file whose bytes are produced only when a receiver asks for them. They
 * also add named formats ("MailItems", "ConversationItems", "SourceFolder", "CategoryName",
 * "CategoryNames") that the static getters read back in-process. PasteFromDataObject unwraps the
 * incoming object and branches on the target folder type. Mail folders move, copy or add the
 * carried messages, or import dropped .eml/.msg files, while event and task folders open one
 * editor form per message. Conversation entries become their messages through folders filtered by
 * conversation id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Commands;
using RenriVel.Import;
using RenriVel.Import.Eml;
using RenriVel.Import.Msg;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Importers;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Both constructors are private, so instances come only from the static Create methods.
    /// </summary>
    public class MailDataObject : BaseDataObject
    {
        /// <summary>
        /// Builds one descriptor per message, plus the raw list and source-folder metadata, from
        /// plain mail objects.
        /// </summary>
        private MailDataObject(List<IMail> items, Folder sourceFolder)
        {
            List<FileDescriptor> newDescriptors = new List<FileDescriptor>();

            List<IMail> mailItems = items.ToList();

            foreach (IMail item in mailItems)
            {
                var receivedDate = item.Envelope.OriginationDate;

                // The descriptor time falls back to the stored received date when the envelope has
                // no origination date. If both are MinValue, MinValue is used.
                if (receivedDate == DateTime.MinValue)
                {
                    if (item is MailItem mi && mi.ReceivedDate != DateTime.MinValue)
                    {
                        receivedDate = mi.ReceivedDate;
                    }
                }

                // The stream lambda captures this reference, so each descriptor renders its own
                // message.
                var itemCopy = item;

                // The file name is the subject plus ".eml", so a subject "Report" becomes
                // "Report.eml".
                var sourceDescriptor = new FileDescriptor
                {
                    Name = item.Envelope.Subject + ".eml",
                    ChangeTimeUtc = receivedDate,
                    GetStream = () =>
                    {
                        // Rendering is deferred until the receiver requests the stream, so any
                        // download in GetMailStream happens at drop or paste time, not when the
                        // drag starts.
                        return GetMailStream(itemCopy);
                    }
                };

                newDescriptors.Add(sourceDescriptor);
            }

            IFileDescriptor[] descriptors = newDescriptors.ToArray();

            // The descriptors serve receivers that only understand files. The "MailItems" list
            // lets in-process receivers get the original objects back without re-parsing .eml
            // data.
            SetData(descriptors);
            SetData("MailItems", mailItems);

            // The source folder is recorded so a paste can tell whether conversations may be
            // limited to that folder and which categories to carry along.
            if (sourceFolder != null)
            {
                SetData("SourceFolder", sourceFolder);
                if (sourceFolder.AssociatedCategoryName != null)
                {
                    SetData("CategoryName", sourceFolder.AssociatedCategoryName);
                }
                // For a folder built from other folders, every member folder that has a category
                // contributes its name. An empty result is not stored, so readers see the format
                // as absent.
                if (sourceFolder.QueryTextAndFolders?.Folders != null)
                {
                    string[] names = sourceFolder.QueryTextAndFolders.Folders
                        .Where(f => f.AssociatedCategoryName != null)
                        .Select(f => f.AssociatedCategoryName)
                        .ToArray();
                    
                    if (names.Length > 0)
                    {
                        SetData("CategoryNames", names);
                    }
                }
            }

            SetDragAndDropImage(Resources_MultiResImages.Mail_32);
        }

        /// <summary>
        /// A pair with a MailItem is treated as a single message, even if it also has a
        /// conversation. A pair with only a ConversationItem stands for the whole conversation, and
        /// a pair with neither is dropped.
        /// </summary>
        private MailDataObject(List<(ConversationItem ConversationItem, MailItem MailItem)> items, Folder sourceFolder)
        {
            List<FileDescriptor> newDescriptors = new List<FileDescriptor>();
            _ = items.ToList();
            List<ConversationItem> conversationItems = items.Where(i => i.MailItem == null && i.ConversationItem != null).Select(i => i.ConversationItem).OfType<ConversationItem>().ToList();
            List<IMail> mailItems = items.Where(i => i.MailItem != null).Select(i => i.MailItem).OfType<IMail>().ToList();

            // Conversations are expanded with all set to true, so each is looked up in its own
            // folder. The expansion runs eagerly here because the loop enumerates it. Union drops
            // duplicates when a selected message also belongs to a selected conversation.
            var results = GetMailsConversation(conversationItems, sourceFolder, true).Union(mailItems);

            foreach (IMail item in results)
                    {
                        // Same date fallback as the other constructor: origination date first,
                        // then the stored received date.
                        var receivedDate = item.Envelope.OriginationDate;

                        if (receivedDate == DateTime.MinValue)
                        {
                            if (item is MailItem mi && mi.ReceivedDate != DateTime.MinValue)
                            {
                                receivedDate = mi.ReceivedDate;
                            }
                        }

                var itemCopy = item;

                var sourceDescriptor = new FileDescriptor
                {
                    Name = item.Envelope.Subject + ".eml",
                    ChangeTimeUtc = receivedDate,
                    GetStream = () =>
                    {
                        return GetMailStream(itemCopy);
                    }
                };

                newDescriptors.Add(sourceDescriptor);
            }

            IFileDescriptor[] descriptors = newDescriptors.ToArray();
            SetData(descriptors);

                // Lists are stored only when non-empty, so IsConversationDataObject is false when
                // every entry carried a MailItem.
                if (conversationItems.Any())
                {
                    SetData("ConversationItems", conversationItems);
                }
                if (mailItems.Any())
                {
                    SetData("MailItems", mailItems);
                }

                // Source folder and category metadata are stored exactly as in the other
                // constructor.
                if (sourceFolder != null)
                {
                    SetData("SourceFolder", sourceFolder);
                    if (sourceFolder.AssociatedCategoryName != null)
                    {
                        SetData("CategoryName", sourceFolder.AssociatedCategoryName);
                    }
                
                if (sourceFolder.QueryTextAndFolders?.Folders != null)
                {
                    string[] names = sourceFolder.QueryTextAndFolders.Folders
                        .Where(f => f.AssociatedCategoryName != null)
                        .Select(f => f.AssociatedCategoryName)
                        .ToArray();
                    
                    if (names.Length > 0)
                    {
                        SetData("CategoryNames", names);
                    }
                }
            }

            SetDragAndDropImage(Resources_MultiResImages.Mail_32);
        }

        /// <summary>
        /// A MailItem whose data is not fully downloaded gets a foreground prefetch of body and
        /// attachments. The calling thread blocks until the prefetch callback signals completion,
        /// and the message is then rendered through MailView. Other IMail objects are rendered
        /// directly.
        /// </summary>
        private static Stream GetMailStream(IMail mail)
        {
            if (mail is MailItem mailItem)
            {
                var dataObject = mailItem.DataObject;

                if (dataObject != null && dataObject.DownloadState != MailDownloadState.FullyDownloaded)
                {
                    // The event is disposed when the method leaves this block, after Wait has
                    // returned.
                    using var completed = new ManualResetEventSlim();

                    mailItem.Folder.MailItems.Prefetch([mailItem], PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, _ =>
                    {
                        completed.Set();
                    });

                    completed.Wait();
                }
            }
            return new MailView(mail).Stream;
        }

        /// <summary>
        /// Without a source folder, no "SourceFolder" or category formats are written.
        /// </summary>
        public static MailDataObject Create<TItem>(IEnumerable<TItem> items) where TItem : IMail
        {
            return new MailDataObject(items.Cast<IMail>().ToList(), null);
        }

        public static MailDataObject Create<TItem>(IEnumerable<TItem> items, Folder sourceFolder) where TItem : IMail
        {
            return new MailDataObject(items.Cast<IMail>().ToList(), sourceFolder);
        }

        /// <summary>
        /// Takes the pairs used by conversation views; see the pair rules on the matching
        /// constructor.
        /// </summary>
        public static MailDataObject Create(IEnumerable<(ConversationItem ConversationItem, MailItem MailItem)> items, Folder sourceFolder)
        {
            return new MailDataObject(items.ToList(), sourceFolder);
        }

        /// <summary>
        /// Counts file drops and email or Outlook message files as mail.
        /// </summary>
        public static bool IsMailDataObject(IDataObject dataObject)
        {
            return IsMailDataObject(dataObject, true);
        }

        public static bool IsConversationDataObject(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            return dataObject.GetDataPresent("ConversationItems");
        }

        /// <summary>
        /// The in-process formats are checked first. Only when includeFile is true do file drops or
        /// contained .eml/.msg files count as mail.
        /// </summary>
        public static bool IsMailDataObject(IDataObject dataObject, bool includeFile)
        {
            dataObject = UnwrapDataObject(dataObject);

            if (dataObject.GetDataPresent("MailItems"))
            {
                return true;
            }

            if (dataObject.GetDataPresent("ConversationItems"))
            {
                return true;
            }

            if (includeFile)
            {
                if (dataObject.GetDataPresent(DataFormats.FileDrop) ||
                    FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.Email, UIUtils.FileItemType.OutlookMessage))
            {
                return true;
            }
        }

            return false;
        }

        /// <summary>
        /// Anything IsMailDataObject accepts, files included, maps to ItemType.Mail, and everything
        /// else maps to None.
        /// </summary>
        public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
        {
            if (IsMailDataObject(dataObject))
            {
                return ItemType.Mail;
            }

            return ItemType.None;
        }

        /// <summary>
        /// The result is lazy, so nothing is queried until it is enumerated. When all is false and
        /// the source folder is physical or a category, a single filtered folder over the source
        /// folder holds every conversation id, which limits results to that folder.
        /// </summary>
        private static IEnumerable<IMail> GetMailsConversation(IEnumerable<ConversationItem> items, Folder sourceFolder, bool all)
        {
            if (sourceFolder != null && sourceFolder.IsPhysicalOrCategory && !all)
            {
                var filteredFolder = sourceFolder.CreateFilteredFolder(new ConversationIdQuery(items.Select(i => i.ConversationId).ToArray()), false);

                foreach (var mail in filteredFolder.MailItems)
                {
                    yield return mail;
                }
            }
            else
            {
                // Otherwise the items are grouped by their own folder. For example, two
                // conversations in folder A and one in B give two queries: A with two ids, B with
                // one.
                foreach (var folderGroup in items.GroupBy(i => i.Folder))
                {
                    var filteredFolder = folderGroup.Key.CreateFilteredFolder(new ConversationIdQuery(folderGroup.Select(i => i.ConversationId).ToArray()), false);

                    foreach (var mail in filteredFolder.MailItems)
                    {
                        yield return mail;
                    }
                }
            }
        }

        public static Folder GetSourceFolder(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            return dataObject.GetData("SourceFolder") as Folder;
        }

        /// <summary>
        /// Uses all set to true, so conversations are looked up in each item's own folder.
        /// </summary>
        public static IEnumerable<IMail> GetMails(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            return GetMails(dataObject, true);
        }

        /// <summary>
        /// Returns only the MailItem instances from "MailItems", without the deleted-flag filter
        /// GetMails applies. It returns an empty array when the format is absent or has another
        /// type.
        /// </summary>
        public static IEnumerable<MailItem> GetMailItems(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            if (dataObject.GetData("MailItems") is List<IMail> mailItems)
            {
                return mailItems.OfType<MailItem>();                
            }

            return Array.Empty<MailItem>(); 
        }

        public static IEnumerable<ConversationItem> GetConversationItems(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            if (dataObject.GetData("ConversationItems") is List<ConversationItem> conversationItems)
            {
                return conversationItems;
            }

            return Array.Empty<ConversationItem>(); 
            }

        /// <summary>
        /// Lazily yields the stored messages first, then the messages of stored conversations.
        /// MailItems flagged Deleted are skipped, while other IMail objects are always yielded. The
        /// set records what was already yielded so conversation expansion does not repeat it.
        /// </summary>
        public static IEnumerable<IMail> GetMails(IDataObject dataObject, bool all)
        {
            HashSet<MailItem> returnedMailItems = new HashSet<MailItem>();
            
            dataObject = UnwrapDataObject(dataObject);
            
            if (dataObject.GetData("MailItems") is List<IMail> mailItems)
            {
                foreach (var mail in mailItems)
                {
                    if (mail is not MailItem mailItem)
                    {
                        yield return mail;
                    }
                    else if ((mailItem.Flags & RenriVel.Storage.MailFlags.Deleted) == 0)
                    {
                        returnedMailItems.Add(mailItem);
                        yield return mailItem;
                    }
                }
            }

            var sourceFolder = GetSourceFolder(dataObject);

            if (dataObject.GetData("ConversationItems") is List<ConversationItem> conversationItems)
            {
                // Except also removes duplicates within the expansion itself.
                foreach (var mail in GetMailsConversation(conversationItems, sourceFolder, all).Except(returnedMailItems))
                {
                    yield return mail;
                }
            }
        }

        /// <summary>
        /// Builds a plain-text header block of From, To, optional Cc, Subject and Date, using
        /// localized labels and one line each.
        /// </summary>
        private static string GetTextRepresentation(IMail mail)
        {
            var sb = new System.Text.StringBuilder();

            if (mail != null)
            {
                sb.Append(Resources.UI.Controls_base.From);
                sb.Append(' ');
                sb.AppendLine(mail.Envelope.From.ToString());

                sb.Append(Resources.UI.Controls_base.To);
                sb.Append(' ');
                sb.AppendLine(mail.Envelope.To.ToString());

                // The Cc line is written only when there is at least one Cc recipient.
                if (mail.Envelope.CC.Count > 0)
                {
                    sb.Append(Resources.UI.Controls_base.Cc);
                    sb.Append(' ');
                    sb.AppendLine(mail.Envelope.CC.ToString());
                }

                sb.Append(Resources.UI.Controls_base.Subject);
                sb.Append(' ');
                sb.AppendLine(mail.Envelope.Subject);

                sb.Append(Resources.UI.Controls_base.Date);
                sb.Append(' ');

                var date = mail.Envelope.OriginationDate.ToLocalTime();

                // A local date outside the current culture calendar's supported range prints "-"
                // instead of a date.
                if (date < System.Globalization.CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime || date > System.Globalization.CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime)
                {
                    sb.AppendLine("-");
                }
                else
                {
                    sb.AppendLine(date.ToShortDateString());
                }
            }

            return sb.ToString();
        }

        public static DragDropEffects PasteFromDataObject(IDataObject dataObject, Folder folder, DragDropEffects effect)
        {
            return PasteFromDataObject(null, dataObject, folder, effect);
        }

        /// <summary>
        /// The effect comes from the preferred drop effect stored in the data object, as cut or
        /// copy.
        /// </summary>
        public static DragDropEffects PasteFromDataObject(IWin32Window owner, IDataObject dataObject, Folder folder)
        {
            return PasteFromDataObject(owner, dataObject, folder, GetPreferredDropEffect(dataObject));
        }

        /// <summary>
        /// Returns the effect actually applied, or None when nothing was done. Targets that are not
        /// physical or category folders are rejected before anything is unwrapped.
        /// </summary>
        public static DragDropEffects PasteFromDataObject(IWin32Window owner, IDataObject dataObject, Folder folder, DragDropEffects effect)
        {
            if (!folder.IsPhysicalOrCategory)
            {
                return DragDropEffects.None;
            }

            dataObject = UnwrapDataObject(dataObject);

            // FolderType is a flag set. Mail is tested first, then Event, then Task.
            if ((folder.Type & FolderType.Mail) != 0)
            {
                var fileDataObject = FileDataObject.IsFileDataObject(dataObject);

                if (IsMailDataObject(dataObject, false))
                {
                    var sourceFolder = GetSourceFolder(dataObject);
                    // Conversations are searched in each item's own folder when the source is
                    // unknown or belongs to another account. Within the same account, a physical
                    // or category source limits them to that folder.
                    var mails = GetMails(dataObject, sourceFolder == null || sourceFolder.Account != folder.Account).ToList();

                    // Categories from the member folders and the source folder's own category are
                    // merged and passed to the move command.
                    string category = dataObject.GetData("CategoryName") as string;

                    List<string> categories = new List<string>();
                    var categoriesFromDataObject = dataObject.GetData("CategoryNames") as string[];

                    if (categoriesFromDataObject != null)
                    {
                        categories.AddRange(categoriesFromDataObject);
                    }

                    if (category != null)
                    {
                        categories.Add(category);
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    // Only Copy and Move are handled; any other effect, such as Link or a
                    // combination, returns None.
                    if (effect != DragDropEffects.Copy && effect != DragDropEffects.Move)
                        return DragDropEffects.None;

                    try
                    {
                        string operationName = effect == DragDropEffects.Move ? Resources.UI.Mail.MoveMails : Resources.UI.Mail.CopyMails;

                        List<MailItem> alive = new List<MailItem>();
                        List<MailItem> newMails = new List<MailItem>();

                        // Messages that are not yet stored are wrapped in a new MailItem to be
                        // added to the target. Stored ones are moved or copied.
                        foreach (var mail in mails)
                        {
                            if (mail is not MailItem mailItem)
                                newMails.Add(new MailItem(mail));
                            else
                                alive.Add(mailItem);
                        }

                        // A move runs synchronously through a command that registers undo when it
                        // can, and it also applies the collected categories.
                        if (alive.Count > 0 && effect == DragDropEffects.Move)
                        {
                            var moveOperation = BaseMoveToFolderCommandFactory.Create(
                                alive,
                                folder,
                                categories,
                                Program.AccountManager,
                                Program.Settings,
                                Program.LongOperationService);

                            moveOperation.SetUndoIfPossibleAndExecute();
                        }

                        // Copies and additions of new messages run as one cancellable long
                        // operation, which receives the cancellation token.
                        if ((alive.Count > 0 && effect != DragDropEffects.Move) || newMails.Count > 0)
                        {
                            Program.LongOperationService.InitOperation(
                                operationName,
                                cancellationToken =>
                                        {
                                    if (alive.Count > 0 && effect != DragDropEffects.Move)
                                    {
                                        // Each group of items is copied from its folder f into the
                                        // target folder.
                                        alive.ForEachFolder((f, items) => f.MailItems.CopyRange(items, folder, cancellationToken));
                                    }

                                    if (newMails.Count > 0)
                                    {
                                        folder.MailItems.AddRange(newMails, cancellationToken);
                                    }
                                });
                        }
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        if (ex.InnerException is OperationException opEx)
                        {
                            Common.UI.MessageBox.Show(owner ?? UIUtils.FindTopLevelForm(), opEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    Cursor.Current = Cursors.Default;

                    // The requested effect is returned even after a warning was shown.
                    return effect;
                }
                else if (dataObject.GetData(DataFormats.FileDrop) is string[] fileNames)
                {
                    Import(folder, fileNames);

                    return DragDropEffects.Copy;
                }
                else if (FileDataObject.IsFilePromise(dataObject))
                {
                    // Promised files are imported one at a time as each one is delivered.
                    FileDataObject.ReceivePromisedFiles(dataObject, file =>
                    {
                        Import(folder, [file]);
                    });

                    return DragDropEffects.Copy;
                }
                else if (FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.Email, UIUtils.FileItemType.OutlookMessage))
                {
                    // Virtual .eml/.msg files are first written to temporary files, so they can go
                    // through the same path-based import.
                    string[] filenames = FileDataObject.SaveFilesToTemp(owner, dataObject);

                    Import(folder, filenames);

                    return DragDropEffects.Copy;
                }
                else if (fileDataObject)
                {
                    // Last resort: raw Outlook message streams from "FileContents", with null
                    // streams skipped. This branch falls through to return None.
                    FileDataObject fdo = new FileDataObject(dataObject);

                    if (fdo.IsValidMsgData)
                    {
                        if (fdo.GetData("FileContents") is Stream[] streams)
                        {
                            MsgImport msgImporter = new MsgImport(streams.Where(s => s != null));
                            var importerJob = new ImporterJob(Resources.UI_base.Import, msgImporter, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

                            using (var progressDialog = new formProgress(importerJob.Name, importerJob.ImportDataWorker, true))
                            {
                                progressDialog.ShowDialog(UIUtils.FindTopLevelForm());
                            }
                        }
                    }
                }
            }
            else if ((folder.Type & FolderType.Event) != 0)
            {
                // Each message opens its own event form, with unstored messages wrapped in a new
                // MailItem first.
                if (IsMailDataObject(dataObject))
                {
                    foreach (var mail in GetMails(dataObject))
                    {
                        if (mail is not MailItem mailItem)
                        {
                            formEvent.ShowEventForm(owner, folder, new MailItem(mail));
                        }
                        else
                        {
                            formEvent.ShowEventForm(owner, folder, mailItem);
                        }
                    }

                    return DragDropEffects.Copy;
                }
            }
            else if ((folder.Type & FolderType.Task) != 0)
            {
                // Same as the event branch, but opens a task form for each message.
                if (IsMailDataObject(dataObject))
                {
                    foreach (var mail in GetMails(dataObject))
                    {
                        if (mail is not MailItem mailItem)
                        {
                            formTask.ShowTaskForm(owner, folder, new MailItem(mail));
                        }
                        else
                        {
                            formTask.ShowTaskForm(owner, folder, mailItem);
                        }
                    }

                    return DragDropEffects.Copy;
                }
            }

            return DragDropEffects.None;
        }

        /// <summary>
        /// Sorts the paths by file type and ignores any other type. It runs an .eml import job and
        /// then a .msg import job, each behind its own modal progress dialog, so the second starts
        /// only after the first dialog closes.
        /// </summary>
        public static void Import(Folder folder, string[] fileNames)
        {
            List<string> emailFileSource = new List<string>();
            List<string> outlookFileSource = new List<string>();

            foreach (string file in fileNames)
            {
                var itemType = UIUtils.GetItemType(file);

                if (itemType == UIUtils.FileItemType.Email)
                {
                    emailFileSource.Add(file);
                }
                else if (itemType == UIUtils.FileItemType.OutlookMessage)
                {
                    outlookFileSource.Add(file);
                }
            }

            if (emailFileSource.Any())
            {
                Importer emailImporter = new EmlImport(emailFileSource);
                var importerJob = new ImporterJob(Resources.UI_base.Import, emailImporter, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

                using (var progressDialog = new formProgress(importerJob.Name, importerJob.ImportDataWorker, true))
                {
                    progressDialog.ShowDialog(UIUtils.FindTopLevelForm());
                }
            }

            if (outlookFileSource.Any())
            {
                Importer outlookMessageImporter = new MsgImport(outlookFileSource);
                var importerJob = new ImporterJob(Resources.UI_base.Import, outlookMessageImporter, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

                using (var progressDialog = new formProgress(importerJob.Name, importerJob.ImportDataWorker, true))
                {
                    progressDialog.ShowDialog(UIUtils.FindTopLevelForm());
                }
            }
        }
    }
}
