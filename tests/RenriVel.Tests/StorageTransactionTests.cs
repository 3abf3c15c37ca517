/*
 * Each test works in a fresh temporary directory that is deleted in finally. The first test writes
 * through the category, folder and note repositories, disposes the DataStore, and opens a new one
 * on the same location to read the values back by Oid. The second test drives DataStoreConnection
 * directly to show how nested BeginTransaction calls behave. The third builds a WebCal account
 * with a proxy controller and checks that creating a feed folder gives it an Oid, caches it and
 * stores its UniqueId.
 */
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Data.Sqlite;
using RenriVel.Accounts;
using RenriVel.Protocols.WebCal;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Data;
using Xunit;

namespace RenriVel.Tests;

// Storage: DbRepository.Modify runs a repository's Update in its transaction, and many Updates (categories,
// notes, rules ...) open one of their own inside it; a folder's and a note's Add run their cached commands
// (Transaction = null) in the transaction of DbRepository.Add. Both write, and what they write is read back after a restart.
public class StorageTransactionTests
{
    [Fact]
    public void ACategoryAndANoteModifiedInNestedTransactionsAndAnAddedFolderSurviveARestart()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-tx-" + Guid.NewGuid().ToString("N"));
        try
        {
            // The Oids are declared outside the first DataStore's scope so the second one can look
            // up the same rows.
            ulong categoryOid, folderOid, noteOid;
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                using (var categories = new DbCategoryRepository(dataStore, ""))
                {
                    // Add returns the stored item, and its Oid is what the restart later uses to
                    // find it.
                    var category = categories.Add(this, new[] { new CategoryRepositoryItem(default, "Work", 0x123456, 1, 0) }).Single();
                    categoryOid = category.Oid;
                    category.Name = "Office";
                    // The field list names the changed fields, here just the name.
                    categories.ModifyItem(this, category, new[] { "name" });

                    // An inner failure rolls the whole Modify back: nothing of it is committed.
                    category.Name = "Lost";
                    // The unknown field name makes ModifyItem throw. After the restart the name
                    // must still read Office, not Lost.
                    Assert.Throws<NotSupportedException>(() => categories.ModifyItem(this, category, new[] { "name", "unknown" }));
                }

                // The account's folder is made by its ItemRepositories before its repositories open.
                Directory.CreateDirectory(Path.Combine(location, "account1"));
                using (var folders = new DbFolderRepository(dataStore, "account1", null!))
                {
                    // Add returns the stored folder, and its Oid becomes the note's FolderId
                    // below.
                    folderOid = folders.Add(this, new[] { new FolderRepositoryItem(0, "Inbox", '/', "Inbox", default, null!, null!, 0, 0, null!, null!, null) }).Single().Oid;
                }

                using (var notes = new DbNoteRepository(dataStore, "account1", null!))
                {
                    // The note is added under that folder, then its title is changed in place and
                    // written with ModifyItem, so the restart must show Plan.
                    var note = notes.Add(this, new[] { new NoteRepositoryItem(0) { FolderId = folderOid, Uid = Guid.NewGuid().ToString(), PrivacyClass = "PUBLIC", Title = "Idea", Body = "Text", Created = DateTime.UtcNow, LastModified = DateTime.UtcNow } }).Single();
                    noteOid = note.Oid;
                    note.Title = "Plan";
                    notes.ModifyItem(this, note, new[] { "title" });
                }
            }

            // A second DataStore on the same location stands for the restart; each value below
            // must read as it was last written.
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                using (var categories = new DbCategoryRepository(dataStore, ""))
                {
                    Assert.Equal("Office", categories.FindByOid(categoryOid).Name);
                }

                using (var folders = new DbFolderRepository(dataStore, "account1", null!))
                {
                    Assert.Equal("Inbox", folders.FindByOid(folderOid).Name);
                }

                using (var notes = new DbNoteRepository(dataStore, "account1", null!))
                {
                    Assert.Equal("Plan", notes.FindByOid(noteOid).Title);
                }
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }

    [Fact]
    public void ARolledBackInnerTransactionKeepsTheOuterWorkAndTheOuterOneStaysPending()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-tx-" + Guid.NewGuid().ToString("N"));
        try
        {
            // Opening a store registers SQLite's provider.
            new DataStore(location, DataStoreOptions.None).Dispose();
            // The connection opens its own file, nested.dat, in the same directory, so the
            // directory delete in finally removes it too.
            using var connection = new DataStoreConnection("Data Source=" + Path.Combine(location, "nested.dat"));
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE T (v INTEGER)";
                command.ExecuteNonQuery();
            }

            void Insert(int value)
            {
                using var command = connection.CreateCommand();
                command.CommandText = "INSERT INTO T (v) VALUES (@v)";
                command.Parameters.AddWithValue("@v", value);
                command.ExecuteNonQuery();
            }

            // Trace of the expected result. 1 goes into the outer scope. 2 is rolled back with its
            // inner scope. 3 is committed into the outer one. 4 is dropped when its scope is
            // disposed without Commit. 5 then joins the still-open outer scope, so after the outer
            // Commit the table reads 1,3,5.
            using (var outer = connection.BeginTransaction(true))
            {
                Insert(1);
                using (var inner = connection.BeginTransaction(true))
                {
                    Insert(2);
                    inner.Rollback();
                }
                using (var inner = connection.BeginTransaction(true))
                {
                    Insert(3);
                    inner.Commit();
                }
                using (connection.BeginTransaction(true))
                {
                    Insert(4);
                }
                Insert(5);
                outer.Commit();
            }

            using (var command = connection.CreateCommand())
            {
                // group_concat over the ordered subquery returns the values as one comma-separated
                // string.
                command.CommandText = "SELECT group_concat(v) FROM (SELECT v FROM T ORDER BY v)";
                Assert.Equal("1,3,5", command.ExecuteScalar());
            }
        }
        finally
        {
            // Clearing the SQLite pools closes pooled connections that may still hold the file
            // open and block the directory delete.
            SqliteConnection.ClearAllPools();
            Directory.Delete(location, true);
        }
    }

    // The account's interaction controller: no user here, every member answers its type's default.
    sealed class SilentController : RealProxy
    {
        public SilentController() : base(typeof(IInteractionController)) { }

        /// <summary>
        /// Every call on the transparent proxy arrives here. The reply is chosen from the method's
        /// return type alone; the arguments are not looked at.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var type = ((MethodInfo)call.MethodBase).ReturnType;
            // CultureInfo gets the invariant culture, a value type other than void gets its
            // default instance, such as false or 0, and every other type gets null.
            object? value = type == typeof(CultureInfo) ? CultureInfo.InvariantCulture : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            // The ReturnMessage has no out arguments and carries the call's logical context back
            // with the value.
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }

    [Fact]
    public void AWebCalAccountOpensAndItsSubscribedFeedFolderIsStoredAndCached()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-tx-" + Guid.NewGuid().ToString("N"));
        try
        {
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                // As InternetCalendars subscribes a feed: an event folder under the account folder, named by its URL.
                var controller = (IInteractionController)new SilentController().GetTransparentProxy();
                var account = new WebCalAccount(dataStore, null!, new WebCalAccountConfiguration("Feeds", true, 0) { ConfigurationUID = "webcal1" }, controller);
                var feed = new Folder(account, FolderType.Event, "Holidays", '/', (FolderFlags)4352);
                // The feed URL is set as the folder's UniqueId before CreateFolder, and the same
                // string must come back from a fresh repository.
                feed.dataObject.UniqueId = "http://127.0.0.1:1/holidays.ics";
                // Creating the folder under the account folder must both give it a stored Oid and
                // put it in FolderCache, where GetFolder returns the same instance.
                var folder = account.FolderCache.AccountFolder.CreateFolder(feed);

                Assert.NotEqual(0UL, folder.dataObject.Oid);
                Assert.Same(folder, account.FolderCache.GetFolder(folder.dataObject));
                // A separate repository opened on the account's configuration UID, webcal1, reads
                // the row back to show it was written.
                using var folders = new DbFolderRepository(dataStore, "webcal1", null!);
                Assert.Equal("http://127.0.0.1:1/holidays.ics", folders.FindByOid(folder.dataObject.Oid).UniqueId?.ToString());
            }
        }
        finally
        {
            SqliteConnection.ClearAllPools();
            Directory.Delete(location, true);
        }
    }
}
