using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using RenriVel.Contact;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

using Microsoft.Data.Sqlite;

using VObjectCard = RenriVel.VObject.Card;
using VObjectCardReader = RenriVel.VObject.CardReader;

namespace RenriVel.Import.Thunderbird;

/// <summary>
/// Imports contacts from the Thunderbird contact storage format.
/// </summary>
internal class ThunderbirdSqlContactImporter(string file) : Importer
{
    /// <summary>
    /// All reads share the one connection and the one import queue. Both are disposed when the
    /// method leaves, whether it finishes or fails.
    /// </summary>
    public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
    {
        try
        {
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before contact import", "THUNDERBIRD");

            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                // Maps a Thunderbird card uid to the item queued for it. Both contact paths fill
                // it, and CreateDistributionList only reads it. Dictionary.Add throws if the same
                // uid appears twice.
                var contactsWithOriginalUid = new Dictionary<string, ContactItem>();

                // An empty folder path is passed, so contacts and lists go into the same queue.
                using (var queue = target.GetImportQueue(FolderType.Contact, Array.Empty<string>()))
                {
                    long userVersion = 0;
                    using (var command = new SqliteCommand("pragma user_version", connection))
                    {
                        // Microsoft.Data.Sqlite returns SQLite integers as Int64, so the boxed
                        // result is cast straight to long.
                        userVersion = (long)command.ExecuteScalar();
                    }

                    // Example: a database reporting user_version 2 is read field by field from
                    // properties, while one reporting 3 or higher is read from its stored vCards.
                    if (userVersion < 3)
                    {
                        /*
                         * This is the original format when everything is normalized in SQL. When up
                         * to date we instead moved to storing vCard inside the database and only
                         * keep a uid column.
                         *
                         * https://searchfox.org/mozilla-central/rev/c8ffd0b217646aec36b872c4de51343c7dfeaaa6/comm/mail/components/addrbook/modules/AddrBookCardDAV.jsm#314
                         */
                        using (var command = new SqliteCommand("SELECT uid FROM cards", connection))
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Cancellation is checked once per card. The
                                // OperationCanceledException it throws passes through the catch at
                                // the end of the method.
                                cancellationToken.ThrowIfCancellationRequested();

                                string uniqueId = reader.GetString(0);
                                // A second command runs on the same connection while this reader
                                // is still open, once for each card.
                                var composer = CreateContactComposer(connection, uniqueId);
                                var item = new ContactItem(composer);
                                contactsWithOriginalUid.Add(uniqueId, item);
                                queue.Add(item, 100);
                            }
                        }
                    }
                    else
                    {
                        // Column 1 (card) is the owning card's uid and column 2 (value) is the
                        // vCard text. Only rows whose name is '_vCard' are returned, so there is
                        // one row per card that has stored vCard text.
                        using (var command = new SqliteCommand("select rowid, card, value from properties where name='_vCard'", connection))
                        using (var reader = command.ExecuteReader())
                        {
                            /*
                             * This latest version of the storage format of addressbook in thunderbird it
                             * simply stores vCard text representation of the contact in the database
                             * along with the list this is saved in. The storage format for majority of
                             * cards can thus be handle via our VObject Card parser.
                             *
                             * https://searchfox.org/mozilla-central/rev/c8ffd0b217646aec36b872c4de51343c7dfeaaa6/comm/mail/components/addrbook/modules/AddrBookCardDAV.jsm#314
                             */
                            while (reader.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();

                                // The uid is read outside the try so the failure message below can
                                // name the card.
                                string uniqueId = reader.GetString(1);
                                try
                                {
                                    var card = new VObjectCard();
                                    // The vCard text is read from the value column through a
                                    // stream and loaded into a fresh Card, which ContactConvert
                                    // then turns into a contact.
                                    using (var vcardReader = new VObjectCardReader(reader.GetStream(2)))
                                    {
                                        vcardReader.LoadCard(card);
                                        var item = new ContactItem(ContactConvert.ToContact(card));
                                        contactsWithOriginalUid.Add(uniqueId, item);
                                        queue.Add(item, 100);
                                    }
                                }
                                catch (FormatException fe)
                                {
                                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Failed to import contact {uniqueId}: {fe}", "THUNDERBIRD");
                                }
                            }
                        }
                    }

                    // Lists are read only after the contact pass, whichever schema path ran, so
                    // every imported card can already be found by uid.
                    using (var command = new SqliteCommand("SELECT * FROM lists", connection))
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            // The current lists row is passed in through the reader, and
                            // CreateDistributionList reads its columns by name.
                            var composer = CreateDistributionList(connection, reader, contactsWithOriginalUid);
                            var item = new ContactItem(composer);
                            queue.Add(item, 100);
                        }
                    }
                }
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After contact import", "THUNDERBIRD");
        }
        catch (Exception ex)
        {
            // A cancellation is rethrown unchanged so the caller sees it. Every other exception is
            // written to the trace and swallowed, so the caller sees a normal return.
            switch (ex)
            {
                case OperationCanceledException:
                    throw;
            }

            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Exception occured when reading contact db at '" + file + "'", "THUNDERBIRD");
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "THUNDERBIRD");
        }
    }

    /// <summary>
    /// Abook.sqlite db includes a properties table which contains properties, one for each field in the
    /// AB. By going through each card UID in the cards table, get each props for that card and use the
    /// info to populate our contact model.
    ///
    /// https://searchfox.org/mozilla-central/source/comm/mailnews/addrbook/AddrBookCard.cpp
    ///
    /// https://searchfox.org/mozilla-central/source/comm/mailnews/addrbook/AddrBookCard.h
    /// </summary>
    /// <param name="connection">the database connection for abook.sqlite</param>
    /// <param name="uid">the unique identifier of the contact in thunderbird.</param>
    /// <returns>a resulting <see cref="ContactComposer"/> which includes the extracted contact information.
    /// </returns>
    private ContactComposer CreateContactComposer(SqliteConnection connection, string uid)
    {
        // Name and address parts are held in locals because their rows can arrive in any order.
        // They are combined into a ContactName and ContactAddress records only after every row has
        // been read. Each local starts as an empty string, so a missing property leaves its part
        // empty.
        var composer = new ContactComposer(ContactType.Contact);
        var displayName = string.Empty;
        var firstName = string.Empty;
        var middleName = string.Empty;
        var lastName = string.Empty;
        var suffix = string.Empty;
        var prefix = string.Empty;
        var homeAddress = string.Empty;
        var homeAddress2 = string.Empty;
        var homeCity = string.Empty;
        var homeZip = string.Empty;
        var homeState = string.Empty;
        var homeCountry = string.Empty;
        var workAddress = string.Empty;
        var workAddress2 = string.Empty;
        var workCity = string.Empty;
        var workZip = string.Empty;
        var workState = string.Empty;
        var workCountry = string.Empty;

        // SQLite accepts == as equality, so this returns every name/value property row stored for
        // this card.
        using (var command = new SqliteCommand("SELECT name, value FROM properties WHERE card == @uid", connection))
        {
            /* NOTE: Fields that can exist are:
             * PrimaryEmail
             * LastModDate
             * ModifiedDate
             * SecondEmail
             * CardType
             * AnniversaryYear
             * AnniversaryMonth
             * AnniversaryDay
             * BirthDay
             * BirthYear
             * BirthMonth
             * RowID
             * DisplayName
             * LastName
             * FirstName
             * NameSuffix
             * NamePrefix
             * AdditionalNames
             * Notes
             * HomeCity
             * HomePhone
             * HomeZipCode
             * HomeCountry
             * WebPage2
             * HomeAddress
             * HomeAddress2
             * HomeState
             * WebPage1
             * Custom1
             * Custom2
             * Custom3
             * Custom4
             * ChatName
             * FaxNumber
             * WorkCity
             * WorkAddress
             * WorkAddress2
             * CellularNumber
             * PagerNumber
             * JobTitle
             * Department
             * Company
             * WorkPhone
             * WorkCountry
             * WorkZipCode
             * PhotoName
             * PhotoType
             * LowercasePrimaryEmail
             *  _PhotoURI
             * _GeneratePhoto
             * _PhotoName
             * _HTTP-ETag
             * _GoogleAccounts
             * _IsPhotoFetchRequired
             * PhoneticFirstName
             * PhoneticLastName
             * _vCard
             */
            command.Parameters.AddWithValue("@uid", uid);
            using var reader = command.ExecuteReader();

            while (reader.Read())
            {
                // The name is read as object and checked for string, so a row whose name is NULL,
                // or not text, is ignored. Names not matched by a case below, such as Custom1 or
                // PhotoName, are also ignored.
                object rawField = reader["name"];
                string value = (string)reader["value"];

                if (rawField is string field)
                {
                    switch (field)
                    {
                        // Each email row adds a new entry built through MailAddress.Create, tagged
                        // EMAIL_1 for the primary address and EMAIL_2 for the second.
                        case "PrimaryEmail":
                            composer.Emails.Add(new ContactEmail(MailAddress.Create(value),
                                "EMAIL_1", string.Empty));
                            break;
                        case "SecondEmail":
                            composer.Emails.Add(new ContactEmail(MailAddress.Create(value),
                                "EMAIL_2", string.Empty));
                            break;
                        // Year, month and day arrive as separate rows in any order. Each case
                        // rebuilds the date from the two parts already set plus the new one. If
                        // that combination is not a valid date, DateTime throws, the exception is
                        // swallowed, and the new part is lost. Example: if the month is already 2,
                        // a day of 30 is dropped and the previous date is kept.
                        case "AnniversaryMonth":
                            {
                                if (int.TryParse(value, out int month))
                                {
                                    try
                                    {
                                        composer.Anniversary = new DateTime(
                                            composer.Anniversary.Year,
                                            month,
                                            composer.Anniversary.Day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {

                                    }
                                }
                                break;
                            }
                        case "AnniversaryYear":
                            {
                                if (int.TryParse(value, out int year))
                                {
                                    try
                                    {
                                        composer.Anniversary = new DateTime(
                                            year,
                                            composer.Anniversary.Month,
                                            composer.Anniversary.Day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                    }
                                }

                                break;
                            }
                        case "AnniversaryDay":
                            {
                                if (int.TryParse(value, out int day))
                                {
                                    try
                                    {
                                        composer.Anniversary = new DateTime(
                                            composer.Anniversary.Year,
                                            composer.Anniversary.Month,
                                            day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                    }
                                }
                                break;
                            }
                        // The birthday is built the same way as the anniversary. Each part
                        // replaces only its own component, and a part that makes an invalid date
                        // is discarded.
                        case "BirthDay":
                            {
                                if (int.TryParse(value, out int day))
                                {
                                    try
                                    {
                                        composer.Birthday = new DateTime(
                                            composer.Birthday.Year,
                                            composer.Birthday.Month,
                                            day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                    }
                                }

                                break;
                            }
                        case "BirthYear":
                            {
                                if (int.TryParse(value, out int year))
                                {
                                    try
                                    {
                                        composer.Birthday = new DateTime(
                                            year,
                                            composer.Birthday.Month,
                                            composer.Birthday.Day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                    }
                                }

                                break;
                            }
                        case "BirthMonth":
                            {
                                if (int.TryParse(value, out int month))
                                {
                                    try
                                    {
                                        composer.Birthday = new DateTime(
                                            composer.Birthday.Year,
                                            month,
                                            composer.Birthday.Day);
                                    }
                                    catch (ArgumentOutOfRangeException)
                                    {
                                    }
                                }

                                break;
                            }
                        // The display name also becomes FileAs. It is kept in a local so it can be
                        // placed in ContactName and tested for emptiness afterwards.
                        case "DisplayName":
                            composer.FileAs = value;
                            displayName = value;
                            break;
                        case "LastName":
                            lastName = value;
                            break;
                        case "FirstName":
                            firstName = value;
                            break;
                        case "NameSuffix":
                            suffix = value;
                            break;
                        case "NamePrefix":
                            prefix = value;
                            break;
                        // AdditionalNames is stored as the middle name.
                        case "AdditionalNames":
                            middleName = value;
                            break;
                        case "Notes":
                            composer.Description = value;
                            break;
                        case "HomeCity":
                            homeCity = value;
                            break;
                        case "HomeZipCode":
                            homeZip = value;
                            break;
                        case "HomeCountry":
                            homeCountry = value;
                            break;
                        case "HomeAddress":
                            homeAddress = value;
                            break;
                        case "HomeAddress2":
                            homeAddress2 = value;
                            break;
                        case "HomeState":
                            homeState = value;
                            break;
                        case "WorkCity":
                            workCity = value;
                            break;
                        case "WorkAddress":
                            workAddress = value;
                            break;
                        case "WorkAddress2":
                            workAddress2 = value;
                            break;
                        case "WorkCountry":
                            workCountry = value;
                            break;
                        case "WorkZipCode":
                            workZip = value;
                            break;
                        case "WorkState":
                            workState = value;
                            break;
                        // Each phone row adds its own entry, with the number in the second
                        // argument and a type tag: FAX_1, PAGER_1, WORK_1, MOBILE_1 or HOME_1.
                        case "FaxNumber":
                            composer.Telephones.Add(new ContactTelephone(
                                string.Empty,
                                value,
                                string.Empty,
                                "FAX_1",
                                string.Empty));
                            break;
                        case "PagerNumber":
                            composer.Telephones.Add(new ContactTelephone(
                                string.Empty,
                                value,
                                string.Empty,
                                "PAGER_1",
                                string.Empty));
                            break;
                        case "WorkPhone":
                            composer.Telephones.Add(new ContactTelephone(
                                string.Empty,
                                value,
                                string.Empty,
                                "WORK_1",
                                string.Empty));
                            break;
                        case "CellularNumber":
                            composer.Telephones.Add(new ContactTelephone(
                                string.Empty,
                                value,
                                string.Empty,
                                "MOBILE_1",
                                string.Empty));
                            break;
                        case "HomePhone":
                            composer.Telephones.Add(new ContactTelephone(
                                string.Empty,
                                value,
                                string.Empty,
                                "HOME_1",
                                string.Empty));
                            break;
                        case "JobTitle":
                            composer.Title = value;
                            break;
                        case "Department":
                            composer.Department = value;
                            break;
                        case "Company":
                            composer.Organization = value;
                            break;
                        // The two web page fields become homepage entries tagged WEBPAGE_1 and
                        // WEBPAGE_2.
                        case "WebPage1":
                            composer.URIs.Add(new ContactHomepage(value, "WEBPAGE_1", string.Empty));
                            break;
                        case "WebPage2":
                            composer.URIs.Add(new ContactHomepage(value, "WEBPAGE_2", string.Empty));
                            break;
                    }
                }
            }
        }

        // The name is built once after all rows are read, so name parts coming after DisplayName
        // are still included. Nickname and the yomi fields are always empty.
        composer.Name = new ContactName(
                prefix,         // prefix
                firstName,      // firstname
                middleName,     // middlename
                lastName,       // surname
                suffix,         // suffix
                displayName,    // display
                string.Empty,   // nickname
                string.Empty,   // yominame
                string.Empty);  // yominick

        // When the card had no DisplayName, or an empty one, the name is replaced by the result of
        // WithDefaultDisplayName. FileAs stays unset in that case.
        if (string.IsNullOrEmpty(displayName))
        {
            composer.Name = composer.Name.WithDefaultDisplayName();
        }

        // The second address line is appended to the first after Environment.NewLine, only when it
        // is non-empty. Example: "1 Main St" and "Flat 2" become two lines, while "1 Main St" with
        // no second line stays as it is.
        var workAddressRecord = new ContactAddress(
               string.Empty,
               workAddress + (workAddress2.NotNullOrEmpty() ?
                    Environment.NewLine + workAddress2 :
                    string.Empty),
               workCity,
               workState,
               workCountry,
               workZip,
               "WORK_1",
               string.Empty,
               string.Empty);

        // An address record is added only when IsEmpty reports false, so a card with no work
        // fields gets no work address.
        if (!workAddressRecord.IsEmpty())
        {
            composer.Addresses.Add(workAddressRecord);
        }

        var homeAddressRecord = new ContactAddress(
            string.Empty,
            homeAddress + (homeAddress2.NotNullOrEmpty() ?
                 Environment.NewLine + homeAddress2 :
                 string.Empty),
            homeCity,
            homeState,
            homeCountry,
            homeZip,
            "HOME_1",
            string.Empty,
            string.Empty);

        // The home address is checked the same way. When both exist, the work address is added
        // first.
        if (!homeAddressRecord.IsEmpty())
        {
            composer.Addresses.Add(homeAddressRecord);
        }

        return composer;
    }

    /// <summary>
    /// Lists are populated with list_cards, which show people in each list, stored
    /// by UID.
    ///
    /// UIDs are related to the cards table
    /// </summary>
    /// <param name="connection">the database connection for abook.sqlite</param>
    /// <param name="reader">the row of the list in the list table</param>
    /// <param name="contactsWithOriginalUid">known contacts.</param>
    /// <returns>a new instance of the <see cref="ContactComposer"/> which includes the extracted contact
    /// </returns>
    private ContactComposer CreateDistributionList(
        SqliteConnection connection,
        SqliteDataReader reader,
        Dictionary<string, ContactItem> contactsWithOriginalUid)
    {
        // The lists reader is positioned on one row by the caller and is not advanced here.
        var composer = new ContactComposer(ContactType.DistributionList);

        // uid and description are read with "as", so a NULL column becomes null. name and nickName
        // are cast directly.
        var uid = reader["uid"] as string;
        var name = (string)reader["name"];
        var nickName = (string)reader["nickName"];
        var description = reader["description"] as string;

        // list_cards links a list uid to the uids of its member cards.
        using (var command = new SqliteCommand("SELECT card FROM list_cards WHERE list == @uid", connection))
        {
            command.Parameters.AddWithValue("@uid", uid);
            using (var listReader = command.ExecuteReader())
            {
                while (listReader.Read())
                {
                    string cardUid = listReader.GetString(0);

                    // A member is added only when its card was imported above. Cards that are
                    // missing or whose vCard failed to parse are left out without notice.
                    if (contactsWithOriginalUid.TryGetValue(cardUid, out var contact))
                    {
                        // Each member points at the imported item through its ComponentUid, parsed
                        // as a relative or absolute URI, and carries that item's primary email and
                        // FileAs. A null FileAs becomes an empty string.
                        composer.Members.Add(new ContactMember(
                            new Uri(contact.ComponentUid, UriKind.RelativeOrAbsolute),
                            contact.PrimaryEmailAddress,
                            contact.FileAs ?? string.Empty));
                    }
                }
            }
        }

        // A NULL description is stored as an empty string.
        composer.Description = description ?? string.Empty;
        // The list's name becomes the display name and its nickName the nickname. All personal
        // name parts stay empty.
        composer.Name = new ContactName(
            string.Empty,   // prefix
            string.Empty,   // firstname
            string.Empty,   // middlename
            string.Empty,   // surname
            string.Empty,   // suffix
            name,           // display
            nickName,       // nickname
            string.Empty,   // yominame
            string.Empty);  // yominick
        composer.FileAs = name;
        return composer;
    }
}
