/*
 * Loads up to twenty contacts by oid into the caller's array, taking each one from the in-memory
 * object cache when it is there and querying the SQLite index table for the rest. Found rows are
 * placed back at the same positions as their oids and added to the cache. The lookup command is
 * built lazily with twenty fixed parameter slots and reused on later calls, under the objectCache
 * lock, which is taken inside the database read lock. Disposal releases this command along with
 * the other prepared commands, and small helpers pass dependent-table names to the shared removal
 * routines.
 */
using System;
using System.Collections.Generic;
using RenriVel.Contact;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Contact.Data;

/// <summary>
/// Represents an implementation of the <see cref="IContactRepository"/>
/// interface using a SQLite database to store its contacts.
/// </summary>
public partial class DbContactRepository: DbItemRepository<IContactRepositoryItem>
{
    /// <inheritdoc/>
    public sealed override void FindByOids(IList<ulong> oids, IContactRepositoryItem[] items)
    {
        // Checked before the cache is touched, so a disposed repository fails even when every oid
        // is cached.
        ThrowIfDisposed();

        var count = oids.Count;

        // The query has exactly twenty parameter slots, so larger batches are rejected, and items
        // must have a slot for each oid; for example 25 oids, or 3 oids with a 2-element array,
        // throw NotSupportedException.
        if (count > 20 || items.Length < count)
        {
            throw new NotSupportedException();
        }

        // Becomes true if any oid misses the cache, and the database is only locked and queried in
        // that case.
        var missing = false;

        lock (objectCache)
        {
            for (var i = 0; i < count; i++)
            {
                // The or-assignment collects misses over every oid without stopping early; the
                // later pass treats a null slot as one still to be found.
                missing |= !objectCache.TryGetValue(oids[i], out items[i]);
            }
        }

        if (missing)
        {
            using (databaseLock.ReadLock())
            {
                // Checked again once the read lock is held, so the state is tested after any wait
                // for the lock.
                ThrowIfDisposed();

                // Held for the whole load, so the shared command, its parameter values and
                // oidsToIndex are not changed by another caller while this batch fills and runs
                // them.
                lock (objectCache)
                {
                    if (loadOidsCommand == null)
                    {
                        loadOidsCommand = databaseConnection.CreateCommand();
                        // The column order here fixes the reader indexes 0 to 50 used in the Load
                        // call below, so adding or moving a column means renumbering those reads.
                        loadOidsCommand.CommandText =
                            "SELECT \"id\", \"flags\", \"type\", \"gender\", \"birthday\", \"prefix\", \"firstName\", \"middleName\", " +
                            "\"lastName\", \"suffix\", \"displayName\", \"nickName\", \"initials\", \"salutation\", \"fileAs\", " +
                            "\"listSubscribe\", \"listUnsubscribe\", \"listHelp\", \"comment\", \"description\", \"organization\", " +
                            "\"title\", \"avatarHash\", \"componentUid\", \"assistantsName\", \"assistantsPhone\", \"managersName\", " +
                            "\"managersPhone\", \"referredBy\", \"spouse\", \"children\", \"anniversary\", \"hobbies\", \"department\", " +
                            "\"created\", \"updated\", \"profession\", \"office\", \"bankAccount\", \"userPreferenceMessage\", " +
                            "\"userPreferenceCall\", \"userPreferenceVideo\", \"userPreferenceMail\", \"folder\", \"uniqueId\", " +
                            "\"versionId\", \"syncFlags\", \"syncFolder\", \"class\", \"lastSend\", \"sendCount\" FROM " +
                            indexTable +
                            " WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";

                        // Parameters are added in order, so Parameters[j] is the slot named
                        // @id{j+1}.
                        for (var i = 1; i <= 20; i++)
                        {
                            loadOidsCommand.AddParameter($"@id{i}", 0);
                        }
                    }

                    // Maps each oid being queried to its position in items; it is shared between
                    // calls and must be emptied first.
                    oidsToIndex.Clear();

                    // Counts the parameter slots filled so far and ends as the number of oids to
                    // query.
                    var j = 0;

                    for (var i = 0; i < count; i++)
                    {
                        if (items[i] == null)
                        {
                            // A second cache lookup picks up contacts cached by another caller
                            // between the first pass and taking the lock, so they are not queried
                            // again.
                            objectCache.TryGetValue(oids[i], out items[i]);

                            if (items[i] == null)
                            {
                                // Misses are packed into the first slots; for oids [5, 7, 9] with
                                // only 7 cached, @id1 gets 5, @id2 gets 9, oidsToIndex becomes {5:
                                // 0, 9: 2} and j ends at 2.
                                loadOidsCommand.Parameters[j++].Value = oids[i];
                                oidsToIndex[oids[i]] = i;
                            }
                        }
                    }
                    // If j is zero, the second cache pass found every missing contact and the
                    // query is skipped.
                    if (j != 0)
                    {
                        // Unused slots are set to -1 so they do not keep oids left from an earlier
                        // call on the reused command.
                        for (var i = j; i < 20; i++)
                        {
                            loadOidsCommand.Parameters[i].Value = -1;
                        }

                        // Clears any transaction left set on the reused command, so this read runs
                        // without one.
                        loadOidsCommand.Transaction = null;

                        using (var reader = loadOidsCommand.ExecuteReader())
                        {
                            // Rows can come back in any order because each is mapped back through
                            // oidsToIndex; an oid with no row leaves its slot null.
                            while (reader.Read())
                            {
                                // Dates are stored as tick counts, with birthday and anniversary
                                // read as local time and created, updated and last-send read as
                                // UTC; comment, avatar hash, component uid and the four
                                // user-preference columns may be NULL and become null strings.
                                var item = Load(
                                    (ulong)reader.GetInt64(0),              // Oid
                                    (ItemFlags)reader.GetInt64(1),          // Flags
                                    (ContactType)reader.GetInt32(2),        // Type
                                    (Gender)reader.GetInt32(3),             // Gender
                                    new DateTime(reader.GetInt64(4), DateTimeKind.Local), // Birthday
                                    reader.GetString(5),                    // Prefix
                                    reader.GetString(6),                    // FirstName
                                    reader.GetString(7),                    // MiddleName
                                    reader.GetString(8),                    // LastName
                                    reader.GetString(9),                    // Suffix
                                    reader.GetString(10),                   // DisplayName
                                    reader.GetString(11),                   // NickName
                                    reader.GetString(12),                   // Initials
                                    reader.GetString(13),                   // Salutation
                                    reader.GetString(14),                   // FileAs
                                    reader.GetString(15),                   // ListSubscribe
                                    reader.GetString(16),                   // ListUnsubscribe
                                    reader.GetString(17),                   // ListHelp
                                    reader.IsDBNull(18) ? null : reader.GetString(18), // Comment
                                    reader.GetString(19),                   // Description
                                    reader.GetString(20),                   // Organization
                                    reader.GetString(21),                   // Title
                                    reader.IsDBNull(22) ? null : reader.GetString(22), // AvatarHash
                                    reader.IsDBNull(23) ? null : reader.GetString(23), // ComponentUid
                                    reader.GetString(24),                   // AssistantsName
                                    reader.GetString(25),                   // AssistantsPhone
                                    reader.GetString(26),                   // ManagersName
                                    reader.GetString(27),                   // ManagersPhone
                                    reader.GetString(28),                   // ReferredBy
                                    reader.GetString(29),                   // Spouse
                                    reader.GetString(30),                   // Children
                                    new DateTime(reader.GetInt64(31), DateTimeKind.Local), // Anniversary
                                    reader.GetString(32),                   // Hobbies
                                    reader.GetString(33),                   // Department
                                    new DateTime(reader.GetInt64(34), DateTimeKind.Utc), // Created
                                    new DateTime(reader.GetInt64(35), DateTimeKind.Utc), // Updated
                                    reader.GetString(36),                   // Profession
                                    reader.GetString(37),                   // Office
                                    reader.GetString(38),                   // BankAccount
                                    reader.IsDBNull(39) ? null : reader.GetString(39), // UserPreferenceMessage
                                    reader.IsDBNull(40) ? null : reader.GetString(40), // UserPreferenceCall
                                    reader.IsDBNull(41) ? null : reader.GetString(41), // UserPreferenceVideo
                                    reader.IsDBNull(42) ? null : reader.GetString(42), // UserPreferenceMail
                                    (ulong)reader.GetInt64(43),             // Folder
                                    reader.GetUniqueId(44),                 // UniqueId
                                    reader.GetVersionId(45),                // VersionId
                                    (ulong)reader.GetInt64(46),             // SyncFlags
                                    (ulong)reader.GetInt64(47),             // SyncFolder
                                    reader.GetString(48),                   // Class
                                    new DateTime(reader.GetInt64(49), DateTimeKind.Utc), // LastSend
                                    reader.GetInt32(50)                     // SendCount
                                );

                                var index = oidsToIndex[item.Oid];

                                items[index] = item;

                                // Caching the loaded contact lets later calls for the same oid
                                // skip the database.
                                objectCache[item.Oid] = item;
                            }
                        }
                    }
                }
            }
        }
    }

    #region Data

    /// <summary>
    /// Built on the first FindByOids call that misses the cache, under the objectCache lock, and
    /// reused until disposal.
    /// </summary>
    private SqliteCommand? loadOidsCommand;

    #endregion

    #region Overrides

    /// <inheritdoc/>
    protected override void OnDisposingGeneratedCode()
    {
        // The base cleanup runs first, then this class's commands; each is null-conditional
        // because commands are only created when first needed.
        base.OnDisposingGeneratedCode();

        loadOidsCommand?.Dispose();

        __AddCommand0?.Dispose();
        __AddDataCommand0?.Dispose();
        __LoadDataCommand0?.Dispose();
        __UpdateDataCommand0?.Dispose();
        __RemoveDataCommand0?.Dispose();
        __AddEmailCommand0?.Dispose();
        __SelectEmailsCommand0?.Dispose();
        __AddHomepageCommand0?.Dispose();
        __SelectHomepagesCommand0?.Dispose();
        __AddTelephoneCommand0?.Dispose();
        __SelectTelephonesCommand0?.Dispose();
        __AddAddressCommand0?.Dispose();
        __SelectAddressesCommand0?.Dispose();
        __AddIMCommand0?.Dispose();
        __SelectIMCommand0?.Dispose();
        __AddLanguageCommand0?.Dispose();
        __SelectLanguagesCommand0?.Dispose();
        __AddKeyCommand0?.Dispose();
        __SelectKeysCommand0?.Dispose();
        __UpdateContactUniqueIdCommand0?.Dispose();
        __UpdateContactVersionIdCommand0?.Dispose();
        __UpdateContactSyncFlagsCommand0?.Dispose();
        __UpdateContactFolderCommand0?.Dispose();
        __UpdateContactSyncFolderCommand0?.Dispose();
        __UpdateContactTypeCommand0?.Dispose();
        __UpdateContactFlagsCommand0?.Dispose();
        __UpdateContactGenderCommand0?.Dispose();
        __UpdateContactBirthdayCommand0?.Dispose();
        __UpdateContactNameCommand0?.Dispose();
        __UpdateNameIndexCommand0?.Dispose();
        __UpdateContactFileAsCommand0?.Dispose();
        __UpdateNameIndexFileAsCommand0?.Dispose();
        __UpdateContactListSubscribeCommand0?.Dispose();
        __UpdateContactListUnsubscribeCommand0?.Dispose();
        __UpdateContactListHelpCommand0?.Dispose();
        __UpdateContactCommentCommand0?.Dispose();
        __UpdateCommentIndexCommand0?.Dispose();
        __UpdateContactDescriptionCommand0?.Dispose();
        __UpdateNameIndexOrganizationCommand0?.Dispose();
        __UpdateContactOrganizationCommand0?.Dispose();
        __UpdateContactTitleCommand0?.Dispose();
        __UpdateNameIndexTitleCommand0?.Dispose();
        __UpdateContactAssistantsNameCommand0?.Dispose();
        __UpdateContactAssistantsPhoneCommand0?.Dispose();
        __UpdateContactManagersNameCommand0?.Dispose();
        __UpdateContactManagersPhoneCommand0?.Dispose();
        __UpdateContactReferredByCommand0?.Dispose();
        __UpdateContactSpouseCommand0?.Dispose();
        __UpdateContactChildrenCommand0?.Dispose();
        __UpdateContactAnniversaryCommand0?.Dispose();
        __UpdateContactHobbiesCommand0?.Dispose();
        __UpdateContactDepartmentCommand0?.Dispose();
        __UpdateContactCreatedCommand0?.Dispose();
        __UpdateContactUpdatedCommand0?.Dispose();
        __UpdateContactProfessionCommand0?.Dispose();
        __UpdateContactOfficeCommand0?.Dispose();
        __UpdateContactBankAccountCommand0?.Dispose();
        __UpdateContactUserPreferenceMessageCommand0?.Dispose();
        __UpdateContactUserPreferenceCallCommand0?.Dispose();
        __UpdateContactUserPreferenceVideoCommand0?.Dispose();
        __UpdateContactUserPreferenceMailCommand0?.Dispose();
        __UpdateContactClassCommand0?.Dispose();
        __UpdateContactComponentUidCommand0?.Dispose();
        __UpdateContactAvatarHashCommand0?.Dispose();
        __UpdateContactLastSendCommand0?.Dispose();
        __UpdateContactSendCountCommand0?.Dispose();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Each remove helper forwards the ids with the name of the table holding that kind of
    /// dependent row.
    /// </summary>
    private void RemoveEmails(ulong[] ids)
    {
        RemoveDependentItems("ContactEmails", ids);
    }

    private void RemoveHomepages(ulong[] ids)
    {
        RemoveDependentItems("ContactHomepages", ids);
    }

    private void RemoveTelephones(ulong[] ids)
    {
        RemoveDependentItems("ContactTelephones", ids);
    }

    private void RemoveAddresses(ulong[] ids)
    {
        RemoveDependentItems("ContactAddresses", ids);
    }

    private void RemoveImIdentities(ulong[] ids)
    {
        RemoveDependentItems("ContactIM", ids);
    }

    private void RemoveLanguages(ulong[] ids)
    {
        RemoveDependentItems("ContactLanguages", ids);
    }

    /// <summary>
    /// Categories take a read-only list and go through RemoveCategoryNames instead of the
    /// table-based removal.
    /// </summary>
    private void RemoveCategories(IReadOnlyList<ulong> ids)
    {
        RemoveCategoryNames(ids);
    }

    private void RemoveKeys(ulong[] ids)
    {
        RemoveDependentItems("Keys", ids);
    }

    /// <summary>
    /// Row shape for one contact e-mail entry, with IsPrimary held as an integer.
    /// </summary>
    private record ContactEmailRow(
        ulong Id,
        string Email,
        string DisplayName,
        string Purpose,
        string Description,
        int IsPrimary
    );

    /// <summary>
    /// Row shape for one contact homepage entry.
    /// </summary>
    private record ContactHomepageRow(
        ulong Id,
        string Url,
        string Purpose,
        string Description
    );

    /// <summary>
    /// Row shape for one contact telephone entry, with the number split into prefix, number and
    /// suffix and IsPrimary held as an integer.
    /// </summary>
    private record ContactTelephoneRow(
        ulong Id,
        string Prefix,
        string Telephone,
        string Suffix,
        string Purpose,
        string Description,
        int IsPrimary
    );

    #endregion
}
