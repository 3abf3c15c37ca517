/*
 * Imports a legacy data store into the running application. It finds the legacy folder and checks
 * its schema version, lists its accounts so the caller can choose which to import, and then copies
 * settings, widgets, rules, certificates, signatures, categories, templates, accounts with their
 * folders and items, local and archive folders, and search folders. Import runs these steps in a
 * fixed order. Before copying accounts it counts their items so that ProgressInfo can report a
 * percentage and an estimated time. ImportAccountTree then walks each unbound legacy account and,
 * recursively, the accounts bound to it, copying data in batches of 50 with a cancellation and
 * free-space check before each batch. Legacy numeric ids become GUIDs through the shared idMaps,
 * which SetSelectedAccountsForImport can pre-seed. The constructor opens the legacy store and the
 * helpers built on it, DisposeDataStore releases them, and afterwards the legacy files can be
 * removed or a deletion reminder stored.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Resources.Importers;
using RenriVel.UI;
using RenriVel.Settings;
using RenriVel.Streams;
using RenriVel.UI.Forms;
using static RenriVel.UI.Importers.ImporterJob;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Filters.UserRules;
using RenriVel.Import.Version6.Accounts;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Pop3;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Attachment.Query;
using RenriVel.Storage.Certificate.Query;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using RenriVel.Storage.Widget;
using RenriVel.Widget;
using RenriVel.Utils;
using WinApi;
using RenriVel.Import.Version6.Storage;
using Microsoft.Data.Sqlite;
using RenriVel.Storage.Contact.Data;
using Exception = System.Exception;
using OperationCanceledException = System.OperationCanceledException;
using Snippet = RenriVel.Storage.Application.Snippet.Snippet;
using Template = RenriVel.Storage.Application.Template.Template;
using DbMailRepository = RenriVel.Import.Version6.Storage.DbMailRepository;
using DbAttachmentRepository = RenriVel.Import.Version6.Storage.DbAttachmentRepository;
using DbAttachmentRepositoryItem = RenriVel.Import.Version6.Storage.DbAttachmentRepositoryItem;
using DbContactRepository = RenriVel.Import.Version6.Storage.DbContactRepository;
using DbScheduleRepository = RenriVel.Import.Version6.Storage.DbScheduleRepository;
using DbFolderRepository = RenriVel.Import.Version6.Storage.DbFolderRepository;
using DbIMMessageRepository = RenriVel.Import.Version6.Storage.DbIMMessageRepository;
using DbCategoryRepository = RenriVel.Import.Version6.Storage.DbCategoryRepository;
using DbRuleRepository = RenriVel.Import.Version6.Storage.DbRuleRepository;
using DbCertificateRepository = RenriVel.Import.Version6.Storage.DbCertificateRepository;
using QueryTextConverter = RenriVel.Importers.Version6.SearchFolder.QueryTextConverter;
using QueryDefinition = RenriVel.Importers.Version6.SearchFolder.QueryDefinition;
using RenriVel.Mail.Classification;
using RenriVel.Utils.Text;
using UIUtils = RenriVel.UI.UIUtils;

namespace RenriVel.Import.Version6 // Version 6.0
{
    internal partial class Version6Importer : Importer, IDisposable
    {
        /// <summary>
        /// Holds the state behind the main progress bar during account import. Import fills in the
        /// totals, and the copy methods add to DeltaImportedItems and call UpdateProgress after
        /// each batch.
        /// </summary>
        private class ProgressInfo
        {
            private bool showEta = false;
            /// <summary>
            /// Start of the timing window for the estimate. It is reset whenever ShowEta is
            /// assigned, not when the object is created.
            /// </summary>
            private DateTime progressStart;

            public string StatusText { get; set; } = string.Empty;

            public int CurrentAccount { get; set; }

            public int TotalAccounts { get; set; }

            /// <summary>
            /// Item count of each legacy account's own folders, excluding bound sub-accounts,
            /// filled in by CountAccountItems. ImportAccountTree adds an account's entry to
            /// ImportedItems once that account's tree is done.
            /// </summary>
            public Dictionary<Version6.Accounts.AccountConfiguration, ulong> ItemCounts { get; set; } = new();

            public bool ShowEta // for the main progress bar, this turns on showing estimated time to completion
            {
                get { return showEta; }
                set
                {
                    showEta = value;
                    // Assigning ShowEta restarts the clock, so time spent counting items before
                    // Import sets it to true does not distort the rate.
                    progressStart = DateTime.Now;
                }
            }

            public IImportProgress Progress { get; set; }

            public CancellationToken CancellationToken { get; set; }

            /// <summary>
            /// Items credited from fully finished account trees. It grows only by the precounted
            /// numbers in ItemCounts, not item by item.
            /// </summary>
            public ulong ImportedItems
            {
                get { return importedItems; }
                set { importedItems = value; }
            }
            private ulong importedItems = 0;

            public ulong TotalItems { get; set; }

            /// <summary>
            /// Items added while the current account tree is being copied. ImportAccountTree saves
            /// this value before the tree and restores it afterwards, so the live count of a
            /// finished tree is replaced by its precounted total.
            /// </summary>
            public ulong DeltaImportedItems
            {
                get { return deltaImportedItems; }
                set { deltaImportedItems = value; }
            }
            private ulong deltaImportedItems = 0;

            /// <summary>
            /// Builds the status text, adding an estimate line when ShowEta is set, and reports a
            /// position on a 0–100 scale. The first 5 steps are left to the fixed steps in Import.
            /// </summary>
            public void UpdateProgress()
            {
                string statusText;
                var timeElapsed = DateTime.Now - progressStart;
                // Progress shown is the finished trees plus the running count of the tree in
                // progress.
                var importedItemsCurrent = ImportedItems + DeltaImportedItems;
                if (ShowEta)
                {
                    // if less than 10 seconds passed or less than 100 items done,
                    // we don't have enough data to estimate, so write "calculating time remaining"
                    if (timeElapsed.TotalSeconds < 10 || importedItemsCurrent < 100)
                    {
                        statusText = $"{ StatusText }\n{ Resources.Importers.Version6.CalculatingTimeRemaining }";
                    }
                    else
                    {
                        // The estimate assumes a constant rate. With 20 seconds elapsed, 200 items
                        // done and 1000 in total, 800 are left and the estimate is 20 × 800 / 200
                        // = 80 seconds.
                        var itemsLeft = TotalItems - importedItemsCurrent;
                        // can't show arbitrarily big time counts, we will let the process finish and then we will start showing estimates again
                        if (timeElapsed.TotalSeconds * itemsLeft / Math.Max(importedItemsCurrent, 1ul) < TimeSpan.MaxValue.TotalSeconds)
                        {
                            // This is reached only when the value passed the check against
                            // TimeSpan.MaxValue, because TimeSpan.FromSeconds throws
                            // OverflowException for larger values.
                            var timeLeft = TimeSpan.FromSeconds(timeElapsed.TotalSeconds * itemsLeft / Math.Max(importedItemsCurrent, 1ul));
                            statusText = $"{ StatusText }\n{ string.Format(Resources.Importers.Version6.EstimatedTime, RenriVel.Utils.BaseTextHelpers.SpanToString(timeLeft, 2)) }";
                        }
                        else
                        {
                            statusText = $"{ StatusText }\n{ Resources.Importers.Version6.CalculatingTimeRemaining }";
                        }
                    }
                }
                else
                {
                    statusText = StatusText;
                }
                // Maps items onto steps 5 to 99. With 500 of 1000 items done, it reports 5 + 500 ×
                // 94 / 1000 = 52. Math.Max keeps a zero total from dividing by zero, and in that
                // case the report is 5.
                Progress?.Report(5 + ((int)((double)(importedItemsCurrent * 94f) / Math.Max(1ul, TotalItems))), 100, statusText);
            }
        }

        /// <summary>
        /// Called from outside an import run. It removes the legacy files at the location saved by
        /// an earlier import, after a Yes/No confirmation, and does nothing when no location is
        /// saved.
        /// </summary>
        public static void RemoveV6Database()
        {
            var dbLocation = Program.Settings.V6MigrationDatabaseLocation;
            if (string.IsNullOrEmpty(dbLocation))
            {
                return;
            }

            // FindTopLevelForm supplies the owner window, because this runs outside the import
            // dialog where owner is set.
            if (Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), string.Format(Resources.Importers.Version6.YouAreAboutToRemove, BrandingUtils.BrandName), BrandingUtils.BrandName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                FormLongOperation.InitOperation(Resources.Importers.Version6.RemovingDataOfThePreviousVersion, delegate ()
                {
                    RemoveV6Database(dbLocation);
                    // Clears the stored reminder time once removal has been attempted. Errors
                    // inside the private overload are reported by that overload and do not skip
                    // this line.
                    Program.Settings.DeleteValue("V6MigrationDelayedDeletion");
                });
            }
        }

        /// <summary>
        /// Deletes the known legacy files and then recreates main.dat. Any exception is shown to
        /// the user in an error box and is not rethrown.
        /// </summary>
        private static void RemoveV6Database(string dbLocation)
        {
            try
            {
                DeleteV6Files(dbLocation);
                // The new main.dat carries schema version 777, which IsV6Installed rejects, so the
                // folder no longer counts as an installed legacy store.
                CreateV6MainDat(dbLocation);
            }
            catch (Exception ex)
            {
                Common.UI.MessageBox.Show(null, string.Format(Resources.Importers.Version6.ThereHasBeenAProblem, BrandingUtils.BrandName, ex.Message), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Time at which the user is reminded again about removing the legacy data. It is stored as
        /// a long through DateTime.ToBinary and read back with DateTime.FromBinary.
        /// </summary>
        public static DateTime V6DeletionReminder
        {
            get
            {
                return DateTime.FromBinary(Program.Settings.V6MigrationDelayedDeletion);
            }
            set
            {
                Program.Settings.V6MigrationDelayedDeletion = value.ToBinary();
            }
        }

        public static string V6MigrationLocation => Program.Settings.V6MigrationDatabaseLocation;

        /// <summary>
        /// Shows the two-button removal question on the UI thread and blocks until it is answered.
        /// Only the button with id 101 returns true; any other way of closing keeps the data.
        /// </summary>
        private bool AskV6Removal()
        {
            bool remove = false;

            // The dialog has to run on the UI thread, so the answer is passed out through the
            // captured local remove.
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, delegate ()
            {
                var dialog = new TaskDialog
                {
                    DefaultButton = (int)DialogResult.Yes,
                    VerificationFlagChecked = false,
                    MainInstruction = string.Format(Resources.Importers.Version6.RemovePreviousVersionsDatabase, BrandingUtils.BrandName),
                    MainIcon = MessageBoxIcon.Question,
                    WindowTitle = BrandingUtils.BrandName,
                    Content = Resources.Importers.Version6.ImportFromThePreviousVersion,
                    Buttons = new TaskDialogButton[]
                    {
                        new TaskDialogButton(100, Resources.Importers.Version6.KeepForNow),
                        new TaskDialogButton(101, Resources.Importers.Version6.Remove)
                    }
                };
                // Ids 100 and 101 are the custom buttons declared just above, and Show returns the
                // id of the button pressed.
                if (dialog.Show(owner) == 101)
                {
                    remove = true;
                }
            });
            return remove;
        }

        /// <summary>
        /// A selectable entry in the account list shown to the user. SetSelectedAccountsForImport
        /// casts the chosen objects back to this type and uses Id, and Address together with
        /// DisplayName, to match them.
        /// </summary>
        public class LegacyAccount
        {
            public string Id { get; private set; }
            public string DisplayName { get; private set; }
            public string Address { get; private set; }

            public LegacyAccount(string id, string displayName, string address)
            {
                Id = id;
                DisplayName = displayName;
                Address = address;
            }
        }

        /// <summary>
        /// True only when FindDbLocation finds a folder and the main.dat in it has a supported
        /// schema version.
        /// </summary>
        public static bool IsV6Installed()
        {
            var dbLocation = FindDbLocation();
            return dbLocation != null && IsV6Installed(dbLocation);
        }

        /// <summary>
        /// Opens the store read-only and accepts schema versions from 288 up to, but not including,
        /// 777. Only DbException is caught and turned into false; any other exception reaches the
        /// caller.
        /// </summary>
        public static bool IsV6Installed(string path)
        {
            try
            {
                using (var dataStore = new DataStore(path, DataStoreOptions.ReadOnly))
                {
                    using (var indexFile = dataStore.GetConnection("main.dat", false))
                    {
                        using (var command = indexFile.CreateCommand())
                        {
                            command.CommandText = "pragma user_version;";
                            var databaseVersion = (int)(long)command.ExecuteScalar();
                            // CreateV6MainDat writes exactly 777, so a folder whose data was
                            // already removed fails this check.
                            if (databaseVersion < 288 /*minimum database version supported*/ ||
                                databaseVersion >= 777)
                            {
                                return false;
                            }
                        } 
                    }
                    return true;
                }
            }
            catch (DbException)
            {
                // An unreadable or non-database main.dat makes the folder count as not installed
                // instead of failing the caller.
                return false;
            }
        }

        public static string GetV6DatabaseLocation()
        {
            return FindDbLocation();
        }

        /// <summary>
        /// Lazily yields the legacy top-level accounts followed by two virtual entries, one for
        /// local folders and one for the archive. Nothing runs, including the password prompt,
        /// until the caller starts enumerating.
        /// </summary>
        public IEnumerable<LegacyAccount> GetV6Accounts()
        {
            using (var dataStore = new DataStore(dbLocation, DataStoreOptions.ReadOnly))
            {
                // Passing false skips the "really cancel?" question, so cancelling the password
                // dialog ends the enumeration with OperationCanceledException.
                if (!VerifyPasswordProtection(dataStore, false))
                {
                    throw new OperationCanceledException();
                }

                // Reads the Accounts table of main.dat as key/value pairs, where the key is the
                // account id and the value is the serialized configuration.
                var accountStore = new RenriVel.Storage.Data.KeyValueStore(dataStore, "main.dat", "Accounts", "id", "data", -1);

                // Only accounts with no binding parent are offered. Bound accounts are imported
                // with their parent by ImportAccountTree.
                foreach (var account in GetAccounts(accountStore).Where(a => a.BindingConfigurationUID == null /*unbound accounts only*/))
                {
                    // Address is set only for legacy mail configurations.
                    // SetSelectedAccountsForImport uses it to match skipped accounts with existing
                    // ones.
                    yield return new LegacyAccount(account.id, account.AccountName, (account as Version6.Accounts.MailAccountConfiguration)?.Address);
                }
                // virtual local folders account

                yield return new LegacyAccount(LocalFoldersId, Resources.Importers.Version6.LocalFolders, null);

                // virtual archive account

                yield return new LegacyAccount(ArchiveId, Resources.Importers.Version6.Archive, null);

                accountStore.Dispose(false);
                accountStore = null;
            }
        }

        /// <summary>
        /// All legacy database files that DeleteV6Files removes. Each name is combined with every
        /// suffix below, giving 19 × 3 = 57 candidate paths.
        /// </summary>
        private static readonly string[] v6DatabaseFiles =
        {
            "attachments.dat",
            "category_index.dat",
            "certificate_index.dat",
            "contact_data.dat",
            "contact_index.dat",
            "event_data.dat",
            "event_index.dat",
            "folders.dat",
            "im_data.dat",
            "mail_data.dat",
            "mail_fti.dat",
            "mail_index.dat",
            "main.dat",
            "privacylists.dat",
            "security_index.dat",
            "task_data.dat",
            "task_index.dat",
            "telemetry.dat",
            "timezones.dat",
        };

        /// <summary>
        /// The empty suffix is the database file itself, and "-shm" and "-wal" are the
        /// shared-memory and write-ahead-log files that SQLite keeps next to it.
        /// </summary>
        private static readonly string[] v6DatabaseFileSuffixes =
        {
            "",
            "-shm",
            "-wal"
        };

        /// <summary>
        /// Deletes every listed legacy file that exists. It throws ArgumentException when the
        /// folder itself is missing, and that message is what the caller shows.
        /// </summary>
        private static void DeleteV6Files(string dbLocation)
        {
            if (!Directory.Exists(dbLocation))
            {
                throw new ArgumentException(Resources.Importers.Version6.DirectoryNoLongerExists);
            }

            foreach (var file in v6DatabaseFiles)
            {
                foreach (var fileSuffix in v6DatabaseFileSuffixes)
                {
                    // IOException and UnauthorizedAccessException are swallowed per file, so a
                    // file that is locked or protected does not stop the remaining deletions.
                    try
                    {
                        var fileName = Path.Combine(dbLocation, file + fileSuffix);
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                    }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }
        }

        /// <summary>
        /// Recreates main.dat through a writable DataStore and stamps it with the marker version
        /// that IsV6Installed treats as not installed.
        /// </summary>
        private static void CreateV6MainDat(string dbLocation)
        {
            using (var dataStore = new DataStore(dbLocation, DataStoreOptions.None))
            {
                using (var mainFile = dataStore.GetConnection("main.dat", false))
                {
                    using (var command = mainFile.CreateCommand())
                    {
                        // Any value of 777 or above fails IsV6Installed, so this later makes
                        // FindDbLocation's result count as not installed.
                        command.CommandText = "pragma user_version=777;";
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Try to find v6 data by checking default path or path in config file.
        /// </summary>
        /// <returns>Path if data found, null otherwise.</returns>
        private static string FindDbLocation()
        {
            // Default location: a folder named after the brand under the roaming application data
            // folder. It must exist even when settings.xml points somewhere else, because
            // settings.xml is read from this folder.
            string dbLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), BrandingUtils.BrandName);

            if (!Directory.Exists(dbLocation))
            {
                return null;
            }

            var config = Path.Combine(dbLocation, @"settings.xml");
            if (File.Exists(config))
            {
                XmlDocument dc = new XmlDocument();
                using (var stream = File.Open(config, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    dc.Load(stream);
                }
                // A non-empty configuration/DBLocation element replaces the default path
                // completely. If that path does not exist, the result is null and there is no
                // fallback to the default.
                var dblocationNode = dc.SelectSingleNode(@"configuration/DBLocation");
                if (dblocationNode != null && !string.IsNullOrEmpty(dblocationNode.InnerText))
                {
                    dbLocation = dblocationNode.InnerText;
                    if (!Directory.Exists(dbLocation))
                    {
                        return null;
                    }
                }
            }

            // Check if directory contains data
            if (!File.Exists(Path.Combine(dbLocation, "main.dat")))
            {
                return null;
            }

            return dbLocation;
        }

        /// <summary>
        /// Returns every account configuration in the store that can be deserialized and is not
        /// marked deleted. Entries that fail to deserialize are skipped without notice, so a
        /// damaged entry shrinks the list instead of failing the import.
        /// </summary>
        private static IEnumerable<Accounts.AccountConfiguration> GetAccounts(RenriVel.Storage.Data.KeyValueStore accountStore)
        {
            var accounts = new List<Version6.Accounts.AccountConfiguration>();
            foreach (var kvp in accountStore.GetAllValues(false))
            {

                try
                {
                    Version6.Accounts.AccountConfiguration account = null;
                    // AccountSerializationBinder decides which types the serialized stream may
                    // bind to. Each configuration is stored as a BinaryFormatter blob.
                    BinaryFormatter deserializer = new BinaryFormatter();
                    deserializer.Binder = new AccountSerializationBinder();
                    account = (Version6.Accounts.AccountConfiguration)deserializer.Deserialize(new MemoryStream((byte[])kvp.Value));
                    // Accounts marked Deleted are dropped here, so neither counting nor import
                    // ever sees them.
                    if (!account.Deleted)
                    {
                        // The id is taken from the table key and not from the blob, so later
                        // lookups by id match the Accounts table.
                        account.id = kvp.Key;
                        accounts.Add(account);
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return accounts;
        }

        /// <summary>
        /// When bodies are not being copied, any item that had reached at least BodyDownloaded gets
        /// MarkForDownload, so its body can be fetched again. Items below that state are left
        /// unchanged.
        /// </summary>
        private static IMailRepositoryItem UpdateMarkForDownload(IMailRepositoryItem item, bool copyMailContent)
        {
            if (!copyMailContent && item.DownloadState >= RenriVel.Storage.Mail.MailDownloadState.BodyDownloaded)
            {
                item.Flags |= RenriVel.Storage.MailFlags.MarkForDownload;
            }
            return item;
        }

        /// <summary>
        /// Points the item at its target folder. With new ids the target folders were given new
        /// oids, so a pending move, which names a legacy folder id, is dropped.
        /// </summary>
        private static T UpdateFolderId<T>(T item, Func<ulong, ulong> folderIdMap, bool newIds) where T : IRepositoryItemWithFolder
        {
            item.FolderId = folderIdMap(item.FolderId);
            if (newIds)
            {
                item.MoveFolderId = 0;
            }

            return item;
        }

        /// <summary>
        /// Replaces a numeric legacy account id with the mapped GUID string. Ids that do not parse
        /// as ulong are left as they are.
        /// </summary>
        private static IMailRepositoryItem UpdateAccountId(IMailRepositoryItem item, IdToGuidMap accountMap)
        {
            if (ulong.TryParse(item.AccountId, out ulong legacyId))
            {
                item.AccountId = accountMap.GetGuid(legacyId);
            }

            return item;
        }

        /// <summary>
        /// This copies folders, mails, events, tasks, and contacts for a single account
        /// </summary>
        /// <param name="sourceDataStore">V6 data store</param>
        /// <param name="itemRepositories">Account data objects</param>
        /// <param name="folderIds">Folders to import</param>
        /// <param name="folderIdMap">Legacy id to new id mapping</param>
        /// <param name="newIds">True if item has new ids, false if ids are the same as in V6</param>
        /// <param name="copyMailContent">Whether to retain mail body</param>
        /// <param name="accountMap">Legacy account id to id map</param>
        private void CopyAccountItems(DataStore sourceDataStore, IItemRepositories itemRepositories,
            IReadOnlyCollection<ulong> folderIds, Func<ulong, ulong> folderIdMap, bool newIds, bool copyMailContent, IdToGuidMap accountMap, ProgressInfo info)
        {
            if (itemRepositories.MailRepository != null)
            {
                using (var mails = new DbMailRepository(sourceDataStore, copyMailContent))
                {
                    // Mails are grouped with a count limit of 50 and a limit of 1000000 on the
                    // summed m.Size.
                    foreach (var chunk in mails.Find(new FolderIdQuery(folderIds)).ChunkWithSize(50, m => m.Size, 1000000))
                    {
                        info.CancellationToken.ThrowIfCancellationRequested();
                        if (!CheckFreeSpace()) // every batch because if we don't have space, it could get much worse
                        {
                            throw new OperationCanceledException();
                        }
                        // One EventScope per batch groups the events raised by that batch's
                        // insert.
                        using (var scope = new EventScope())
                        {
                            // Each mail is moved to its mapped folder first, then flagged for
                            // download if needed, then gets its account GUID. The number of items
                            // Add returns is what counts toward progress.
                            info.DeltaImportedItems += (ulong)itemRepositories.MailRepository.Add(scope, chunk.Select(i => UpdateAccountId(UpdateMarkForDownload(UpdateFolderId(i, folderIdMap, newIds), copyMailContent), accountMap))).Count();
                        }
                        info.UpdateProgress();
                    }
                }
            }

            // Contacts should be imported before events and tasks because if some event or task references an attachment,
            // attachment contents from the event or task will take precedence over the one in contacts.

            if (itemRepositories.ContactRepository != null)
            {
                // Maps legacy contact oids to the oids given by the target, so that attachments,
                // which point to their owner by legacy oid, can be re-pointed.
                var oidMap = new Dictionary<ulong, ulong>();
                using (var attachments = new DbAttachmentRepository(sourceDataStore))
                using (var contacts = new DbContactRepository(sourceDataStore))
                {
                    foreach (var chunk in contacts.Find(new FolderIdQuery(folderIds)).Chunk(50))
                    {
                        info.CancellationToken.ThrowIfCancellationRequested();
                        if (!CheckFreeSpace()) // every batch because if we don't have space, it could get much worse
                        {
                            throw new OperationCanceledException();
                        }
                        using (var scope = new EventScope())
                        {
                            int i = 0;
                            // The pairing loop below depends on Add returning the added contacts
                            // in the same order as chunk, because the i-th result is matched with
                            // chunk[i].
                            var addedContacts = itemRepositories.ContactRepository.Add(scope, chunk.Select(i => UpdateFolderId(i, folderIdMap, newIds)));
                            foreach (var c in addedContacts)
                            {
                                oidMap[chunk[i++].Oid] = c.Oid;
                            }
                            // Only attachments of the contacts in this batch are fetched, keyed by
                            // legacy oid, and UpdateItemId gives each one the new owner oid from
                            // oidMap.
                            itemRepositories.AttachmentRepository.Add(scope, attachments.Find(new AttachmentItemIdQuery(oidMap.Keys.ToArray(), RenriVel.Storage.Attachment.AttachmentsItemType.Contact)).Select(a => ((DbAttachmentRepositoryItem)a).UpdateItemId(oidMap[a.AttachmentsItemOid])));
                            info.DeltaImportedItems += (ulong)addedContacts.Count();
                        }
                        // The map is emptied after each batch, so the attachment query of the next
                        // batch covers only that batch's contacts.
                        oidMap.Clear();
                        info.UpdateProgress();
                    }
                }
            }

            // Event and Task repositories must be present at the same time because they can reference each other (event recurrence - task)

            if (itemRepositories.EventRepository != null && itemRepositories.TaskRepository != null)
            {
                // Unlike the contact map, this map is not cleared between batches. An override
                // added in a later batch can therefore still find the new oid of a parent added
                // earlier.
                var oidMap = new Dictionary<ulong, ulong>();
                // Records, for each legacy override item, the legacy oid of its parent. The parent
                // link cannot be set at insert time because the parent's new oid is not known yet.
                var parentIdMap = new Dictionary<ulong, ulong>();
                using (var attachments = new DbAttachmentRepository(sourceDataStore))
                using (var timeZones = new DbTimeZoneRepository(sourceDataStore, string.Empty))
                using (var events = new DbScheduleRepository(sourceDataStore, timeZones, "event_index", "event_data", "EventItems", "EventItemContents", "EventAttendees", 16384ul))
                {
                    foreach (var chunk in events.Find(new FolderIdQuery(folderIds)).Chunk(50))
                    {
                        info.CancellationToken.ThrowIfCancellationRequested();
                        if (!CheckFreeSpace()) // every batch because if we don't have space, it could get much worse
                        {
                            throw new OperationCanceledException();
                        }
                        using (var scope = new EventScope())
                        {
                            var addParentIds = new List<IScheduleRepositoryItem>();
                            int i = 0;
                            // An item with a parent is inserted detached: parent 0, type 0 and an
                            // empty recurrence. Its real parent and type are filled in after
                            // insert by the Modify call below.
                            var addedEvents = itemRepositories.EventRepository.Add(scope, chunk.Select(i =>
                            {
                                var item = UpdateFolderId(i, folderIdMap, newIds);
                                if (i.ParentItem != 0)
                                {
                                    parentIdMap[i.Oid] = i.ParentItem;
                                    item.ParentItem = 0;
                                    item.Type = 0;
                                    if (item is ScheduleRepositoryItem schedule)
                                    {
                                        schedule.Recurrence = new RepositoryRecurrenceRule();
                                    }
                                }
                                return item;
                            }));
                            foreach (var e in addedEvents)
                            {
                                var legacyOid = chunk[i++].Oid;
                                oidMap[legacyOid] = e.Oid;
                                if (parentIdMap.ContainsKey(legacyOid))
                                {
                                    // The lookup indexes oidMap directly, so the parent must have
                                    // been added in this batch or an earlier one, or a
                                    // KeyNotFoundException is thrown.
                                    e.ParentItem = oidMap[parentIdMap[legacyOid]];
                                    e.Type = RenriVel.Schedule.Recurrence.RecurringItemType.Overridden;
                                    addParentIds.Add(e);
                                }
                            }
                            // Only the "parent" and "type" fields are rewritten, and only for the
                            // overrides of this batch.
                            itemRepositories.EventRepository.Modify(scope, addParentIds, new string[] { "parent", "type" });
                            itemRepositories.AttachmentRepository.Add(scope, attachments.Find(new AttachmentItemIdQuery(oidMap.Keys.ToArray(), RenriVel.Storage.Attachment.AttachmentsItemType.Event)).Select(a => ((DbAttachmentRepositoryItem)a).UpdateItemId(oidMap[a.AttachmentsItemOid])));
                            info.DeltaImportedItems += (ulong)addedEvents.Count();
                        }
                        info.UpdateProgress();
                    }
                    // Both maps are emptied before tasks because event and task oids come from
                    // separate tables and would otherwise mix.
                    oidMap.Clear();
                    parentIdMap.Clear();
                    // Tasks follow the same steps as events: detached insert, parent re-link, and
                    // attachment copy with the Task attachment type. They share the time-zone
                    // repository opened for events.
                    using (var tasks2 = new DbScheduleRepository(sourceDataStore, timeZones, "task_index", "task_data", "TaskItems", "TaskItemContents", "TaskAttendees", 8192ul))
                    {

                        foreach (var chunk in tasks2.Find(new FolderIdQuery(folderIds)).Chunk(50))
                        {
                            info.CancellationToken.ThrowIfCancellationRequested();
                            if (!CheckFreeSpace()) // every batch because if we don't have space, it could get much worse
                            {
                                throw new OperationCanceledException();
                            }
                            using (var scope = new EventScope())
                            {
                                var addParentIds = new List<IScheduleRepositoryItem>();
                                int i = 0;
                                var addedTasks = itemRepositories.TaskRepository.Add(scope, chunk.Select(i =>
                                {
                                    var item = UpdateFolderId(i, folderIdMap, newIds);
                                    if (i.ParentItem != 0)
                                    {
                                        parentIdMap[i.Oid] = i.ParentItem;
                                        item.ParentItem = 0;
                                        item.Type = 0;
                                        if (item is ScheduleRepositoryItem schedule)
                                        {
                                            schedule.Recurrence = new RepositoryRecurrenceRule();
                                        }
                                    }
                                    return item;
                                }));
                                foreach (var t in addedTasks)
                                {
                                    var legacyOid = chunk[i++].Oid;
                                    oidMap[legacyOid] = t.Oid;
                                    if (parentIdMap.ContainsKey(legacyOid))
                                    {
                                        t.ParentItem = oidMap[parentIdMap[legacyOid]];
                                        t.Type = RenriVel.Schedule.Recurrence.RecurringItemType.Overridden;
                                        addParentIds.Add(t);
                                    }
                                }
                                itemRepositories.TaskRepository.Modify(scope, addParentIds, new string[] { "parent", "type" });
                                itemRepositories.AttachmentRepository.Add(scope, attachments.Find(new AttachmentItemIdQuery(oidMap.Keys.ToArray(), RenriVel.Storage.Attachment.AttachmentsItemType.Task)).Select(a => ((DbAttachmentRepositoryItem)a).UpdateItemId(oidMap[a.AttachmentsItemOid])));
                                info.DeltaImportedItems += (ulong)addedTasks.Count();
                            }
                            info.UpdateProgress();
                        }
                    }
                    // Clears the task maps before the repositories are disposed when the using
                    // block ends.
                    oidMap.Clear();
                    parentIdMap.Clear();
                }
            }
        }

        /// <summary>
        /// Recursively counts the items that ImportAccountTree will copy for one legacy account and
        /// all accounts bound to it. It stores each account's own count in itemCounts and returns
        /// the sum for the whole tree.
        /// </summary>
        private ulong CountAccountItems(DataStore sourceDataStore, Version6.Accounts.AccountConfiguration legacyAccountConfiguration, IDictionary<string, Version6.Accounts.AccountConfiguration> idToLegacyAccountConfigurations, Dictionary<Version6.Accounts.AccountConfiguration, ulong> itemCounts, bool skipEmailImport)
        {
            ulong count = 0;
            using (var folders = new DbFolderRepository(sourceDataStore))
            {
                ulong localFolderCount = 0;
                // The skip flag is inherited by bound accounts through the recursive call, and
                // each account can also turn it on for itself.
                skipEmailImport |= IsGmailOrOutlookCom(legacyAccountConfiguration);
                var isMailSync = legacyAccountConfiguration is Version6.Accounts.AirSyncAccountConfiguration || legacyAccountConfiguration is Version6.Accounts.ImapAccountConfiguration;
                // When email import is skipped, AirSync and IMAP accounts contribute 0. Other
                // account types are still counted, matching what ImportAccountTree copies.
                if (!skipEmailImport || !isMailSync)
                {
                    // An account's folders live under the path "/ACCOUNT:" followed by its id. The
                    // account folder itself plus every path that starts with it and its delimiter
                    // are counted, 50 folder ids per count query.
                    var accountFolder = folders.Find(new FolderPathQuery("/ACCOUNT:" + legacyAccountConfiguration.id)).FirstOrDefault();
                    if (accountFolder != null)
                    {
                        foreach (var chunk in folders.Find(new FolderPathQuery(accountFolder.Path + accountFolder.Delimiter, true)).Union(new[] { accountFolder }).Chunk(50))
                        {
                            var folderIds = chunk.Select(f => f.Oid).ToArray();
                            localFolderCount += CountItems(sourceDataStore, folderIds);
                        }
                    }

                    // Chat accounts also count their IM messages, which are looked up by account
                    // id and not by folder.
                    if (legacyAccountConfiguration is Version6.Accounts.JabberAccountConfiguration)
                    {
                        using (var ims = new DbIMMessageRepository(sourceDataStore))
                        {
                            localFolderCount += ims.GetCount(new AccountIdQuery(legacyAccountConfiguration.id));
                        }
                    }
                }

                // This entry holds only the account's own folders. ImportAccountTree credits it
                // when that account's tree finishes, and the bound accounts get their own entries
                // through the recursion.
                itemCounts[legacyAccountConfiguration] = localFolderCount;
                count += localFolderCount;

                // Bound accounts are found by a BindingConfigurationUID equal to this account's
                // legacy id, the same rule ImportAccountTree uses.
                foreach (var account in idToLegacyAccountConfigurations.Values.Where(a => a.BindingConfigurationUID == legacyAccountConfiguration.id).ToList())
                {
                    count += CountAccountItems(sourceDataStore, account, idToLegacyAccountConfigurations, itemCounts, skipEmailImport);
                }
            }
            return count;
        }

        /// <summary>
        /// Counts mails, contacts, events and tasks in every folder under "/Local Folders/", in
        /// groups of 50 folder ids.
        /// </summary>
        private ulong CountLocalFoldersItems(DataStore sourceDataStore)
        {
            ulong localFolderCount = 0;
            using (var folders = new DbFolderRepository(sourceDataStore))
            {
                foreach (var folderChunk in folders.Find(new FolderPathQuery("/Local Folders/", true)).Chunk(50))
                {
                    var folderIds = folderChunk.Select(f => f.Oid).ToArray();
                    localFolderCount += CountItems(sourceDataStore, folderIds);
                }
            }

            return localFolderCount;
        }

        /// <summary>
        /// Same as CountLocalFoldersItems but for the "/Archive/" tree.
        /// </summary>
        private ulong CountArchiveItems(DataStore sourceDataStore)
        {
            ulong localFolderCount = 0;
            using (var folders = new DbFolderRepository(sourceDataStore))
            {
                foreach (var folderChunk in folders.Find(new FolderPathQuery("/Archive/", true)).Chunk(50))
                {
                    var folderIds = folderChunk.Select(f => f.Oid).ToArray();
                    localFolderCount += CountItems(sourceDataStore, folderIds);
                }
            }

            return localFolderCount;
        }

        /// <summary>
        /// Sums the mail, contact, event and task counts of the given folders. IM messages are not
        /// included here; CountAccountItems adds them separately.
        /// </summary>
        private ulong CountItems(DataStore sourceDataStore, IReadOnlyCollection<ulong> folderIds)
        {
            ulong localFolderCount = 0;
            using (var timeZones = new DbTimeZoneRepository(sourceDataStore, string.Empty))
            {
                using (var mails = new DbMailRepository(sourceDataStore, false))
                {
                    localFolderCount += mails.GetCount(new FolderIdQuery(folderIds));
                }
                using (var contacts = new DbContactRepository(sourceDataStore))
                {
                    localFolderCount += contacts.GetCount(new FolderIdQuery(folderIds));
                }
                using (var events = new DbScheduleRepository(sourceDataStore, timeZones, "event_index", "event_data", "EventItems", "EventItemContents", "EventAttendees", 16384ul))
                {
                    localFolderCount += events.GetCount(new FolderIdQuery(folderIds));
                }
                using (var tasks = new DbScheduleRepository(sourceDataStore, timeZones, "task_index", "task_data", "TaskItems", "TaskItemContents", "TaskAttendees", 8192ul))
                {
                    localFolderCount += tasks.GetCount(new FolderIdQuery(folderIds));
                }
                return localFolderCount;
            }
        }

        /// <summary>
        /// Copies one legacy account's folder tree into the repositories at accountPath, and, when
        /// copyItems is set, the items in those folders. It may ask whether bodies of
        /// offline-synchronized folders should be migrated, and it splits folders by the answer.
        /// </summary>
        private void CopyAccountData(DataStore sourceDataStore, string legacyAccountName, string legacyAccountId, DataStore targetDataStore, string accountPath, AccountType accountType, bool copyMailContent, bool copyItems, IdToGuidMap accountMap, ProgressInfo info)
        {
            // A per-account copy of the remembered answer. A null value means the question has not
            // been answered and saved as default, so it is asked once for this account.
            var persistedCopyMailContentForOfflineLocal = persistedCopyMailContentForOffline;
            var targetRepositories = new ItemRepositories(targetDataStore, mailClassifier, null, accountPath, accountType, null, null);
            try
            {
                var unsafeFolders = new List<ulong>();
                var safeFolders = new List<ulong>();
                // Chooses which folder types the target account keeps. For example, a Mail-only
                // account gives Mail|Contact, and a Calendar+Chat account gives Schedule|Chat.
                var itemType = (accountType.HasFlag(AccountType.Mail) || accountType.HasFlag(AccountType.Contact) ? ItemType.Mail | ItemType.Contact : ItemType.None) |
                               (accountType.HasFlag(AccountType.Calendar) ? ItemType.Schedule : ItemType.None) |
                               (accountType.HasFlag(AccountType.Chat) ? ItemType.Chat : ItemType.None);
                using (var folders = new DbFolderRepository(sourceDataStore))
                {
                    // The legacy account folder itself is not added. Its direct children are
                    // attached to the target's base folder, oid 1, and its own settings are copied
                    // onto that base folder further below.
                    var accountFolder = folders.Find(new FolderPathQuery("/ACCOUNT:" + legacyAccountId)).FirstOrDefault();
                    if (accountFolder != null)
                    {
                        // An account folder set for offline synchronization triggers the
                        // account-wide question, and only when content is not already being
                        // copied, no answer exists yet, and items are being copied.
                        if (GetFolderSynchronizationMode(accountFolder) != OfflineSynchronizationMode.None && !copyMailContent && persistedCopyMailContentForOfflineLocal == null && copyItems)
                        {
                            persistedCopyMailContentForOfflineLocal = AskCopyOfflineFolderMailContent(true, legacyAccountName, out var saveAsDefault);

                            if (saveAsDefault)
                            {
                                persistedCopyMailContentForOffline = persistedCopyMailContentForOfflineLocal;
                            }
                        }

                        // Only descendants are queried, using the account folder's path plus its
                        // delimiter as a prefix.
                        foreach (var chunk in folders.Find(new FolderPathQuery(accountFolder.Path + accountFolder.Delimiter, true)).Chunk(50))
                        {
                            info.CancellationToken.ThrowIfCancellationRequested();
                            if (!CheckFreeSpace())
                            {
                                throw new OperationCanceledException();
                            }
                            var toAdd = new List<IFolder>();
                            foreach (var f in chunk)
                            {
                                // Children of the account folder become children of the target
                                // base folder.
                                if (f.ParentFolderId == accountFolder.Oid)
                                {
                                    f.ParentFolderId = 1; // base folder
                                }

                                if (f.Properties.TryGetValue("type", out object fType))
                                {
                                    var folderType = (ItemType)(long)fType;
                                    // With itemType Mail|Contact, a Schedule folder shares no bit
                                    // and is skipped, while an untyped folder with type 0 is kept.
                                    if ((folderType & itemType) == 0 && folderType != 0)
                                    {   // Account deleted its type but folders remained
                                        continue;
                                    }
                                    // Bits outside itemType are removed. For example, a
                                    // Mail|Schedule folder in a Mail|Contact account is stored as
                                    // Mail.
                                    if ((folderType & ~itemType) != 0)
                                    {   // Account switched type from mail+contacts to mail only
                                        f.Properties["type"] = folderType & itemType;
                                    }
                                }

                                // The per-folder question is asked only while no answer exists for
                                // this account, so at most one question is shown per account
                                // across all its folders.
                                if (GetFolderSynchronizationMode(f) != OfflineSynchronizationMode.None && !copyMailContent && persistedCopyMailContentForOfflineLocal == null && copyItems)
                                {
                                    persistedCopyMailContentForOfflineLocal = AskCopyOfflineFolderMailContent(false, legacyAccountName, out var saveAsDefault);

                                    if (saveAsDefault)
                                    {
                                        persistedCopyMailContentForOffline = persistedCopyMailContentForOfflineLocal;
                                    }
                                }

                                // Folders whose bodies are kept go to safeFolders. All others go
                                // to unsafeFolders, whose mails are copied without bodies and
                                // marked for download.
                                if (copyMailContent || (persistedCopyMailContentForOfflineLocal.HasValue && persistedCopyMailContentForOfflineLocal.Value))
                                {
                                    safeFolders.Add(f.Oid);
                                } else
                                {
                                    unsafeFolders.Add(f.Oid);
                                }

                                toAdd.Add(f);
                            }

                            using (var scope = new EventScope())
                            {
                                // The folders are added as they are, and their oids stay the same.
                                // That is why the item copy below can use an identity folder map.
                                targetRepositories.FolderRepository.Add(scope, toAdd);
                            }
                        }

                        // Oid 1 is the target's base folder, which takes the settings and
                        // properties of the legacy account folder.
                        var baseFolder = targetRepositories.FolderRepository.FindByOid(1);
                        baseFolder.ContentVersionId = accountFolder.ContentVersionId;
                        baseFolder.Delimiter = accountFolder.Delimiter;
                        baseFolder.Flags = accountFolder.Flags;
                        baseFolder.SynchronizationFlags = accountFolder.SynchronizationFlags;
                        baseFolder.UniqueId = accountFolder.UniqueId;
                        baseFolder.VersionId = accountFolder.VersionId;
                        foreach (var kvp in accountFolder.Properties)
                        {
                            baseFolder.Properties.Add(kvp);
                        }

                        using (var scope = new EventScope())
                        {
                            // Only the listed fields are written, so the rest of the base folder
                            // is left as the target created it.
                            targetRepositories.FolderRepository.ModifyItem(scope, baseFolder, new string[]
                            {
                                "contentVersionId",
                                "delimiter",
                                "flags",
                                "syncFlags",
                                "uniqueId",
                                "versionId",
                                "properties"
                            });
                        }
                    }
                }

                if (copyItems)
                {
                    // Folder oids are passed through unchanged and newIds is false, so pending
                    // moves are kept. The first call copies bodies and the second does not.
                    CopyAccountItems(sourceDataStore, targetRepositories, safeFolders, i => i, false, true, accountMap, info);
                    CopyAccountItems(sourceDataStore, targetRepositories, unsafeFolders, i => i, false, false, accountMap, info);
                }
            }
            finally
            {
                // The target repositories are closed whether or not copying failed or was
                // cancelled.
                targetRepositories?.Close();
            }
        }

        /// <summary>
        /// Reads the folder's offline mode from its property bag. A missing property means None,
        /// and any numeric type is accepted through Convert.ToInt32.
        /// </summary>
        private static OfflineSynchronizationMode GetFolderSynchronizationMode(IFolder folder)
        {
            if (folder.Properties.TryGetValue("offlineSynchronizationMode", out var syncMode))
            {
                return (OfflineSynchronizationMode)Convert.ToInt32(syncMode);
            }
            return OfflineSynchronizationMode.None;
        }

        /// <summary>
        /// Asks on the UI thread whether bodies of offline folders should be migrated. It returns
        /// true only for Yes and reports the "do not ask again" checkbox through persistChoice.
        /// </summary>
        private bool AskCopyOfflineFolderMailContent(bool wholeAccount, string legacyAccountName, out bool persistChoice)
        {
            var persistChoiceLocal = false;
            var retVal = false;
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, delegate ()
            {
                var dialog = new TaskDialog
                {
                    DefaultButton = (int)DialogResult.Yes,
                    VerificationFlagChecked = false,
                    MainInstruction = Resources.Importers.Version6.DoYouWantToMigrate,
                    Content = wholeAccount ? string.Format(Resources.Importers.Version6.YouHaveSetAccount, legacyAccountName) : string.Format(Resources.Importers.Version6.YouHaveSetFolder, legacyAccountName),
                    VerificationText = Resources.Importers.Version6.DoNotAskMeAgainDuringMigration,
                    MainIcon = MessageBoxIcon.Question,
                    WindowTitle = BrandingUtils.BrandName,
                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No
                };

                // The result is read as a DialogResult because the dialog uses only the common Yes
                // and No buttons.
                var resultLocal = (DialogResult)dialog.Show(owner);
                if (dialog.VerificationFlagChecked)
                {
                    persistChoiceLocal = true;
                }
                if (resultLocal == DialogResult.Yes)
                {
                    retVal = true;
                }
            });

            persistChoice = persistChoiceLocal;
            return retVal;
        }

        /// <summary>
        /// Copies the POP3 UID list of one legacy account from main.dat into the uids.dat file of
        /// the target account, keeping uid and received time.
        /// </summary>
        private static void CopyPop3AccountUids(DataStore sourceDataStore, string legacyAccountId, DataStore targetDataStore, string accountPath)
        {
            using (var targetMain = targetDataStore.GetConnection(System.IO.Path.Combine(accountPath, "uids.dat"), false))
            {
                // All inserts run in one transaction on the target, so the list appears as a whole
                // only after Commit.
                using (var targetMainTransaction = targetMain.BeginTransaction())
                {
                    using (var sourceMain = sourceDataStore.GetConnection("main.dat", false))
                    {
                        using (var create = targetMain.CreateCommand())
                        {
                            // IF NOT EXISTS lets the copy run against a uids.dat that already has
                            // the table.
                            create.CommandText = "CREATE TABLE IF NOT EXISTS \"AccountUIDs\" (\"uid\" VARCHAR(1024), \"received\" TIMESTAMP);";
                            create.ExecuteNonQuery();
                        }

                        using (var select = sourceMain.CreateCommand())
                        {
                            using (var insert = targetMain.CreateCommand())
                            {
                                select.CommandText = "SELECT \"uid\", \"received\" FROM \"AccountUIDs\" WHERE \"account\"=@account";
                                var accountParam = select.CreateParameter();
                                accountParam.ParameterName = "@account";
                                // A null id is sent as DBNull. Because an SQL comparison with NULL
                                // is never true, that selects no rows.
                                accountParam.Value = (object)legacyAccountId ?? DBNull.Value;
                                select.Parameters.Add(accountParam);
                                insert.CommandText = "INSERT INTO \"AccountUIDs\" (\"uid\", \"received\") VALUES (@uid, @received)";

                                var uidParam = insert.CreateParameter();
                                uidParam.ParameterName = "@uid";
                                insert.Parameters.Add(uidParam);
                                var receivedParam = insert.CreateParameter();
                                receivedParam.ParameterName = "@received";
                                insert.Parameters.Add(receivedParam);

                                using (var reader = select.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        // The two insert parameters are created once and filled
                                        // again for each source row.
                                        uidParam.Value = reader.GetString(0);
                                        receivedParam.Value = reader.GetDateTime(1);
                                        insert.ExecuteNonQuery();
                                    }
                                }
                            }
                        }

                        // Committed only after the reader has been read to the end. An exception
                        // before this leaves the transaction uncommitted.
                        targetMainTransaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Copies one legacy account's IM messages, looked up by account id, into a Chat-only
        /// repository set at accountPath, in batches of 50.
        /// </summary>
        private void CopyIMAccountData(DataStore sourceDataStore, string legacyAccountId, DataStore targetDataStore, string accountPath, ProgressInfo info)
        {
            var targetRepositories = new ItemRepositories(targetDataStore, mailClassifier, null, accountPath, AccountType.Chat, null, null);
            try
            {
                using (var messages = new DbIMMessageRepository(sourceDataStore))
                {
                    // Each batch checks cancellation and free space first, the same as the other
                    // copy loops.
                    foreach (var chunk in messages.Find(new AccountIdQuery(legacyAccountId)).Chunk(50))
                    {
                        info.CancellationToken.ThrowIfCancellationRequested();
                        if (!CheckFreeSpace()) // every batch because if we don't have space, it could get much worse
                        {
                            throw new OperationCanceledException();
                        }
                        using (var scope = new EventScope())
                        {
                            info.DeltaImportedItems += (ulong)targetRepositories.IMMessageRepository.Add(scope, chunk).Count();
                        }
                        info.UpdateProgress();
                    }
                }
            }
            finally
            {
                targetRepositories.Close();
            }
        }

        /// <summary>
        /// A mail configuration that uses a separate folder tree is treated as Mail only. Otherwise
        /// the configuration's own type decides which folder types are kept.
        /// </summary>
        private AccountType GetAccountType(RenriVel.Accounts.AccountConfiguration accountConfiguration)
        {
            if (accountConfiguration is RenriVel.Accounts.Mail.MailAccountConfiguration && ((RenriVel.Accounts.Mail.MailAccountConfiguration)accountConfiguration).UseSeparateFolderTree)
            {
                return AccountType.Mail;
            }
            return accountConfiguration.AccountType;
        }

        /// <summary>
        /// Copies a single converted account: first its folders and items, then POP3 UIDs or IM
        /// history when both the new and the legacy configuration are of the matching protocol.
        /// </summary>
        private void CopyAccountData(DataStore dataStore, RenriVel.Accounts.AccountConfiguration subAccountConfiguration, Version6.Accounts.AccountConfiguration legacySubAccountConfiguration, string targetPath, IdToGuidMap accountMap, bool copyMailContent, ProgressInfo info)
        {
            var type = GetAccountType(subAccountConfiguration);

            CopyAccountData(dataStore, legacySubAccountConfiguration.AccountName, legacySubAccountConfiguration.id, Program.DataStore, targetPath, type, copyMailContent, true, accountMap, info);
            // Both checks are needed because a legacy configuration can be converted into a
            // configuration of another protocol.
            if (subAccountConfiguration is RenriVel.Protocols.Pop3.Pop3AccountConfiguration && legacySubAccountConfiguration is Version6.Accounts.Pop3AccountConfiguration)
            {
                CopyPop3AccountUids(dataStore, legacySubAccountConfiguration.id, Program.DataStore, targetPath);
            }
            if (subAccountConfiguration is RenriVel.Protocols.Jabber.JabberAccountConfiguration && legacySubAccountConfiguration is Version6.Accounts.JabberAccountConfiguration)
            {
                CopyIMAccountData(dataStore, legacySubAccountConfiguration.id, Program.DataStore, targetPath, info);
            }
        }

        /// <summary>
        /// Rebuilds the folders under prefix inside an existing target account, either local
        /// folders or archive, and then copies their items. The items get new folder oids through
        /// the recorded map.
        /// </summary>
        private void CopyLocalFolderData(DataStore sourceDataStore, IdToGuidMap accountMap, ProgressInfo info, IAccountWithFolder localFoldersAccount, string prefix)
        {
            var targetAccount = new ImportTargetAccount(localFoldersAccount);
            var legacyFolderIdToFolderId = new Dictionary<ulong, ulong>();
            using (var folders = new RenriVel.Import.Version6.Storage.DbFolderRepository(sourceDataStore))
            {
                // Sorting by path puts a parent before its children, because a path sorts before
                // any longer path that starts with it.
                foreach (var folder in folders.Find(new FolderPathQuery(prefix, true), new OrderModifier(new SortField("path", SortField.SortOrder.Ascending))).ToList())
                {
                    FolderType type = default;
                    if (folder.Properties.TryGetValue("type", out var ot))
                    {
                        type = (FolderType)(long)ot;
                    }
                    // The first two path segments are dropped. With '/' as delimiter, "/Local
                    // Folders/Inbox/Sub" splits into "", "Local Folders", "Inbox", "Sub", and
                    // "Inbox", "Sub" is passed on.
                    var f = targetAccount.GetTargetFolder(type, folder.Path.Split(folder.Delimiter).Skip(2).ToArray());
                    f.Flags = folder.Flags;
                    if (folder.Properties.TryGetValue("displayName", out ot) && ot is string)
                    {
                        f.dataObject.Properties["displayName"] = ot;
                        f.ItemRepositories.FolderRepository.ModifyItem(f.dataObject, "properties");
                    }
                    // Maps the legacy folder oid to the oid of the target folder, which
                    // CopyAccountItems uses for every item.
                    legacyFolderIdToFolderId[folder.Oid] = f.Oid;
                }
            }

            // Only folders present in the map are copied. newIds is true because the target
            // folders have new oids, so pending moves that name legacy folders are dropped.
            CopyAccountItems(sourceDataStore, localFoldersAccount.ItemRepositories, legacyFolderIdToFolderId.Keys, i => legacyFolderIdToFolderId[i], true, true, accountMap, info);
        }

        /// <summary>
        /// Recreates legacy search folders from their stored queries. It has to run after accounts
        /// exist, because folder references are looked up through the account manager by their
        /// rewritten paths.
        /// </summary>
        private static void CopySearchFolderData(DataStore sourceDataStore, IdToGuidMap accountMap)
        {
            using (var legacyFolders = new DbFolderRepository(sourceDataStore))
            using (var legacyCategories = new DbCategoryRepository(sourceDataStore))
            {
                // The first callback turns a legacy category oid into its name. The second turns a
                // legacy folder oid into a current folder, or null when either lookup fails.
                var converter = new QueryTextConverter(i =>
                {
                    return legacyCategories.FindByOid(i)?.Name;
                }, i =>
                {
                    var folder = legacyFolders.FindByOid(i);
                    if (folder != null)
                    {
                        return Program.AccountManager.GetFolder(UpdatePath(folder.Path, accountMap));
                    }
                    return null;
                });

                // Each legacy root holds search folders of one item type, and that type is passed
                // to both the converter and CreateSearchFolder.
                foreach (var v in new[]
                {
                    new { ItemType = ItemType.Mail, Path = "/Search Folders/" },
                    new { ItemType = ItemType.Contact,Path = "/Search Folders Contacts/" },
                    new { ItemType = ItemType.Schedule, Path = "/Search Folders Events/" },
                    new { ItemType = ItemType.Task, Path = "/Search Folders Tasks/" }
                })
                {
                    foreach (var folder in legacyFolders.Find(new FolderPathQuery(v.Path, true), new OrderModifier(new SortField("path", SortField.SortOrder.Ascending))).ToList())
                    {
                        using (var queryStream = new ScatteredMemoryStream((byte[])folder.Properties["restrictionQuery"]))
                        {
                            // A folder with an empty stored query is skipped and no search folder
                            // is created for it.
                            if (queryStream.Length > 0)
                            {
                                // QueryDeserializationBinder redirects the stored query types to
                                // the importer's own SearchFolder classes before deserializing.
                                var query = (QueryDefinition)new BinaryFormatter { Binder = new QueryDeserializationBinder() }.Deserialize(queryStream);
                                var folders = converter.QueryToStringAndFolders(query, v.ItemType);
                                // The search folder is created under the legacy folder's name,
                                // with the condition and folder set produced by the converter.
                                Program.AccountManager.CreateSearchFolder(v.ItemType, folder.Name, folders);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for a legacy mail account whose provider name equals one of two fixed names, and
        /// for every AirSync account. These accounts get no email copy when the caller skips email.
        /// </summary>
        private bool IsGmailOrOutlookCom(Accounts.AccountConfiguration legacyAccountConfiguration)
        {
            if (legacyAccountConfiguration is Version6.Accounts.MailAccountConfiguration)
            {
                return ((Version6.Accounts.MailAccountConfiguration)legacyAccountConfiguration).ProviderName == "Gmail" || ((Version6.Accounts.MailAccountConfiguration)legacyAccountConfiguration).ProviderName == "Windows Live Hotmail";
            }
            else if (legacyAccountConfiguration is Version6.Accounts.AirSyncAccountConfiguration)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the repositories of an account path only so that they can be closed and deleted.
        /// ImportAccountTree uses this to remove a half-imported account after cancellation.
        /// </summary>
        private void DeleteAccountData(DataStore targetDataStore, string accountPath, AccountType accountType)
        {
            var targetRepositories = new ItemRepositories(targetDataStore, mailClassifier, null, accountPath, accountType, null, null);
            targetRepositories.Close();
            targetRepositories.Delete();
        }

        /// <summary>
        /// Bundles the arguments of ImportAccountTree, so the recursive call for bound accounts
        /// passes one object.
        /// </summary>
        private class ImportAccountTreeArgs
        {
            public readonly DataStore dataStore;
            public readonly string basePath;
            public readonly Version6.Accounts.AccountConfiguration legacyAccountConfiguration;
            public readonly IDictionary<string, Version6.Accounts.AccountConfiguration> idToLegacyAccountConfigurations;
            public readonly IDictionary<string, string> accountPaths;
            public readonly IdToGuidMaps idMaps;
            public readonly bool skipEmailImport;
            public readonly ProgressInfo info;

            public ImportAccountTreeArgs(DataStore dataStore, string basePath, Version6.Accounts.AccountConfiguration legacyAccountConfiguration, IDictionary<string, Version6.Accounts.AccountConfiguration> idToLegacyAccountConfigurations, IDictionary<string, string> accountPaths, IdToGuidMaps idMaps, bool skipEmailImport, ProgressInfo info)
            {
                this.dataStore = dataStore;
                this.basePath = basePath;
                this.legacyAccountConfiguration = legacyAccountConfiguration;
                this.idToLegacyAccountConfigurations = idToLegacyAccountConfigurations;
                this.accountPaths = accountPaths;
                this.idMaps = idMaps;
                this.skipEmailImport = skipEmailImport;
                this.info = info;
            }
        }

        /// <summary>
        /// Lazily converts one legacy account and, recursively, the accounts bound to it. It copies
        /// each converted configuration's data under basePath and yields the configuration only
        /// after its data and bindings are in place. The caller has to enumerate to the end so that
        /// progress is credited.
        /// </summary>
        private IEnumerable<RenriVel.Accounts.AccountConfiguration> ImportAccountTree(ImportAccountTreeArgs args)
        {
            var dataStore = args.dataStore;
            var basePath = args.basePath;
            var legacyAccountConfiguration = args.legacyAccountConfiguration;
            var idToLegacyAccountConfigurations = args.idToLegacyAccountConfigurations;
            var accountPaths = args.accountPaths;
            var idMaps = args.idMaps;
            var skipEmailImport = args.skipEmailImport;
            var info = args.info;

            // The cancellation and free-space checks run only when enumeration starts, not when
            // the method is called.
            info.CancellationToken.ThrowIfCancellationRequested();
            if (!CheckFreeSpace())
            {
                throw new OperationCanceledException();
            }
            info.UpdateProgress();
            // Once skipping is turned on for an account, every account bound below it inherits it.
            skipEmailImport |= IsGmailOrOutlookCom(legacyAccountConfiguration);

            // Saved so that the item-by-item progress of this whole tree can be replaced by its
            // precounted total after the loop.
            var oldDeltaImportedItems = info.DeltaImportedItems;

            var first = true;
            // Update can turn one legacy configuration into several new ones. Each passes through
            // the body below in turn.
            foreach (RenriVel.Accounts.AccountConfiguration accountConfiguration in legacyAccountConfiguration.Update(idMaps))
            {
                var configUID = first ? idMaps.Accounts.GetGuid(ulong.Parse(legacyAccountConfiguration.id)) : Guid.NewGuid().ToString(); // so that signatures, templates and rules will continue to be bound correctly
                accountConfiguration.ConfigurationUID = configUID;
                first = false;

                // Bound accounts are recursed with this path as their basePath, so their data is
                // nested under the parent's directory.
                var targetPath = Path.Combine(basePath, accountConfiguration.ConfigurationUID);
                // Dictionary.Add throws on a duplicate key, so each configuration UID may be
                // registered only once per import.
                accountPaths.Add(configUID, targetPath);
                try
                {
                    // Only the new IMAP configurations are skipped. Other protocols made from the
                    // same legacy account are still copied.
                    var isMailSync = accountConfiguration is Protocols.Imap.ImapAccountConfiguration;
                    if (!skipEmailImport || !isMailSync)
                    {
                        // Bodies are copied for Exchange and mail configurations. For other types,
                        // offline folders may still prompt the question in CopyAccountData.
                        CopyAccountData(dataStore, accountConfiguration, legacyAccountConfiguration, targetPath, idMaps.Accounts, accountConfiguration is Protocols.Exchange.ExchangeAccountConfiguration || accountConfiguration is RenriVel.Accounts.Mail.MailAccountConfiguration, info);
                    }
                    // The accounts bound to this legacy account are converted recursively, and
                    // their results are collected for binding below.
                    var boundEmailAccounts = idToLegacyAccountConfigurations.Values.Where(a => a.BindingConfigurationUID == legacyAccountConfiguration.id).ToList();
                    var accountConfigurationsToAdd = new List<RenriVel.Accounts.AccountConfiguration>();
                    foreach (var account in boundEmailAccounts)
                    {
                        info.CancellationToken.ThrowIfCancellationRequested();
                        if (!CheckFreeSpace())
                        {
                            throw new OperationCanceledException();
                        }
                        // The recursive enumeration runs inside this try, so cancellation in a
                        // bound account also goes through the catch below for this configuration.
                        foreach (var ac in ImportAccountTree(new ImportAccountTreeArgs(dataStore, targetPath, account, idToLegacyAccountConfigurations, accountPaths, idMaps, skipEmailImport, info)))
                        {
                            accountConfigurationsToAdd.Add(ac);
                        }
                    }

                    var mail = accountConfiguration as RenriVel.Accounts.Mail.MailAccountConfiguration;
                    var legacyMail = legacyAccountConfiguration as Version6.Accounts.MailAccountConfiguration;
                    if (mail != null && legacyMail != null)
                    {
                        if (importSignatures)
                        {
                            Guid signatureForNew = Guid.Empty;
                            Guid signatureForReplies = Guid.Empty;
                            Guid signatureForForwards = Guid.Empty;
                            // A legacy id of 0 means no signature and becomes Guid.Empty. Other
                            // ids go through the signature id map that ImportSignatures uses.
                            if (legacyMail.SignatureForNew != 0)
                            {
                                signatureForNew = new Guid(idMaps.Signatures.GetGuid((ulong)legacyMail.SignatureForNew));
                            }
                            if (legacyMail.SignatureForReplies != 0)
                            {
                                signatureForReplies = new Guid(idMaps.Signatures.GetGuid((ulong)legacyMail.SignatureForReplies));
                            }
                            if (legacyMail.SignatureForForwards != 0)
                            {
                                signatureForForwards = new Guid(idMaps.Signatures.GetGuid((ulong)legacyMail.SignatureForForwards));
                            }
                            // Presets are keyed by the account's email address.
                            mail.SignaturePresets[mail.EmailAddress.Address] = new SignaturePreset(signatureForNew, signatureForReplies, signatureForForwards);
                        }
                        if (importTemplates)
                        {
                            Guid templateForNew = Guid.Empty;
                            Guid templateForReplies = Guid.Empty;
                            Guid templateForForwards = Guid.Empty;
                            if (legacyMail.TemplateForNew != 0)
                            {
                                templateForNew = new Guid(idMaps.Templates.GetGuid((ulong)legacyMail.TemplateForNew));
                            }
                            if (legacyMail.TemplateForReplies != 0)
                            {
                                templateForReplies = new Guid(idMaps.Templates.GetGuid((ulong)legacyMail.TemplateForReplies));
                            }
                            if (legacyMail.TemplateForForwards != 0)
                            {
                                templateForForwards = new Guid(idMaps.Templates.GetGuid((ulong)legacyMail.TemplateForForwards));
                            }
                            mail.TemplatePresets[mail.EmailAddress.Address] = new TemplatePreset(templateForNew, templateForReplies, templateForForwards);
                        }

                        // findProfileCommand was prepared in the constructor, and its single
                        // parameter is reused for each account.
                        if (importSecurityProfiles && legacyMail.SecurityProfileID != 0)
                        {
                            ((IDbDataParameter)this.findProfileCommand.Parameters[0]).Value = legacyMail.SecurityProfileID;
                            using var profileReader = this.findProfileCommand.ExecuteReader();
                            while (profileReader.Read())
                            {
                                var flags = (ulong)(long)profileReader[0];
                                // Bits 2, 4 and 8 of the stored profile flags become the three
                                // booleans of the preset, in that order.
                                var preset = new SigningEncryptionPreset((flags & 2) != 0, (flags & 4) != 0, (flags & 8) != 0);
                                mail.SigningEncryptionPresets.Add(mail.EmailAddress.Address, preset);
                            }
                        }

                        // Looks among the converted bound accounts for an Exchange configuration
                        // with one fixed server address.
                        var office365Exchange = accountConfigurationsToAdd.FirstOrDefault(a => a is Protocols.Exchange.ExchangeAccountConfiguration c && c.Server == @"https://outlook.office365.com/EWS/Exchange.asmx");
                        if (office365Exchange != null)
                        {
                            // We provide .ProviderName = "Microsoft Online" so office365Exchange must use OAuth because it already is an online account
                            mail.Credentials = office365Exchange.Credentials = new CredentialsConfiguration(SecretType.OAuthRefreshToken, office365Exchange.Credentials.Username, Sensitive.None, false);
                            mail.ProviderName = "Microsoft Online";
                        }
                    }
                    else if (mail != null && mail.AccountConfigurations.Count() == 1)
                    {
                        // The else branch handles a mail configuration that contains a single
                        // CalDAV configuration made from a legacy CalDAV account.
                        var caldav = mail.AccountConfigurations.First() as RenriVel.Protocols.CalDav.CalDavAccountConfiguration;
                        if (caldav != null && legacyAccountConfiguration is Version6.Accounts.CalDavAccountConfiguration)
                        {
                            caldav.BindingConfigurationUID = mail.ConfigurationUID;
                            var caldavAccountPath = Path.Combine(Program.DataStore.Location, basePath, caldav.BindingConfigurationUID);
                            var caldavAccountPath2 = Path.Combine(caldavAccountPath, caldav.ConfigurationUID);
                            // The CalDAV data was copied into the mail configuration's own
                            // directory. The files directly in that directory are moved into a
                            // sub-directory named after the CalDAV configuration, while existing
                            // sub-directories stay in place.
                            Directory.CreateDirectory(caldavAccountPath2);
                            foreach (var f in Directory.GetFiles(caldavAccountPath))
                            {
                                File.Move(f, Path.Combine(caldavAccountPath2, Path.GetFileName(f)));
                            }
                        }
                    }

                    // Attaches the converted bound accounts whose binding UID equals this
                    // configuration's UID. Accounts bound to a sibling configuration are left for
                    // that sibling.
                    if (accountConfiguration is IBindingAccountConfiguration binder)
                    {
                        foreach (var binding in accountConfigurationsToAdd.OfType<IBindableAccountConfiguration>().Where(a => a.BindingConfigurationUID == accountConfiguration.ConfigurationUID))
                        {
                            binder.AccountConfigurations.Add((IAccountConfiguration)binding);
                        }
                    }

                    info.UpdateProgress();
                }
                catch (OperationCanceledException)
                {
                    // Only an unbound configuration deletes its data. The exception is rethrown,
                    // so when a bound account is cancelled, its parent's catch runs as well.
                    if (!(accountConfiguration is IBindableAccountConfiguration bindable) || bindable.BindingConfigurationUID == null)
                    {
                        DeleteAccountData(Program.DataStore, targetPath, GetAccountType(accountConfiguration));
                    }
                    throw;
                }
                // The yield stays outside the try because C# allows no yield return inside a try
                // block that has a catch clause.
                yield return accountConfiguration;
            }

            // Credits this account's precounted own-folder items. The bound accounts credited
            // their own counts in their recursive calls.
            info.ImportedItems += info.ItemCounts[legacyAccountConfiguration];
            info.DeltaImportedItems = oldDeltaImportedItems;
            info.UpdateProgress();
        }

        /// <summary>
        /// Copies every legacy signature into the application's snippet list. The id map passed in
        /// is the one ImportAccountTree uses later to turn signature ids in account presets into
        /// GUIDs.
        /// </summary>
        private static void ImportSignatures(DataStore sourceDataStore, IdToGuidMap idToGuidMap)
        {
            using (var snippets = new DbSignatureRepository(sourceDataStore, idToGuidMap))
            {
                foreach (var item in snippets.Find().ToList())
                {
                    Program.Snippets.Add(new Snippet(item));
                }
            }
        }

        /// <summary>
        /// Copies every legacy template into the application's template list, with the map that
        /// ImportAccountTree uses to link template ids in account presets.
        /// </summary>
        private static void ImportTemplates(DataStore sourceDataStore, IdToGuidMap idToGuidMap)
        {
            using (var templates = new DbTemplateRepository(sourceDataStore, idToGuidMap))
            {
                foreach (var item in templates.Find().ToList())
                {
                    Program.Templates.Add(new Template(item));
                }
            }
        }

        /// <summary>
        /// Rewrites a legacy folder path so that an account id in it becomes the account's GUID.
        /// Null comes back as null.
        /// </summary>
        private static string UpdatePath(string legacyPath, IdToGuidMap idToGuidMap)
        {
            if (legacyPath == null)
            {
                return null;
            }
            if (legacyPath.StartsWith(@"id://"))
            {
                var uri = new Uri(legacyPath);
                foreach (var item in uri.Query.TrimStart('?').Split('&'))
                {
                    if (item.StartsWith(@"path="))
                    {
                        legacyPath = Uri.UnescapeDataString(item.Substring(5));
                    }
                }
            }
            // The digits after the 9-character "/ACCOUNT:" prefix are the account id. With no
            // digits, ulong.Parse gets an empty string and throws FormatException.
            if (legacyPath.StartsWith(@"/ACCOUNT:"))
            {
                var guidLength = 9;
                while (guidLength < legacyPath.Length && char.IsDigit(legacyPath[guidLength]))
                {
                    guidLength++;
                }
                // "/ACCOUNT:42/Inbox" ends its digits at index 11, so id 42 is mapped and the
                // result is "/" + GUID + "/Inbox".
                legacyPath = @"/" + idToGuidMap.GetGuid(ulong.Parse(legacyPath.Substring(9, guidLength - 9))) + legacyPath.Substring(guidLength);
            }
            return legacyPath;
        }

        /// <summary>
        /// Matches only a rule with no compose XML whose name is exactly "Spam filter".
        /// </summary>
        private static bool IsSpamFilterRule(IRuleRepositoryItem legacyRule)
        {
            return legacyRule.ComposeRuleXml == null && legacyRule.Name == "Spam filter"; // bad default
        }

        /// <summary>
        /// True when a rule is scoped to one account that is neither imported nor matched to an
        /// existing account. When importedAccountIds is null, every account is imported and no rule
        /// is skipped.
        /// </summary>
        private bool IsBoundToSkippedAccount(IRuleRepositoryItem legacyRule)
        {
            if (this.importedAccountIds == null)
            {
                return false;
            }
            // Rules with any other scope are never skipped by this check.
            var rv = legacyRule.Scope == RuleScope.SpecifiedAccount;
            if (!rv)
            {
                return rv;
            }
            // The two virtual ids are removed first because they are not numeric and ulong.Parse
            // would throw on them.
            var importedAccountIds = this.importedAccountIds.Where(id => id != LocalFoldersId /*not relevant for rules*/ && id != ArchiveId /*not relevant for rules*/).Select(id => idMaps.Accounts.GetGuid(ulong.Parse(id))).ToList();
            var foundAccountIds = this.foundAccountIds.Where(id => id != LocalFoldersId /*not relevant for rules*/ && id != ArchiveId /*not relevant for rules*/).Select(id => idMaps.Accounts.GetGuid(ulong.Parse(id))).ToList();
            // A rule scoped to an account but with no bound account is also treated as bound to a
            // skipped account.
            return legacyRule.BoundAccount == null || (!importedAccountIds.Contains(legacyRule.BoundAccount) && !foundAccountIds.Contains(legacyRule.BoundAccount));
        }

        /// <summary>
        /// Counts the rules that ImportRules will drop for being bound to skipped accounts, not
        /// counting the spam rule, so the user can be warned first.
        /// </summary>
        private int RulesBoundToSkippedAccountCount(DataStore sourceDataStore)
        {
            var idMap = idMaps.Accounts;
            using (var rules = new DbRuleRepository(sourceDataStore, idMap))
            {
                return rules.Find().Where(rule => !IsSpamFilterRule(rule)).Where(rule => IsBoundToSkippedAccount(rule)).Count();
            }
        }

        /// <summary>
        /// Creates each kept legacy rule as a user rule, in ascending Order, so that the rules keep
        /// their relative order.
        /// </summary>
        private void ImportRules(DataStore sourceDataStore)
        {
            var idMap = idMaps.Accounts;
            using (var rules = new DbRuleRepository(sourceDataStore, idMap))
            {
                foreach (var legacyRule in rules.Find().OrderBy(r => r.Order))
                {
                    if (
                        !IsSpamFilterRule(legacyRule) &&        // bad spam rule
                        !IsBoundToSkippedAccount(legacyRule)    // we must not create rules bound to accounts since we couldn't uniquely identify them as distinct accounts vs one account
                        )
                    {
                        // Only rules built with the rule editor are rewritten. Rules without
                        // compose XML keep their stored code.
                        if (!string.IsNullOrEmpty(legacyRule.ComposeRuleXml))
                        {
                            var uiRule = UIRule.Deserialize(legacyRule.ComposeRuleXml, null);
                            uiRule.moveCopyToFolderData = UpdatePath(uiRule.moveCopyToFolderData, idMap) ?? string.Empty;
                            uiRule.moveToFolderData = UpdatePath(uiRule.moveToFolderData, idMap) ?? string.Empty;
                            if (uiRule.usingAccount)
                            {
                                uiRule.usingAccountData = legacyRule.BoundAccount;
                            }
                            legacyRule.ComposeRuleXml = uiRule.Serialize();
                            // The Sieve code is generated again from the edited rule, so it
                            // contains the rewritten folder paths and the bound account.
                            legacyRule.Code = uiRule.ToSieve(SieveConversionOptions.DisableCheckRoutines);
                        }
                        Program.MailFilterManager.UserRules.CreateRule(legacyRule.Name, legacyRule.Active, legacyRule.Invocation, legacyRule.Code, legacyRule.Scope, legacyRule.BoundAccount, legacyRule.Type, legacyRule.ComposeRuleXml, legacyRule.SieveCodeVersion);
                    }
                }
            }
        }

        /// <summary>
        /// Lets BinaryFormatter load stored search queries by rewriting the namespace of each type
        /// name to the importer's SearchFolder namespace. The assembly name is ignored.
        /// </summary>
        public sealed class QueryDeserializationBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType with a name that is not assembly-qualified searches the calling
                // assembly and the core library, and returns null when no type matches.
                return Type.GetType(typeName.Replace(@"RenriVel.Storage.Query.", @"RenriVel.Importers.Version6.SearchFolder."));
            }
        }

        /// <summary>
        /// Copies the legacy widgets into the widget list and marks the widgets as initialized.
        /// </summary>
        private static void ImportWidgets(DataStore sourceDataStore)
        {
            using (var connection = sourceDataStore.GetConnection("main.dat", false))
            {
                using (var select = connection.CreateCommand())
                {
                    // The LEFT JOIN keeps widgets that are not active. COALESCE then gives them
                    // column -1, order 0 and height 0, so they are added hidden.
                    select.CommandText = "SELECT \"name\", \"type\", \"title\", \"properties\", COALESCE(\"column\", -1), COALESCE(\"order\", 0), COALESCE(\"height\", 0) FROM \"Widgets\" LEFT JOIN \"ActiveWidgets\" ON \"Widgets\".\"id\" = \"ActiveWidgets\".\"fk_widget\"";
                    using (var reader = select.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Reader columns: 0 name, 1 type, 2 title, 3 properties. A type of
                            // "RSS" gives an RSS widget and any other value gives a Notes widget.
                            var pattern = new WidgetPattern(reader.GetString(0), reader.GetString(2), reader.GetString(1) == "RSS" ? WidgetType.RSS : WidgetType.Notes, reader.GetString(3));
                            var column = reader.GetInt32(4);
                            if (column != -1) // not hidden
                            {
                                pattern.ShowPattern(column, reader.GetInt32(5)); // set column and position
                                pattern.Location.Height = reader.GetInt32(6); // set height
                            }
                            Program.WidgetList.AddWidget(pattern);
                        }
                    }
                }
            }
            // Set after all widgets are added.
            Program.Settings.WidgetsInitialized = true;
        }

        /// <summary>
        /// Copies mapped legacy settings into the current settings and passes the master password
        /// state over. The default account and the startup folder are returned instead of applied,
        /// because the accounts they refer to do not exist yet.
        /// </summary>
        private void ImportSettings(DataStore sourceDataStore, IdToGuidMaps idMaps, out string defaultAccountId, out string legacyStartupPath)
        {
            defaultAccountId = null;
            legacyStartupPath = null;
            // The legacy password manager's state is handed over on the UI thread before any other
            // setting is copied.
            Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, delegate ()
            {
                Program.MasterPasswordManager.OnV6Import(legacyPasswordManager);
            });
            // Keys owned by the master password manager are skipped, since OnV6Import has already
            // dealt with them.
            foreach (var item in this.legacySettings.GetAllValues(false).Where(kvp => !MasterPasswordManager.IsOwnedSettingKey(kvp.Key)))
            {
                if (Version6SettingsMap.Map.TryGetValue(item.Key, out var type))
                {
                    object convertedValue;
                    // Booleans stored as "0" or "1" are converted by hand, "0" to false and "1" to
                    // true.
                    if (type == typeof(bool) && (Equals(item.Value, @"0") || Equals(item.Value, @"1")))
                    {
                        convertedValue = !Equals(item.Value, @"0");
                    }
                    else
                    {
                        // Other values go through Convert.ChangeType to the mapped type. A value
                        // that cannot be converted throws, and Import then fails with
                        // ImportException.
                        convertedValue = Convert.ChangeType(item.Value, type);
                    }

                    if (item.Key == @"AttachSignatureToExternalMails")
                    {
                        Program.Settings.ApplyTemplateSignatureToExternalMails = (bool)convertedValue;
                    }
                    else if (item.Key == @"ShowLocalFolders")
                    {
                        // The local folders flag is set on the UI thread.
                        Marshalling.SafeInvoke(Marshalling.InvokeForm, delegate ()
                        {
                            var showLocalFolders = (bool)convertedValue;
                            CommonSettings.ShowLocalFolders = showLocalFolders;
                            return showLocalFolders;
                        });
                    }
                    else
                    {
                        Program.Settings.SetDynamicKeyValueUnsafe(item.Key, convertedValue);
                    }

                    // This key is also stored under its own name in the else branch above, and it
                    // is copied here into a second setting as well.
                    if (item.Key == @"AskBeforeDeletingMail")
                    {
                        Program.Settings.AskBeforeDeletingMailPermanently = (bool)convertedValue;
                    }
                }
                else if (item.Key == @"defaultAccount")
                {
                    // The legacy default account id is numeric and is turned into the GUID that
                    // ImportAccountTree gives the first configuration of that account.
                    defaultAccountId = idMaps.Accounts.GetGuid(ulong.Parse(item.Value.ToString()));
                }
                else if (item.Key == @"StartupFolder")
                {
                    // Kept raw. Import rewrites it with UpdatePath only after the accounts exist.
                    legacyStartupPath = item.Value as string;
                }
            }

            // flush
            Program.Settings.ForceSave();
        }

        /// <summary>
        /// Copies every legacy certificate not flagged NotValid, in batches of 50. Certificates
        /// whose serialized data is empty are skipped.
        /// </summary>
        private static void ImportCertificates(DataStore sourceDataStore)
        {
            var oidToThumbprintMap = new Dictionary<ulong, string> { { 0, null } } /*all supported as CertificateItemId is optional*/;
            using (var certificates = new DbCertificateRepository(sourceDataStore))
            {
                foreach (var chunk in certificates.Find(new NotQuery(new CertificateFlagsQuery(RenriVel.Storage.Certificate.CertificateObjectFlags.NotValid))).Chunk(50))
                {
                    foreach (var c in chunk)
                    {
                        oidToThumbprintMap[c.Oid] = c.Thumbprint;
                    }
                    using (var scope = new EventScope())
                    {
                        // Copy() gives the security manager its own certificate item, built from
                        // the legacy one.
                        Program.SecurityManager.CertificateRepository.Add(scope, chunk.Where(c => c.SerializedCertificate.Length != 0).Select(c => (ICertificateRepositoryItem)c.Copy()));
                    }
                }
            }
        }

        /// <summary>
        /// Adds every named legacy category that does not exist yet. When a name already exists,
        /// the existing category is kept unchanged.
        /// </summary>
        private static void ImportCategories(DataStore sourceDataStore)
        {
            var manager = Program.CategoryManager;
            using (var categories = new DbCategoryRepository(sourceDataStore))
            {
                foreach (var c in categories.Find())
                {
                    if (string.IsNullOrEmpty(c.Name))
                    {
                        continue;
                    }
                    // Takes bits 17–23 of Flags. For example, Flags 0x00070000 gives 7 after the
                    // shift and 7 & 254 = 6.
                    var type = (ItemType)(((int)c.Flags >> 16) & 254);
                    if (!manager.TryGetCategory(c.Name, out _))
                    {
                        manager.AddCategory(c.Name, c.Color, c.Shortcut, type);
                    }
                }
            }
        }
        
        /// <summary>
        /// Excludes the imported account's Trash and Draft folders, when they exist as Folder
        /// objects, from the to-do list and from history.
        /// </summary>
        private static void FixupImportedAccountFolders(IAccountWithFolder account)
        {
            if (account.GetSpecialFolder(SpecialFolderType.Trash, false) is Folder older2007)
            {
                older2007.ExcludeFromToDo = true;
                older2007.ExcludeFromHistory = true;
            }
            if (account.GetSpecialFolder(SpecialFolderType.Draft, false) is Folder newer2007)
            {
                newer2007.ExcludeFromToDo = true;
                newer2007.ExcludeFromHistory = true;
            }
        }

        /// <summary>
        /// Meant to be called before Import, while the legacy store is still open. It returns false
        /// only when rules are being imported, some would be skipped, and the user cancels the
        /// warning.
        /// </summary>
        public bool CheckAndAskForRulesToBeSkipped()
        {
            if (this.importRules)
            {
                var skippedRulesCount = RulesBoundToSkippedAccountCount(this.dataStore);
                if (skippedRulesCount > 0 && !AskForSkipImportingRulesForSkippedAccounts(skippedRulesCount))
                {
                    return false;
                }
            }

            return true; // continue import
        }

        /// <summary>
        /// Runs the whole import. It first handles free space and the password, then fixed steps 0
        /// to 5, then accounts with progress from 5 to 99, then local and archive folders, search
        /// folders and the startup folder. Any exception, including cancellation, closes the legacy
        /// store and is rethrown as ImportException.
        /// </summary>
        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            // Dialogs shown during the import are owned by the job's window when the progress
            // object supplies one.
            var importerJobProgress = progress as ImporterJobProgress;
            if (importerJobProgress != null)
            {
                owner = importerJobProgress.DialogOwner as IWin32Window;
            }
            else
            {
                owner = null;
            }
            var accountPaths = new Dictionary<string, string>();
            string defaultAccountId = null;
            string legacyStartupPath = null;
            try
            {
                // Declining the low-space warning cancels the import before anything is written.
                if (!CheckFreeSpaceInitial())
                {
                    throw new OperationCanceledException();
                }
                // The password is asked for only if the legacy password manager is not yet
                // initialized.
                if (!this.legacyPasswordManager.IsInitialized)
                {
                    if (!VerifyPasswordProtection(dataStore))
                    {
                        throw new OperationCanceledException();
                    }
                }
                // Settings come first, because ImportSettings passes the master password state
                // over before anything else is copied.
                if (importSettings)
                {
                    progress.Report(0, 100, Resources.Importers.Version6.ImportingSettings);
                    ImportSettings(dataStore, idMaps, out defaultAccountId, out legacyStartupPath);
                    ImportWidgets(dataStore);
                }
                if (importRules)
                {
                    progress.Report(1, 100, Resources.Importers.Version6.ImportingRules);
                    ImportRules(dataStore);
                }
                if (importSecurityProfiles)
                {
                    progress.Report(2, 100, Resources.Importers.Version6.ImportingSecurityProfiles);
                    ImportCertificates(dataStore);
                }
                if (importSignatures)
                {
                    progress.Report(3, 100, Resources.Importers.Version6.ImportingSignatures);
                    ImportSignatures(dataStore, idMaps.Signatures);
                }
                // Categories are imported on every run, with no option to turn them off.
                progress.Report(4, 100, Resources.Importers.Version6.ImportingCategories);
                ImportCategories(dataStore);
                if (importTemplates)
                {
                    progress.Report(5, 100, Resources.Importers.Version6.ImportingTemplates);
                    ImportTemplates(dataStore, idMaps.Templates);
                }

                // Cancellation is checked here because the fixed steps above do not check it
                // themselves.
                cancellationToken.ThrowIfCancellationRequested();

                var info = new ProgressInfo();
                info.Progress = progress;
                info.CancellationToken = cancellationToken;

                // A null selection means everything is imported, including both virtual accounts.
                var importLocal = importedAccountIds == null || importedAccountIds.Contains(LocalFoldersId);
                var importBackup = importedAccountIds == null || importedAccountIds.Contains(ArchiveId);

                progress.Report(5, 100, Resources.Importers.Version6.PreparingToImportAccounts);
                // This second reader of the Accounts table is used only for the account list and
                // is disposed once the accounts are done.
                var accountStore = new RenriVel.Storage.Data.KeyValueStore(dataStore, "main.dat", "Accounts", "id", "data", -1);

                var idToAccount = new Dictionary<string, Version6.Accounts.AccountConfiguration>();
                foreach (var account in GetAccounts(accountStore))
                {
                    idToAccount.Add(account.id, account);
                }

                // calculate total number of mails

                ulong totalItems = 0;
                var itemCounts = new Dictionary<Version6.Accounts.AccountConfiguration, ulong>();

                // import recursively starting with accounts without BindingConfigurationUID
                var accountsToImport = idToAccount.Values.Where(a => a.BindingConfigurationUID == null && (importedAccountIds == null || importedAccountIds.Contains(a.id))).OrderByDescending(a => a.Priority); // default accounts (with type bits) should be migrated first hence the sort

                // accountsToImport is a deferred query. It is evaluated again here, by Count() and
                // by the import loop, and gives the same result each time because idToAccount does
                // not change.
                foreach (var legacyMainAccount in accountsToImport)
                {
                    // The counting pass fills itemCounts, which ImportAccountTree needs to credit
                    // each finished account.
                    var legacySubAccountCount = CountAccountItems(dataStore, legacyMainAccount, idToAccount, itemCounts, false);
                    totalItems += legacySubAccountCount;

                    cancellationToken.ThrowIfCancellationRequested();
                }

                // The local and archive totals are added so that the progress bar covers the
                // folder copies done after the accounts.
                if (importLocal)
                {
                    // count for local folder account
                    totalItems += CountLocalFoldersItems(dataStore);
                }
                if (importBackup)
                {
                    // count for backup account
                    totalItems += CountArchiveItems(dataStore);
                }

                // Counts only top-level accounts. It is used for the "account x of y" text.
                info.TotalAccounts = accountsToImport.Count();
                info.TotalItems = totalItems;
                info.ItemCounts = itemCounts;
                // Turning on the estimate restarts its clock, so the counting pass is not timed.
                info.ShowEta = true;

                foreach (var legacyMainAccount in accountsToImport)
                {
                    var accountConfigurations = new List<RenriVel.Accounts.AccountConfiguration>();
                    try
                    {
                        info.CurrentAccount++;
                        info.StatusText = string.Format(Resources.Importers.Version6.ImportingAccount, legacyMainAccount.AccountName, info.CurrentAccount, info.TotalAccounts);

                        // Each top-level account starts at the root path and with its own skip
                        // decision. The skip flag is then passed down its tree.
                        foreach (var accountConfiguration in ImportAccountTree(new ImportAccountTreeArgs(dataStore, "", legacyMainAccount, idToAccount, accountPaths, idMaps, IsGmailOrOutlookCom(legacyMainAccount), info)))
                        {
                            accountConfigurations.Add(accountConfiguration);
                        }
                    }
                    finally
                    {
                        // Runs even on failure, so the configurations yielded before a
                        // cancellation are still added to the account manager on the UI thread.
                        Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, delegate ()
                        {
                            foreach (var accountConfiguration in accountConfigurations)
                            {
                                FixupImportedAccountFolders(Program.AccountManager.Add(accountConfiguration, this.GetType().Name) as IAccountWithFolder);
                            }
                        });
                    }
                }

                // The account reader is disposed only on the successful path.
                accountStore.Dispose(false);
                accountStore = null;

                info.StatusText = Resources.Importers.Version6.ImportingLocalFolders;
                info.UpdateProgress();
                // Local folders and archive are copied into existing accounts of the application,
                // after all imported accounts are added.
                if (importLocal)
                {
                    CopyLocalFolderData(dataStore, idMaps.Accounts, info, Program.AccountManager.FallbackMailAccount, "/Local Folders/");
                }
                if (importBackup)
                {
                    CopyLocalFolderData(dataStore, idMaps.Accounts, info, Program.AccountManager.ArchiveAccount, "/Archive/");
                }

                // Search folders need the new accounts to be registered, because folder references
                // are looked up by rewritten path.
                if (importSearchFolders)
                {
                    CopySearchFolderData(dataStore, idMaps.Accounts);
                }

                // The stored startup folder is applied only now, when the accounts its rewritten
                // path refers to exist.
                if (legacyStartupPath != null)
                {
                    Program.Settings.SetStartupFolder(UpdatePath(legacyStartupPath, idMaps.Accounts));
                }

                // A default account that is not found or is not a MailAccount is ignored, and the
                // current default stays.
                Marshalling.SafeInvoke(Marshalling.InvokeForm, delegate ()
                {
                    var defaultAccount = Program.AccountManager.GetAccountById(defaultAccountId) as MailAccount;
                    if (defaultAccount != null)
                    {
                        Program.AccountManager.DefaultLocalAccount = defaultAccount;
                    }
                });

                progress.Report(100, 100, Resources.Importers.Version6.ImportingComplete);

                // The legacy files are closed before removal is offered, so that RemoveV6Database
                // can delete them.
                DisposeDataStore();

                // When the user keeps the data, the location is saved and a reminder is set 14
                // days ahead, so the public RemoveV6Database can later find it.
                if (deleteV6Database)
                {
                    if (AskV6Removal())
                    {
                        RemoveV6Database(dbLocation);
                    }
                    else
                    {
                        Program.Settings.V6MigrationDatabaseLocation = dbLocation;
                        V6DeletionReminder = DateTime.Now.AddDays(14);
                    }
                }
            }
            catch (Exception e)
            {
                // Closes the legacy store on failure too.
                DisposeDataStore();
                throw new ImportException(e.Message, e);
            }
        }

        /// <summary>
        /// Warns when the legacy folder plus the safety margin is larger than the free space. It
        /// returns true when space suffices, when free space cannot be read, or when the user
        /// presses OK.
        /// </summary>
        private bool CheckFreeSpaceInitial()
        {
            if (DriveFreeBytes(Program.DataStore.Location, out var V7DriveFreeSpace))
            {
                var V6DBSize = DirSize(dbLocation);
                // Only files directly in the legacy folder are measured, see DirSize.
                if (V6DBSize + safetyMargin > V7DriveFreeSpace)
                {
                    bool confirmed = false;
                    Marshalling.SafeInvoke(Marshalling.InvokeForm, delegate ()
                    {
                        var dialog = new TaskDialog
                        {
                            DefaultButton = (int)DialogResult.Yes,
                            VerificationFlagChecked = false,
                            MainInstruction = Resources.Importers.Version6.ThereDoesntSeemToBeEnoughSpace,
                            MainIcon = MessageBoxIcon.Information,
                            WindowTitle = BrandingUtils.BrandName,
                            Content = string.Format(Resources.Importers.Version6.ToMigrateToTheNewVersion, BrandingUtils.BrandName, BaseTextHelpers.SizeToString(V6DBSize), BaseTextHelpers.SizeToString(V6DBSize - V7DriveFreeSpace + safetyMargin)),
                            CommonButtons = TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel
                        };

                        // The message gives the shortfall as size − free + margin. For example, a
                        // 2 GiB store with 1 GiB free gives 2 − 1 + 0.05 = 1.05 GiB.
                        var resultLocal = (DialogResult)dialog.Show(owner);
                        if (resultLocal == DialogResult.OK)
                        {
                            confirmed = true;
                        }
                    });
                    return confirmed;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the skipped-rules warning on the UI thread and returns true only when the user
        /// presses OK.
        /// </summary>
        private bool AskForSkipImportingRulesForSkippedAccounts(int count)
        {
            bool confirmed = false;
            Marshalling.SafeInvoke(Marshalling.InvokeForm, delegate ()
            {
                var dialog = new TaskDialog
                {
                    DefaultButton = (int)DialogResult.OK,
                    VerificationFlagChecked = false,
                    MainInstruction = Resources.Importers.Version6.SomeRulesMustBeSkipped,
                    MainIcon = MessageBoxIcon.Exclamation,
                    WindowTitle = BrandingUtils.BrandName,
                    Content = string.Format(Resources.Importers.Version6.SomeRulesMustBeSkippedDetail, count),
                    CommonButtons =
                        TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel
                };

                var result = (DialogResult)dialog.Show(owner);
                if (result == DialogResult.OK)
                {
                    confirmed = true;
                }
            });

            return confirmed;
        }

        /// <summary>
        /// Called before every batch. While free space is known and below the margin, it shows a
        /// Retry/Cancel dialog and measures again. It returns true when space is enough or cannot
        /// be measured.
        /// </summary>
        private bool CheckFreeSpace()
        {
            var freeSpaceKnown = DriveFreeBytes(Program.DataStore.Location, out var V7DriveFreeSpace);
            // The loop goes on as long as the user keeps pressing Retry and space is still below
            // the margin.
            while (freeSpaceKnown && V7DriveFreeSpace < safetyMargin)
            {
                bool retry = false;
                Marshalling.SafeInvoke(Marshalling.InvokeForm, delegate ()
                {
                    var dialog = new TaskDialog
                    {
                        DefaultButton = (int)DialogResult.Yes,
                        VerificationFlagChecked = false,
                        MainInstruction = Resources.Importers.Version6.ThereDoesntSeemToBeEnoughSpace,
                        MainIcon = MessageBoxIcon.Question,
                        WindowTitle = BrandingUtils.BrandName,
                        Content = string.Format(Resources.Importers.Version6.PleaseFreeUp, BaseTextHelpers.SizeToString(safetyMargin - V7DriveFreeSpace)),
                        CommonButtons = TaskDialogCommonButtons.Cancel | TaskDialogCommonButtons.Retry
                    };

                    if ((DialogResult)dialog.Show(owner) == DialogResult.Retry)
                    {
                        retry = true;
                    }
                });

                // Measures again after the dialog, so space freed while it was open is seen.
                freeSpaceKnown = DriveFreeBytes(Program.DataStore.Location, out V7DriveFreeSpace);
                if (!retry)
                {
                    // After Cancel the result comes from the fresh measurement, so the import goes
                    // on only if space was freed in the meantime.
                    return freeSpaceKnown && V7DriveFreeSpace > safetyMargin;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the size of the files in the given directory in bytes.
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        private static long DirSize(string folder)
        {
            long bytes = 0;
            if (!Directory.Exists(folder))
            {
                return bytes;
            }

            // Directory.GetFiles without options lists only the top level, so sub-directories are
            // not included in the total. Files whose size cannot be read are skipped.
            string[] files = Directory.GetFiles(folder);

            // Loop through each file
            foreach (string file in files)
            {
                try
                {
                    // Use the FileInfo object to determine file size.
                    FileInfo fileInfo = new FileInfo(file);

                    // Count the filesize
                    bytes += fileInfo.Length;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Returns the available free space on a given folderName in bytes
        /// </summary>
        /// <param name="folderName"></param>
        /// <returns></returns>
        private static bool DriveFreeBytes(string folderName, out long freespace)
        {
            // A trailing backslash is added so the path is passed to GetDiskFreeSpaceEx as a
            // directory.
            if (!folderName.EndsWith(@"\"))
            {
                folderName += @"\";
            }

            ulong FreeBytesAvailable = 0;
            ulong TotalNumberOfBytes = 0;
            ulong TotalNumberOfFreeBytes = 0;

            if (Win32.GetDiskFreeSpaceEx(folderName, ref FreeBytesAvailable, ref TotalNumberOfBytes, ref TotalNumberOfFreeBytes))
            {
                // Uses the bytes available to the caller and not the drive's total free bytes, so
                // per-user quotas are taken into account.
                freespace = (long)FreeBytesAvailable;
                return true;
            }
            else
            {
                freespace = 0;
                return false;
            }
        }

        /// <summary>
        /// Verify if the account is protected by a password.
        /// </summary>
        /// <param name="confirmCancellation"></param>
        private bool VerifyPasswordProtection(DataStore sourceDataStore, bool confirmCancellation = true)
        {
            bool passwordValid;

            // When the legacy store has no startup password, the result is true and no dialog is
            // shown.
            if (legacyPasswordManager.IsStartupPasswordProtected)
            {
                passwordValid = false;

                Common.UI.Marshalling.SafeInvoke(Common.UI.Marshalling.InvokeForm, delegate ()
                {
                    using (var form = new FormPasswordInputDialog(Resources.Importers.Version6.EnterStartupPasswordOfPreviousVersion, Resources.UI.Forms.PasswordRequiredTitle))
                    {
                        // The checks run in FormClosing, so a wrong password or a declined
                        // cancellation keeps the dialog open.
                        form.FormClosing += (object sender, FormClosingEventArgs evt) =>
                        {
                            // VerifyAndStorePassword keeps a correct password for the later steps
                            // that read protected legacy data.
                            if (form.DialogResult == DialogResult.OK && !legacyPasswordManager.VerifyAndStorePassword(form.Password))
                            {
                                form.ShowIncorrectPasswordMessage();
                                evt.Cancel = true;
                            }
                            else if (form.DialogResult == DialogResult.Cancel && confirmCancellation && !ConfirmCancellation())
                            {
                                // A cancellation that is not confirmed keeps the dialog open. With
                                // confirmCancellation false, Cancel closes it at once.
                                evt.Cancel = true;
                            }
                        };

                        DialogResult result = form.ShowDialog(owner);
                        // Only an OK result, which the handler allows only after the password is
                        // verified, counts as valid.
                        passwordValid = result == DialogResult.OK;
                    }
                });

                return passwordValid;
            }

            return true;
        }

        /// <summary>
        /// Ask the user for confirmation of cancellation of dataimport.
        /// </summary>
        /// <returns>True if the user confirms the cancellation.</returns>
        private static bool ConfirmCancellation()
        {
            return Common.UI.MessageBox.Show(string.Format(Resources.Importers.Version6.CancelMigration, BrandingUtils.BrandName), BrandingUtils.BrandName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Releases the same resources as DisposeDataStore. Calling it again is harmless because
        /// each field is set to null once released.
        /// </summary>
        public void Dispose()
        {
            DisposeDataStore();
        }

        /// <summary>
        /// Releases the command before its connection and the settings reader before the store it
        /// reads from. Each field is set to null, so repeated calls do nothing more.
        /// </summary>
        private void DisposeDataStore()
        {
            legacyPasswordManager = null;
            if (findProfileCommand != null)
            {
                findProfileCommand.Dispose();
                findProfileCommand = null;
            }
            if (securityProfilesConnection != null)
            {
                securityProfilesConnection.Dispose();
                securityProfilesConnection = null;
            }
            if (this.legacySettings != null)
            {
                this.legacySettings.Dispose(false);
                this.legacySettings = null;
            }
            if (dataStore != null)
            {
                dataStore.Dispose();
                dataStore = null;
            }
        }

        /// <summary>
        /// Records the chosen account ids and maps each skipped account that has an address onto an
        /// existing account with the same address and name. This must run before rules are counted
        /// or imported, so those bindings are kept.
        /// </summary>
        public void SetSelectedAccountsForImport(IEnumerable<object> importedAccountIds, IEnumerable<object> notImportedAccountIds)
        {
            // A null selection leaves importedAccountIds null, and the rest of the importer treats
            // that as importing everything.
            this.importedAccountIds = importedAccountIds == null ? null : importedAccountIds.Cast<LegacyAccount>().Select(a => a.Id).ToList();
            foreach (var account in notImportedAccountIds.Cast<LegacyAccount>().Where(a => a.Address != null))
            {
                // A skipped account counts as found only when both the email address and the
                // account name are equal. When several match, the first is used.
                var matching = RenriVel.Program.AccountManager.AccountConfigurations.OfType<BindingAccountConfiguration>().Where(c => c.EmailAddress?.Address == account.Address && c.AccountName == account.DisplayName).ToList();
                if (matching.Count > 0)
                {
                    // found an already existing account with the same address and name; map the legacy id to it so that rule bindings keep working
                    idMaps.Accounts.AddIdGuidPair(ulong.Parse(account.Id), matching.First().ConfigurationUID);
                    foundAccountIds.Add(account.Id);
                }
            }
        }

        /// <summary>
        /// Ids of the two virtual entries in GetV6Accounts. Being non-numeric, they are filtered
        /// out wherever ids go through ulong.Parse.
        /// </summary>
        private const string LocalFoldersId = "LocalFolders";
        private const string ArchiveId = "Archive";

        /// <summary>
        /// Created over the legacy GeneralSettings in the constructor. It answers whether a startup
        /// password is needed and is handed over in ImportSettings.
        /// </summary>
        private MasterPasswordManager legacyPasswordManager;
        private RenriVel.Storage.Data.KeyValueStore legacySettings;

        private IDbConnection securityProfilesConnection;
        private IDbCommand findProfileCommand;

        /// <summary>
        /// The legacy store, opened read-only in the constructor and closed by DisposeDataStore,
        /// which also runs at the end of Import.
        /// </summary>
        private DataStore dataStore;
        private readonly RenriVel.Mail.Classification.IMailClassifier mailClassifier;
        private readonly string dbLocation;

        /// <summary>
        /// Legacy ids chosen by the user. Null means no selection was made, and everything is
        /// imported.
        /// </summary>
        private List<string> importedAccountIds;

        /// <summary>
        /// The option flags are fixed at construction, and each one turns a step in Import on or
        /// off.
        /// </summary>
        private readonly bool importSettings;
        private readonly bool importRules;
        private readonly bool importSecurityProfiles;
        private readonly bool importSignatures;
        private readonly bool importTemplates;
        private readonly bool importSearchFolders;
        private readonly bool deleteV6Database;

        /// <summary>
        /// Null until the user ticks "do not ask again" in the offline-content question. After that
        /// it answers the question for every later account.
        /// </summary>
        private bool? persistedCopyMailContentForOffline = null;

        // because we need to know the right GUID to pair with bound accounts, see AddIdGuidPair
        private readonly IdToGuidMaps idMaps = new IdToGuidMaps();
        /// <summary>
        /// Legacy ids of skipped accounts that were matched to existing accounts. Rules bound to
        /// them are kept.
        /// </summary>
        private readonly List<string> foundAccountIds = new List<string>();

        /// <summary>
        /// Uses the default legacy location and turns on every option, including the removal
        /// question.
        /// </summary>
        public Version6Importer(RenriVel.Mail.Classification.IMailClassifier mailClassifier) : this(mailClassifier, FindDbLocation(), true, true, true, true, true, true, true) { }

        /// <summary>
        /// Owner window for the importer's dialogs, set at the start of Import.
        /// </summary>
        IWin32Window owner = null;
        /// <summary>
        /// 50 MiB, that is 52,428,800 bytes. It is the free space that must stay on the target
        /// drive and the extra space required by the initial check.
        /// </summary>
        const int safetyMargin = 50 * 1024 * 1024;

        /// <summary>
        /// Opens the legacy store and its helpers at once, so the instance holds open files until
        /// it is disposed or Import finishes.
        /// </summary>
        public Version6Importer(RenriVel.Mail.Classification.IMailClassifier mailClassifier, string dbLocation, bool importSettings, bool importRules, bool importSecurityProfiles, bool importSignatures, bool importTemplates, bool importSearchFolders, bool deleteV6Database)
        {
            this.mailClassifier = mailClassifier;
            this.dbLocation = dbLocation;
            this.importSettings = importSettings;
            this.importRules = importRules;
            this.importSecurityProfiles = importSecurityProfiles;
            this.importSignatures = importSignatures;
            this.importTemplates = importTemplates;
            this.importSearchFolders = importSearchFolders;
            this.deleteV6Database = deleteV6Database;
            // Read-only, so nothing in the legacy files is changed during the import.
            this.dataStore = new DataStore(dbLocation, DataStoreOptions.ReadOnly);
            this.legacySettings = new RenriVel.Storage.Data.KeyValueStore(dataStore, "main.dat", "GeneralSettings", "key", "value", -1);
            // The password manager reads the legacy GeneralSettings through a settings wrapper
            // over the key/value reader.
            this.legacyPasswordManager = new MasterPasswordManager(new RenriVel.Settings.Settings(legacySettings), true);
            this.securityProfilesConnection = dataStore.GetConnection("security_index.dat", false);
            this.findProfileCommand = securityProfilesConnection.CreateCommand();
            // Prepared once and reused for each account in ImportAccountTree, with only the @id
            // value changing.
            findProfileCommand.CommandText = "SELECT flags FROM SecurityProfileItems WHERE id=@id";
            findProfileCommand.Prepare();
            IDbDataParameter findProfileParameter = findProfileCommand.CreateParameter();
            findProfileParameter.ParameterName = "@id";
            findProfileCommand.Parameters.Add(findProfileParameter);
        }
    }
}
