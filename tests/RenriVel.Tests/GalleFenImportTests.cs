/*
 * Builds throwaway SQLite databases in the temp directory with the tables a GalleFen import reads,
 * each holding one contact with one field row, and hands them to GalleFenImporter. With every
 * table present, the single address book becomes one account whose contact importers deliver that
 * contact with its last name and e-mail address. Leaving out the categories table makes the import
 * throw an unsupported-schema error that names that table. Each test deletes its file in finally.
 */
using Microsoft.Data.Sqlite;
using RenriVel.Accounts;
using RenriVel.Import.GalleFen;
using RenriVel.Storage.Application.Contact;
using Xunit;

namespace RenriVel.Tests;

public class GalleFenImportTests
{
    private static string NewDatabase(bool withCategories)
    {
        var path = Path.Combine(Path.GetTempPath(), "renrivel-gallefen-" + Guid.NewGuid().ToString("N") + ".db");
        // Pooling=False closes the underlying file when the connection is disposed, so File.Delete
        // at the end of a test can remove it.
        using var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False");
        connection.Open();
        using var command = connection.CreateCommand();
        // The field row points at contact 1 through LocalContactId. The withCategories flag only
        // decides whether the categories table exists; the table stays empty either way.
        command.CommandText =
            "create table SchemaInfo(Version integer); insert into SchemaInfo values(12);" +
            "create table LocalContacts(Id integer, LocalContactAccountId integer, NamePrefix text, FirstName text, MiddleName text, LastName text, NameSuffix text, NickName text, IsAvatarModified integer, Avatar blob);" +
            "create table LocalContactFields(LocalContactId integer, Category integer, Type integer, Value text, CustomLabel text);" +
            "create table LocalContactPostalAddresses(LocalContactId integer, Type integer, CustomLabel text, Street text, City text, Region text, Country text, Postcode text);" +
            (withCategories ? "create table LocalContactCategories(LocalContactId integer, Name text);" : "") +
            "insert into LocalContacts values(1, 7, null, 'Ada', null, 'Lovelace', null, null, 0, null);" +
            "insert into LocalContactFields values(1, 0, 0, 'ada@example.org', null);";
        command.ExecuteNonQuery();
        return path;
    }

    [Fact]
    public void EachAddressBookIsAnAccountWhoseContactsAreImported()
    {
        var path = NewDatabase(withCategories: true);
        try
        {
            var account = Assert.Single(new GalleFenImporter(path).Accounts);
            Assert.Equal("Local Contacts", account.AccountName);

            var target = new ImportRecorder();
            // The recorder serves as both import targets, and every contact importer of the
            // account runs against it.
            foreach (var importer in account.GetImporters(AccountType.Contact))
                importer.Import(CancellationToken.None, target, target);

            var contact = Assert.IsType<ContactItem>(Assert.Single(target.In("Contact:")));
            Assert.Equal("Lovelace", contact.Name.LastName);
            Assert.Equal("ada@example.org", contact.Emails.Single().Email.Address);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ADatabaseWithoutATableTheImportReadsIsRefused()
    {
        var path = NewDatabase(withCategories: false);
        try
        {
            // The lambda covers both construction and the Accounts read, so either may throw;
            // Issues must hold exactly one entry.
            var error = Assert.Throws<GalleFenUnsupportedSchemaException>(() => new GalleFenImporter(path).Accounts);
            Assert.Equal("LocalContactCategories", Assert.Single(error.Issues).TableName);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
