/*
 * Writes one contact through DbContactRepository on a DataStore in a fresh temporary folder, then
 * closes both. It then opens a new store and repository on the same folder and looks the contact
 * up by the Oid that Add returned. The display name, file-as text, single e-mail and single
 * telephone must come back as written. The folder is deleted whatever the outcome.
 */
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job C1: a contact stored in a profile's contact repository is there, with its name and e-mail, after the profile is reopened.
public class ContactStoreTests
{
    [Fact]
    public void AStoredContactReadsBackAfterReopeningTheDataStore()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-contacts-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(location);
        try
        {
            ulong oid;
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            using (var contacts = new DbContactRepository(dataStore, location, null!))
            {
                // The item is built with its full positional constructor. The non-ASCII name, the
                // e-mail with its display name and the telephone number with spaces are the values
                // the second store must return unchanged.
                var contact = new ContactRepositoryItem(ItemFlags.None, ContactType.Contact, Gender.Unknown, DateTime.MinValue,
                    new ContactName("", "Jana", "", "Nováková", "", "Jana Nováková", "", "", ""), "Nováková, Jana", "", "", "",
                    new List<ContactEmail> { new(new MailAddress("Jana Nováková", "jana@example.org"), "work", "", 1) },
                    new List<ContactHomepage>(), new List<ContactTelephone> { new("", "+420 123 456 789", "", "mobile", "") },
                    new List<ContactAddress>(), new List<ContactIM>(), new List<ContactKey>(),
                    null!, "", "", "", new List<string>(), null!, null!, null!, null!, "", "", "", "", "", "", "",
                    DateTime.MinValue, "", "", DateTime.Now, DateTime.Now, "", "", "", null!, null!, null!, null!,
                    0, null!, null!, 0, 0, ContactClass.None, new HashSet<string>(), DateTime.MinValue, 0);
                // Add returns the stored items; the single one's Oid is kept for the lookup after
                // reopening.
                oid = contacts.Add<IContactRepositoryItem>(null!, new[] { contact }).Single().Oid;
            }

            // A second DataStore on the same location can only find the contact if the first one
            // wrote it to the files.
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            using (var contacts = new DbContactRepository(dataStore, location, null!))
            {
                var stored = contacts.FindByOid(oid);
                Assert.Equal("Jana Nováková", stored.Name.DisplayName);
                Assert.Equal("Nováková, Jana", stored.FileAs);
                Assert.Equal("jana@example.org", Assert.Single(stored.Emails).Email.Address);
                Assert.Equal("+420 123 456 789", Assert.Single(stored.Telephones).Telephone);
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
