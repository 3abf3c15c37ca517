/*
 * Drives the contact commands of the user interface: saving selected contacts as vCard, HTML or
 * PDF, clipboard copy and paste, opening contact, list, property and history forms, composing mail
 * or event invitations, moving or copying contacts between folders, and rebuilding FileAs values
 * in a background worker. Saving runs SaveAs or SaveAsAsync, then CreateContactList,
 * CreateSaveAsDialog and PerformSaveAs, which picks an exporter by file extension and, for a .vcf
 * file, then stamps the file with times taken from the contacts. Many other members hand straight
 * to BaseCommonOperations, adding Program-wide services and the shared baseResources string
 * adapter. State kept across calls includes the static ContactsAdded event and the last save
 * directory in CommonSettings.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.Exporters.Vcf;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Printing.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Commands;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Contacts
{
    public static class CommonOperations
    {
        /// <summary>
        /// Raised only by CreateContactInFolder after its dialog returns OK, with that dialog as
        /// the sender; being static, its handlers stay referenced until they are removed.
        /// </summary>
        public static event EventHandler<ContactsAddedEventArgs> ContactsAdded;

        /// <summary>
        /// Builds "&lt;date prefix&gt; &lt;caption&gt;.vcf" from the contact's Created time; a
        /// blank or whitespace caption becomes "contact", and the outer Trim drops the gap when the
        /// date prefix is empty. Example: caption "  Team List " gives "&lt;prefix&gt; Team
        /// List.vcf", then passes through CreateValidFilename.
        /// </summary>
        public static string GenerateFilename(IContact contact)
        {
            var trim = string.IsNullOrWhiteSpace(contact.Caption) ? "contact" : contact.Caption.Trim();
            var name = $"{PathUtils.GetDatePrefix(contact.Created)} {trim}".Trim();
            return PathUtils.CreateValidFilename(name + ".vcf");
        }

        /// <summary>
        /// Wraps the single contact in a one-element array so the list overload does all the work.
        /// </summary>
        public static void SaveAs(IWin32Window owner, IContact contact)
            => SaveAs(owner, new[] { contact });

        public static Task SaveAsAsync(IWin32Window owner, IContact contact)
            => SaveAsAsync(owner, new[] { contact });

        /// <summary>
        /// Blocking variant: the dialog is shown without an owner, and cancelling returns before
        /// anything is written.
        /// </summary>
        public static void SaveAs<T>(IWin32Window owner, IEnumerable<T> items)
            where T : IContact
        {
            var itemList = CreateContactList(items);

            using (var saveDialog = CreateSaveAsDialog(itemList))
            {
                if (saveDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                PerformSaveAs(owner, itemList, saveDialog.FileName);
            }
        }

        /// <summary>
        /// Awaitable variant: the dialog is shown against the owner through
        /// CommonUIUtils.ShowDialogAsync, and the using declaration keeps it alive until
        /// PerformSaveAs has read FileName.
        /// </summary>
        public static async Task SaveAsAsync<T>(IWin32Window owner, IEnumerable<T> items)
            where T : IContact
        {
            var itemList = CreateContactList(items);

            using var saveDialog = CreateSaveAsDialog(itemList);

            if (await CommonUIUtils.ShowDialogAsync(saveDialog, owner) != DialogResult.OK)
            {
                return;
            }

            PerformSaveAs(owner, itemList, saveDialog.FileName);
        }

        /// <summary>
        /// Copies the sequence into a list once, so the dialog's Count and First and the exporter
        /// all see the same snapshot, even for a lazy sequence.
        /// </summary>
        private static List<IContact> CreateContactList<T>(IEnumerable<T> items)
            where T : IContact
            => new List<IContact>(items.Cast<IContact>());

        /// <summary>
        /// Filter entries run vCard, HTML, PDF, with .vcf as the default extension. One item
        /// proposes its sanitized caption, or the ContactFileName resource when that comes out
        /// blank; several items propose the Contacts resource. RestoreDirectory puts the process's
        /// current directory back after the dialog closes.
        /// </summary>
        private static SaveFileDialog CreateSaveAsDialog(IReadOnlyCollection<IContact> itemList) => new SaveFileDialog()
        {
            InitialDirectory = CommonSettings.LastSaveDirectory,
            DefaultExt = ".vcf",
            Filter = string.Format(
                "{0} (*.vcf)|*.vcf|{1} (*.html)|*.html|{2} (*.pdf)|*.pdf",
                Resources.UI.Contact.VCARDFile,
                Resources.UI.Forms.HTMLFile,
                Resources.Printing_base.PDFFile),
            RestoreDirectory = true,
            FileName = itemList.Count == 1
                ? (PathUtils.CreateValidFilename(itemList.First().Caption) is var n && string.IsNullOrEmpty(n.Trim())
                    ? Resources.UI.Contact.ContactFileName
                    : n)
                : Resources.UI.Contact.Contacts
        };

        /// <summary>
        /// Records the chosen path for the next dialog's InitialDirectory and takes the timestamp
        /// snapshot before exporting. The extension is lowercased, so "LIST.PDF" still goes to the
        /// PDF branch.
        /// </summary>
        private static void PerformSaveAs(IWin32Window owner, ICollection<IContact> itemList, string fileName)
        {
            CommonSettings.LastSaveDirectory = fileName;
            var hasTimestampSnapshot = TryGetExportTimestampsUtc(itemList, out var createTimeUtc, out var changeTimeUtc);
            var fileExtension = Path.GetExtension(fileName).ToLower();

            if (fileExtension == ".pdf")
            {
                // The printer needs a Control; when the owner is only an IWin32Window, the main
                // form is used instead.
                ContactPrinter.PrintToPdf(owner is Control ? (Control)owner : UIUtils.FindMainForm(), itemList, new ContactDetailView(), fileName);
            }
            else if (fileExtension == ".html")
            {
                ContactPrinter.SaveToHtml(owner is Control ? (Control)owner : UIUtils.FindMainForm(), itemList, new ContactDetailView(), fileName);
            }
            else
            {
                // Any extension other than .pdf or .html, including none, falls through to the
                // vCard exporter. Example: "list.txt" is written as vCard but skips the timestamp
                // step, which checks for ".vcf" exactly.
                var vcfExport = new VcfExport(itemList, fileName);

                // The exporter's worker method runs under a modal progress form, and ShowDialog
                // returns only once that form closes.
                using var progress = new formProgress(Resources.UI.Contact.SavingVCARD, vcfExport.ImportDataWorker, true);

                progress.ShowDialog();
            }

            // Runs after the export so the file exists. PDF and HTML output keeps the times of its
            // own writing.
            if (fileExtension == ".vcf" && hasTimestampSnapshot)
            {
                TryApplyFileTimestamps(fileName, createTimeUtc, changeTimeUtc);
            }
        }

        /// <summary>
        /// Scans every item for the earliest Created and the latest Updated, ignoring default
        /// DateTime values. It returns false only when no item has either value. When only one kind
        /// is known, it fills both outputs. Example: A created at t1, B created at t2 &gt; t1,
        /// neither updated, gives create = t1 and change = t1.
        /// </summary>
        private static bool TryGetExportTimestampsUtc(
            IEnumerable<IContact> items,
            out DateTime createTimeUtc,
            out DateTime changeTimeUtc)
        {
            DateTime? earliestCreated = null;
            DateTime? latestUpdated = null;

            foreach (var contact in items)
            {
                var created = ToNullableUtc(contact.Created);
                if (created.HasValue)
                {
                    // Keeps the smaller value; the first known value seeds the minimum.
                    earliestCreated = earliestCreated == null || created.Value < earliestCreated.Value
                        ? created.Value
                        : earliestCreated.Value;
                }

                var updated = ToNullableUtc(contact.Updated);
                if (updated.HasValue)
                {
                    // Keeps the larger value; the first known value seeds the maximum.
                    latestUpdated = latestUpdated == null || updated.Value > latestUpdated.Value
                        ? updated.Value
                        : latestUpdated.Value;
                }
            }

            if (!earliestCreated.HasValue && !latestUpdated.HasValue)
            {
                createTimeUtc = default;
                changeTimeUtc = default;
                return false;
            }

            // Reached only when at least one of the two is set, so when earliestCreated is null,
            // latestUpdated has a value.
            var fallback = earliestCreated ?? latestUpdated!.Value;
            createTimeUtc = earliestCreated ?? fallback;
            changeTimeUtc = latestUpdated ?? fallback;
            return true;
        }

        /// <summary>
        /// Treats default(DateTime) as "not set". A value of Unspecified kind is converted as if it
        /// were local time, per DateTime.ToUniversalTime.
        /// </summary>
        private static DateTime? ToNullableUtc(DateTime value)
            => value == default ? null : value.ToUniversalTime();

        [SuppressMessage(
            "Design",
            "CA1031:Do not catch general exception types",
            Justification = "Metadata restore is best-effort after a successful VCF export.")]
        private static void TryApplyFileTimestamps(string fileName, DateTime createTimeUtc, DateTime changeTimeUtc)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            try
            {
                File.SetCreationTimeUtc(fileName, createTimeUtc);
                File.SetLastWriteTimeUtc(fileName, changeTimeUtc);
            }
            catch (SystemException)
            {
                // Keep the successful export even if metadata restore fails.
            }
        }

        /// <summary>
        /// Shows the wait cursor while the data object is built. A cut sets PreferredDropEffect to
        /// Move so the paste side can tell it from a copy. SetDataObject raises ExternalException
        /// when the clipboard cannot be opened; that case is dropped without a message.
        /// </summary>
        public static void CopyToClipboard(IEnumerable<ContactItem> contactObjects, bool cut)
        {
            Cursor.Current = Cursors.WaitCursor;

            var m_DataObject = ContactDataObject.Create(contactObjects, null);

            m_DataObject.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;

            try
            {
                Clipboard.SetDataObject(m_DataObject.AsIDataObject());
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                /* silence the ex. - nothing to do here */
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// A clipboard ExternalException becomes an error box; any other exception from the paste
        /// propagates to the caller.
        /// </summary>
        public static void PasteFromClipboard(IWin32Window owner, Folder folder)
        {
            try
            {
                ContactDataObject.PasteFromClipboard(owner, folder);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With no folder selected there is nowhere to create the contact, so an information box is
        /// shown instead of the form.
        /// </summary>
        public static void ShowNewContact(IWin32Window owner, Folder folder)
        {
            if (folder != null)
            {
                formContact.ShowContactForm(owner, folder);
            }
            else
            {
                ShowContactListNotSelectedMessage(owner);
            }
        }

        /// <summary>
        /// Same folder rule as ShowNewContact, but opens the distribution list form.
        /// </summary>
        public static void ShowNewDistributionList(IWin32Window owner, Folder folder)
        {
            if (folder != null)
            {
                FormDistributionList.ShowDistributionListForm(owner, folder);
            }
            else
            {
                ShowContactListNotSelectedMessage(owner);
            }
        }

        private static void ShowContactListNotSelectedMessage(IWin32Window owner)
        {
            RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Forms.PleaseSelectAContactList, Resources.UI.Forms.CannotCreateNewContact, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Preselects a mail account only when every contact's folder belongs to one and the same
        /// account. Otherwise, or for an empty sequence (distinct count 0), null is passed and
        /// PickMailComposeAccount decides. The contacts are then pasted into a new compose window
        /// as a data object. The sequence is enumerated several times.
        /// </summary>
        public static void SendContacts(IEnumerable<ContactItem> contacts)
        {
            MailAccount acc = null;

            var accListCount = contacts.Select(c => c.Folder.Account).Distinct().Count();

            if (contacts.Any() && accListCount == 1)
            {
                acc = AccountUtils.GetMailAccount(contacts.First());
            }

            var dataObject = ContactDataObject.Create(contacts, null);

            var frmSend = formSendMail.CreateNew(string.Empty, UIUtils.PickMailComposeAccount(acc));

            frmSend.PasteFromDataObject(dataObject.AsIDataObject());

            frmSend.Show();
        }

        /// <summary>
        /// Modal; the using declaration disposes the properties form once it closes.
        /// </summary>
        public static void ShowContactProperties(IWin32Window owner, ContactItem contact)
        {
            using var fp = new FormItemProperties(contact);
            fp.ShowDialog(owner);
        }

        public static void ShowCommunicationHistory(ContactItem contact)
            => new formCommunicationHistory(contact).Show();

        public static void ShowAttachmentHistory(ContactItem contact)
            => new formAttachmentHistory(contact).Show();

        /// <summary>
        /// Requires at least one contact, since cList[0] is read. The account of the first contact
        /// is used, falling back to the default local account, and the event form opens in that
        /// account's default calendar. An existing IReadOnlyList is used as is rather than copied.
        /// </summary>
        public static void SendEventInvitation(IEnumerable<ContactItem> contacts)
        {
            var cList = contacts as IReadOnlyList<ContactItem> ?? contacts.ToArray();
            var acc = AccountUtils.GetMailAccount(cList[0]) ?? Program.AccountManager.DefaultLocalAccount;

            formEvent.ShowEventForm(acc.GetSpecialFolder(SpecialFolderType.DefaultCalendar), cList);
        }

        public static void CreateContactInFolder(IWin32Window owner, ICollection<MailAddress> addresses)
        {
            // Returns only when the picker reports a cancel with no folder; a null folder without
            // a cancel still opens the dialog with a null folder.
            var folder = UIUtils.GetDefaultFolderForSelectedAccount(owner, RenriVel.Storage.Application.ItemType.Contact, RenriVel.Storage.Application.SpecialFolderType.DefaultContacts, out var isCanceled);
            if (folder == null && isCanceled)
            {
                return;
            }

            using var win = new FormCreateContactInFolder(addresses, folder);

            // The event is raised only on OK and only when someone has subscribed, with the
            // contacts that the dialog reports as created.
            if (win.ShowDialog(owner) == DialogResult.OK && ContactsAdded != null)
            {
                ContactsAdded(win, new ContactsAddedEventArgs(win.CreatedContacts));
            }
        }

        /// <summary>
        /// Returns null when folder selection was cancelled; otherwise returns whatever form
        /// formContact.ShowContactFromMailAddress opens.
        /// </summary>
        public static formContact ShowContactFromMailAddress(IWin32Window owner, MailAddress address)
        {
            var folder = UIUtils.GetDefaultFolderForSelectedAccount(owner, RenriVel.Storage.Application.ItemType.Contact, RenriVel.Storage.Application.SpecialFolderType.DefaultContacts, out var isCanceled);

            if (folder == null && isCanceled)
            {
                return null;
            }

            return formContact.ShowContactFromMailAddress(address, folder);
        }

        public static void MoveOrCopyToFolder(IWin32Window owner, IList<ContactItem> contacts, Folder targetFolder, bool move, Folder sourceFolder = null)
        {
            // Without a target folder the user picks one. A null result means the user cancelled,
            // and then nothing happens.
            if (targetFolder == null)
            {
                // Starts at the last contact folder chosen in this picker and lists only contact
                // folders.
                using var dialog = new formSelectFolder(formSelectFolder.LastSelectedContactFolder, FolderType.Contact);
                targetFolder = dialog.ShowDialog(owner) == DialogResult.OK ? dialog.SelectedFolder : null;
            }

            if (targetFolder != null)
            {
                try
                {
                    if (move)
                    {
                        // On a move, categories tied to the source folder, and to the folders in
                        // its QueryTextAndFolders, are collected so they can be stripped from the
                        // moved contacts. Without a sourceFolder, the list stays empty.
                        var categoryNamesToRemove = new List<string>();

                        // Collect category names from source folder and its QueryTextAndFolders
                        if (sourceFolder != null)
                        {
                            if (sourceFolder.AssociatedCategoryName != null)
                            {
                                categoryNamesToRemove.Add(sourceFolder.AssociatedCategoryName);
                            }

                            if (sourceFolder.QueryTextAndFolders?.Folders != null)
                            {
                                var metadataFolderCategories = sourceFolder.QueryTextAndFolders.Folders
                                    .Where(f => f.AssociatedCategoryName != null)
                                    .Select(f => f.AssociatedCategoryName);
                                categoryNamesToRemove.AddRange(metadataFolderCategories);
                            }
                        }

                        // Puts the target at the top of the move history before the move is
                        // carried out.
                        Program.MoveToFolderHistory.AddOrMoveToTop(FolderType.Contact, targetFolder);

                        // Builds the move command with the same target and category list, and
                        // executes it, registering undo where the command allows.
                        BaseMoveToFolderCommandFactory.Create(
                            contacts,
                            targetFolder,
                            categoryNamesToRemove,
                            Program.AccountManager,
                            Program.Settings,
                            Program.LongOperationService).SetUndoIfPossibleAndExecute();

                        // Also runs MoveRange for each source folder's ContactItems under a
                        // long-operation form, passing the operation argument and the same
                        // category list.
                        FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, _ =>
                        {
                            contacts.ForEachFolder((f, i) => f.ContactItems.MoveRange(i, targetFolder, _, categoryNamesToRemove));
                        });
                    }
                    else
                    {
                        // Copies touch no categories; only the copy history and CopyRange for each
                        // source folder are involved.
                        Program.CopyToFolderHistory.AddOrMoveToTop(FolderType.Contact, targetFolder);
                        FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, _ =>
                        {
                            contacts.ForEachFolder((f, i) => f.ContactItems.CopyRange(i, targetFolder));
                        });
                    }
                }
                catch (TargetInvocationException ex)
                {
                    // Only an OperationException wrapped in TargetInvocationException is turned
                    // into a warning box; any other inner exception is rethrown with its stack
                    // intact, and unwrapped exceptions are not caught here.
                    if (ex.InnerException is OperationException oEx)
                    {
                        RenriVel.Common.UI.MessageBox.Show(oEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Adds Program.Settings so callers need pass only the name and the company.
        /// </summary>
        public static string ComposeAlias(RenriVel.Contact.ContactName name, string companyName) => BaseCommonOperations.ComposeAlias(name, companyName, Program.Settings);

        /// <summary>
        /// Contacts are gathered inside the worker delegate from frm.SelectedFolders; this works
        /// because progress.ShowDialog runs inside frm's using scope, before frm is disposed.
        /// </summary>
        public static void UpdateFileAsForContacts(IWin32Window owner)
        {
            using var frm = new formSelectFolder(null, RenriVel.Storage.Application.FolderType.Contact, true, true);
            if (frm.ShowDialog(owner) == DialogResult.OK)
            {
                using var progress = new formProgress(Resources.UI.Contact.UpdatingContact, (w, worker, e, _) =>
                {
                    var contacts = new List<ContactItem>();

                    foreach (var folder in frm.SelectedFolders)
                    {
                        contacts.AddRange(folder.ContactItems);
                    }

                    UpdateFileAsWorker(w, worker, e, contacts);
                }, true);

                progress.ShowDialog(owner);
            }
        }

        /// <summary>
        /// globalResult holds the "apply to all" choice: -1 asks for each conflict, 1 keeps every
        /// later conflicting FileAs, 2 overwrites it. Progress is reported before counter
        /// increments, so the first report is 0 and the last loop report is (n-1)*100/n. An empty
        /// list skips the loop, avoiding a division by zero, and reports 100.
        /// </summary>
        private static void UpdateFileAsWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, IList<ContactItem> contacts)
        {
            ContactName name;
            string s, fileAs;
            int globalResult = -1;
            int counter = 0;
            string firstName, middleName, lastName;

            foreach (var contact in contacts)
            {
                worker.ReportProgress(counter * 100 / contacts.Count, "");
                counter++;

                // Distribution lists are skipped; only contacts get a composed FileAs.
                if (contact.Type != ContactType.DistributionList)
                {
                    name = contact.Name;
                    fileAs = ComposeAlias(name, contact.Organization);
                    // An empty FileAs is filled silently; an equal one is left alone.
                    if (string.IsNullOrEmpty(contact.FileAs))
                    {
                        contact.FileAs = fileAs;
                    }
                    else if (contact.FileAs != fileAs)
                    {
                        firstName = name.FirstName;
                        middleName = name.MiddleName;
                        lastName = name.LastName;
                        s = contact.FileAs;
                        // Removes the first occurrence of each name part. If only spaces and
                        // commas remain, the stored FileAs is just a reordering of the name and is
                        // replaced without asking. Example: first "A", last "B", FileAs "B, A"
                        // becomes "B, " and then ", ", which trims to empty. An empty middle name
                        // is found at index 0 and removes nothing.
                        var ndx = s.IndexOf(firstName);
                        if (ndx >= 0)
                        {
                            s = s.Remove(ndx, firstName.Length);
                        }
                        ndx = s.IndexOf(middleName);
                        if (ndx >= 0)
                        {
                            s = s.Remove(ndx, middleName.Length);
                        }
                        ndx = s.IndexOf(lastName);
                        if (ndx >= 0)
                        {
                            s = s.Remove(ndx, lastName.Length);
                        }
                        if (string.IsNullOrEmpty(s.Trim(new[] { ' ', ',' })))
                        {
                            contact.FileAs = fileAs;
                        }
                        else
                        {
                            // Once a choice is remembered, later conflicts use it: 2 updates, 1
                            // keeps, and neither shows the dialog.
                            if (globalResult != 1)
                            {
                                if (globalResult == 2)
                                {
                                    contact.FileAs = fileAs;
                                }

                                if (globalResult == -1)
                                {
                                    // The dialog runs through Marshalling on the InvokeForm target
                                    // while this worker waits. The lambda assigns the captured
                                    // globalResult, so a remembered choice carries over to the
                                    // next loop pass.
                                    Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
                                    {

                                        // Taskbar progress is paused while waiting for the user
                                        // and resumed after the choice.
                                        if (Win7TaskbarUtils.IsSupported)
                                        {
                                            Win7TaskbarUtils.PauseProgress();
                                        }

                                        var d = new TaskDialog();

                                        d.WindowTitle = Resources.UI.Contact.UpdatingContact;

                                        d.MainInstruction = string.Format(Resources.UI.Contact.FileAsCannotBe, contact.FileAs, fileAs);
                                        d.Content = Resources.UI.Contact.ActionToPerform;
                                        // Button ids match globalResult's meanings: 1 keeps the
                                        // original, 2 updates it.
                                        d.Buttons = [new TaskDialogButton(1, Resources.UI.Contact.KeepOriginal), new TaskDialogButton(2, Resources.UI.Contact.Update)];
                                        d.VerificationText = Resources.UI.Contact.ApplyForAllItems;
                                        d.DefaultButton = 0;
                                        int r = d.Show(owner);
                                        // The returned id is stored only when "apply for all
                                        // items" is ticked; without the tick, the next conflict
                                        // asks again.
                                        if (d.VerificationFlagChecked)
                                        {
                                            globalResult = r;
                                        }

                                        if (r == 2)
                                        {
                                            contact.FileAs = fileAs;
                                        }

                                        if (Win7TaskbarUtils.IsSupported)
                                        {
                                            Win7TaskbarUtils.ResumeProgress();
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }

            // Final 100 percent, since the loop's last report falls short of it.
            worker.ReportProgress(100);
        }

        /// <summary>
        /// Supplies the default contact folder resolver to the base implementation.
        /// </summary>
        public static List<string> GetEmailsFromDistributionList(ContactItem contact) => BaseCommonOperations.GetEmailsFromDistributionList(contact, UIUtils.GetDefaultFolderContact);

        /// <summary>
        /// Adds the account manager and the default contact folder resolver; maxCount is passed
        /// through unchanged.
        /// </summary>
        public static IEnumerable<DistributionMember> GetDistributionMembers(ContactItem contact, int maxCount = -1) => BaseCommonOperations.GetDistributionMembers(contact, Program.AccountManager, UIUtils.GetDefaultFolderContact, maxCount);

        public static void SaveMembersToDistributionList(IContact distributionList, ICollection<DistributionMember> members, RenriVel.Storage.Application.Folder listFolder)
        {
            BaseCommonOperations.SaveMembersToDistributionList(distributionList, members, listFolder);
        }

        public static bool SendEmail(IEnumerable<ContactItem> contacts, ContactItem focused, ContactEmail selectedEmail)
        {
            // The callback receives the list of items without an address and returns true only on
            // Yes. A false result from the base check, whether from No or from its own rules, ends
            // the call before any compose form opens.
            if (!BaseCommonOperations.SendEmail(contacts, focused, selectedEmail, emails =>
            {
                if (RenriVel.Common.UI.MessageBox.Show(string.Format(Resources.UI.Contact.FollowingItemsHaveNoEmailAddressAssigned, emails), Resources.UI.Contact.SelectedItemsWithoutEmailAddress,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }

                return true;
            }))
            {
                return false;
            }

            formSendMail sfe;

            // A focused contact with an address fills the compose form: the chosen email when one
            // is given, otherwise the contact itself. Without one, the form starts empty.
            if (focused != null && BaseCommonOperations.HasMailAddress(focused))
            {
                sfe = selectedEmail != null ? formSendMail.CreateNew(selectedEmail.Email) : formSendMail.CreateNew(new List<ContactItem> { focused });
            }
            else
            {
                sfe = formSendMail.CreateNew();
            }

            foreach (var contact in contacts)
            {
                // Skips the focused contact, which is already in the form, and contacts with no
                // address.
                if (!contact.Equals(focused) && BaseCommonOperations.HasMailAddress(contact))
                {
                    sfe.AddContactAsRecipient(contact);
                }
            }

            sfe.Show();

            return true;
        }

        /// <summary>
        /// A single adapter instance shared by the four purpose-to-name lookups near the end of the
        /// class.
        /// </summary>
        private static readonly BaseResources baseResources = new BaseResources();

        /// <summary>
        /// Maps each label that BaseCommonOperations asks for to the matching localized string in
        /// Resources.UI.Forms.
        /// </summary>
        private class BaseResources : BaseCommonOperations.IResources
        {
            public string Email => Resources.UI.Forms.Email;
            public string EmailHome => Resources.UI.Forms.EmailHome;
            public string EmailWork => Resources.UI.Forms.EmailWork;
            public string FormatGeneral => Resources.UI.Forms.FormatGeneral;
            public string URLWebPage => Resources.UI.Forms.URLWebPage;
            public string URLFreeBusy => Resources.UI.Forms.URLFreeBusy;
            public string URICalendar => Resources.UI.Forms.URICalendar;
            public string URICalendarRequest => Resources.UI.Forms.URICalendarRequest;
            public string UriHomepage => Resources.UI.Forms.URIHomepage;
            public string UriWork => Resources.UI.Forms.URIWork;
            public string UriProfile => Resources.UI.Forms.URIProfile;
            public string UriOther => Resources.UI.Forms.URIOther;
            public string PhoneWork => Resources.UI.Forms.PhoneWork;
            public string PhoneFaxWork => Resources.UI.Forms.PhoneFaxWork;
            public string PhoneCar => Resources.UI.Forms.PhoneCar;
            public string PhoneCompany => Resources.UI.Forms.PhoneCompany;
            public string PhoneHome => Resources.UI.Forms.PhoneHome;
            public string PhoneFaxHome => Resources.UI.Forms.PhoneFaxHome;
            public string PhoneFaxOther => Resources.UI.Forms.PhoneFaxOther;
            public string PhoneOther => Resources.UI.Forms.PhoneOther;
            public string PhonePrimary => Resources.UI.Forms.PhonePrimary;
            public string PhoneCell => Resources.UI.Forms.PhoneCell;
            public string PhoneAssistant => Resources.UI.Forms.PhoneAssistant;
            public string PhoneISDN => Resources.UI.Forms.PhoneISDN;
            public string AddressHome => Resources.UI.Forms.AddressHome;
            public string AddressWork => Resources.UI.Forms.AddressWork;
            public string AddressDefault => Resources.UI.Forms.AddressDefault;
        }

        /// <summary>
        /// For an IM account, opens the remote profile of the contact's primary IM, and does
        /// nothing when there is none. Otherwise the form depends on the type: contact or
        /// distribution list, with any other type ignored.
        /// </summary>
        public static void OpenContactDetails(ContactItem contact)
        {
            var imAccount = contact.Folder.Account as IIMAccount;
            if (imAccount != null)
            {
                var im = contact.PrimaryIM;
                if (im != null)
                {
                    IMManager.ShowProfile(imAccount, im.SpecificUin);
                }
            }
            else
            {
                if (contact.Type == ContactType.Contact)
                {
                    formContact.ShowContactForm(contact, null, formContact.UIContactPage.General);
                }
                else if (contact.Type == ContactType.DistributionList)
                {
                    FormDistributionList.ShowDistributionListForm(contact, false);
                }
            }
        }

        /// <summary>
        /// Turns a stored purpose value into a display label, using the shared localized adapter.
        /// </summary>
        public static string GetEmailTypeNameFromPurpose(string purpose) => BaseCommonOperations.GetEmailTypeNameFromPurpose(purpose, baseResources);
        public static string GetURLTypeNameFromPurpose(string purpose) => BaseCommonOperations.GetURLTypeNameFromPurpose(purpose, baseResources);
        public static string GetPhoneTypeNameFromPurpose(string purpose) => BaseCommonOperations.GetPhoneTypeNameFromPurpose(purpose, baseResources);
        public static string GetAddressTypeNameFromPurpose(string purpose) => BaseCommonOperations.GetAddressTypeNameFromPurpose(purpose, baseResources);

        /// <summary>
        /// Hands the check to the base implementation together with the account manager.
        /// </summary>
        public static bool IsRecipientsHistoryContact(ContactItem contact)
            => BaseCommonOperations.IsRecipientsHistoryContact(contact, Program.AccountManager);
    }
}
