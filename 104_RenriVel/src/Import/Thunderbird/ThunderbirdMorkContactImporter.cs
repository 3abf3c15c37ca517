/*
 * Imports address book entries from a Mork database file into the contact folder of an import
 * target. Import parses the whole file up front, opens one contact import queue and passes each
 * parsed table to loadFromMorkTable. That method skips tables marked as deleted. It turns card
 * rows into contacts and list rows into distribution lists. List members are resolved through
 * findRowInTable against rows of the same table. The cancellation token only reaches the avatar
 * download over HTTP; the row loops themselves do not check it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Streams;

namespace RenriVel.Import.Thunderbird
{
    public class ThunderbirdMorkContactImporter : Importer
    {
        /// <summary>
        /// Path of the Mork file; it is read only when Import runs, not in the constructor.
        /// </summary>
        private readonly string file;

        public ThunderbirdMorkContactImporter(string file) : base()
        {
            this.file = file;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            // The file is fully parsed before the queue is opened, so a parse failure throws
            // before anything is queued.
            var morkParser = new MorkParser(file);
            var parsedFile = morkParser.Parse();

            // A single queue serves every table and is disposed only after the last table has been
            // processed.
            using (var importQueue = target.GetImportQueue(FolderType.Contact))
            {
                foreach (var parsedFileTable in parsedFile.Tables)
                {
                    this.loadFromMorkTable(importQueue, parsedFileTable, cancellationToken);
                }
            }

        }

        private void loadFromMorkTable(ImportQueue importQueue, Table table,CancellationToken cancellationToken)
        {
            // One HTTP client per table is shared by all avatar downloads of that table's rows and
            // is disposed when the method returns.
            using var httpClient = RenriVel.Program.InteractionController.CreateHttpClient();

            // Rows already handled are recorded here, so a row that occurs twice in table.Rows is
            // imported only once; Contains checks each earlier row, so the cost grows with the
            // square of the row count.
            var proccessed = new List<Row>();

            foreach (var metaTable in table.MetaTables)
            {
                foreach (var cell in metaTable.Cells)
                {
                    // A meta-table cell with column k and the deleted-kind value makes the whole
                    // table be skipped, so none of its cards or lists are imported.
                    if (cell.ResolvedColumn == "k" && cell.ResolvedValue == "ns:addrbk:db:table:kind:deleted")
                    {
                        return;
                    }
                }
            }


            foreach (var parsedRow in table.Rows)
            {
                if (proccessed.Contains(parsedRow))
                    continue;
                proccessed.Add(parsedRow);

                // Rows with exactly one cell are ignored entirely, whatever their scope.
                if (parsedRow.Cells.Count != 1)
                {
                    if (parsedRow.Id.Scope == "ns:addrbk:db:row:scope:card:all")
                    {
                        var contact = new ContactItem();

                        ((Item<ContactItem, IContactRepositoryItem>)contact).BeginUpdate();

                        // DateTime.MinValue (year 1, January 1) acts as "no birthday seen"; the
                        // year, month and day cells each replace one component and keep the other
                        // two.
                        var bday = DateTime.MinValue;

                        // These locals gather name and address parts across all cells, because the
                        // composite name and address objects are built only after the loop; title,
                        // middleName and suffix are never set by any cell and so stay empty.
                        var firstName = string.Empty;
                        var middleName = string.Empty;
                        var lastName = string.Empty;
                        var title = string.Empty;
                        var suffix = string.Empty;
                        var company = string.Empty;
                        var homeAddress = string.Empty;
                        var homeCity = string.Empty;
                        var homeState = string.Empty;
                        var homeCountry = string.Empty;
                        var homeZipCode = string.Empty;
                        var workAddress = string.Empty;
                        var workCity = string.Empty;
                        var workState = string.Empty;
                        var workCountry = string.Empty;
                        var workZipCode = string.Empty;
                        var nickname = string.Empty;

                        foreach (var cell in parsedRow.Cells)
                        {
                            // Cells whose raw value is null or empty are skipped, while the
                            // resolved value is what gets stored.
                            if (string.IsNullOrEmpty(cell.Value.Value))
                                continue;

                            switch (cell.Value.ResolvedColumn)
                            {
                                case "BirthYear":
                                    // Non-numeric years are ignored, and so is an out-of-range
                                    // year (for example 0 or 10000), because the constructor
                                    // throws and the catch keeps the previous bday.
                                    if (int.TryParse(cell.Value.ResolvedValue, out int year))
                                    {
                                        try
                                        {
                                            bday = new DateTime(year, bday.Month, bday.Day);
                                        }
                                        catch (ArgumentOutOfRangeException)
                                        {
                                        }

                                    }
                                    break;
                                case "BirthMonth":
                                    // Cell order matters: with BirthDay 31 already applied, a
                                    // later BirthMonth 2 would form February 31, throw and be
                                    // dropped, so the month stays January.
                                    if (int.TryParse(cell.Value.ResolvedValue, out int month))
                                    {
                                        try
                                        {
                                            bday = new DateTime(bday.Year, month, bday.Day);
                                        }
                                        catch (ArgumentOutOfRangeException)
                                        {
                                        }
                                    }
                                    break;
                                case "BirthDay":
                                    if (int.TryParse(cell.Value.ResolvedValue, out int day))
                                    {
                                        try
                                        {
                                            bday = new DateTime(bday.Year, bday.Month, day);
                                        }
                                        catch (ArgumentOutOfRangeException)
                                        {
                                        }
                                    }
                                    break;
                                case "Notes":
                                    contact.Comment = cell.Value.ResolvedValue;
                                    break;
                                case "DisplayName":
                                    contact.FileAs = cell.Value.ResolvedValue;
                                    break;
                                case "LastName":
                                    lastName = cell.Value.ResolvedValue;
                                    break;
                                case "FirstName":
                                    firstName = cell.Value.ResolvedValue;
                                    break;
                                case "NickName":
                                    nickname = cell.Value.ResolvedValue;
                                    break;
                                case "HomePhone":
                                    contact.HomePhone = cell.Value.ResolvedValue;
                                    break;
                                case "WorkPhone":
                                    contact.WorkPhone = cell.Value.ResolvedValue;
                                    break;
                                case "WebPage1":
                                    contact.WebPage = cell.Value.ResolvedValue;
                                    break;
                                case "WebPage2":
                                    contact.WebPage2 = cell.Value.ResolvedValue;
                                    break;
                                case "Company":
                                    contact.Organization = cell.Value.ResolvedValue;
                                    break;
                                case "Department":
                                    contact.Department = cell.Value.ResolvedValue;
                                    break;
                                case "WorkAddress":
                                    workAddress = cell.Value.ResolvedValue;
                                    break;
                                case "WorkAddress2":
                                    // The second address line is joined to the first with a
                                    // newline; if WorkAddress2 comes first, a later WorkAddress
                                    // cell overwrites it.
                                    workAddress = workAddress.Length > 0 ? $"{workAddress}\n{cell.Value.ResolvedValue}" : cell.Value.ResolvedValue;
                                    break;
                                case "WorkCity":
                                    workCity = cell.Value.ResolvedValue;
                                    break;
                                case "WorkState":
                                    workState = cell.Value.ResolvedValue;
                                    break;
                                case "WorkCountry":
                                    workCountry = cell.Value.ResolvedValue;
                                    break;
                                case "WorkZipCode":
                                    workZipCode = cell.Value.ResolvedValue;
                                    break;
                                case "HomeAddress":
                                    homeAddress = cell.Value.ResolvedValue;
                                    break;
                                case "HomeAddress2":
                                    // The same joining applies to home addresses: a later
                                    // HomeAddress cell replaces whatever HomeAddress2 put here.
                                    homeAddress = homeAddress.Length > 0 ? $"{homeAddress}\n{cell.Value.ResolvedValue}" : cell.Value.ResolvedValue;
                                    break;
                                case "HomeCity":
                                    homeCity = cell.Value.ResolvedValue;
                                    break;
                                case "HomeState":
                                    homeState = cell.Value.ResolvedValue;
                                    break;
                                case "HomeCountry":
                                    homeCountry = cell.Value.ResolvedValue;
                                    break;
                                case "HomeZipCode":
                                    homeZipCode = cell.Value.ResolvedValue;
                                    break;
                                case "FaxNumber":
                                    contact.HomeFax = cell.Value.ResolvedValue;
                                    break;
                                case "PagerNumber":
                                    // Pager and cell numbers go into the telephone list with type
                                    // tags, unlike home, work and fax, which use dedicated
                                    // properties.
                                    contact.Telephones.Add(new ContactTelephone("", cell.Value.ResolvedValue, "", "PAGER_1", ""));
                                    break;
                                case "CellularNumber":
                                    contact.Telephones.Add(new ContactTelephone("", cell.Value.ResolvedValue, "", "CELL_1", ""));
                                    break;
                                case "JobTitle":
                                    contact.Title = cell.Value.ResolvedValue;
                                    break;
                                case "PrimaryEmail":
                                    contact.Email1Address = cell.Value.ResolvedValue;
                                    break;
                                case "SecondEmail":
                                    contact.Email2Address = cell.Value.ResolvedValue;
                                    break;
                                case "PhotoURI":
                                // Both image columns write Avatar, so if a row has both, the one
                                // processed last wins.
                                case "ImageURI":
                                    string value = cell.Value.ResolvedValue;
                                    if (value.StartsWith("file:///"))
                                    {
                                        var imageFile = Uri.UnescapeDataString(value.Replace("file:///", ""));
                                        if (System.IO.File.Exists(imageFile))
                                        {
                                            try
                                            {
                                                // A read failure leaves the avatar unset and does
                                                // not stop the import of the contact.
                                                contact.Avatar = System.IO.File.ReadAllBytes(imageFile);
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                    else if (value.StartsWith("http"))
                                    {
                                        try
                                        {

                                            // The download runs synchronously on this thread and
                                            // can be cancelled through the token; any exception,
                                            // including cancellation, is swallowed by the empty
                                            // catch below.
                                            using var response = httpClient.GetAsync(value, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                                            if (response.IsSuccessStatusCode)
                                            {
                                                using (var stream = new ScatteredMemoryStream())
                                                {
                                                    response.Content.CopyTo(stream, null, cancellationToken);
                                                    // The stream is rewound after the copy before its
                                                    // bytes are taken as the avatar.
                                                    stream.Position = 0;
                                                    contact.Avatar = stream.ToArray();
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    break;
                            }
                        }

                        // The birthday is set only if at least one component changed from the
                        // MinValue default.
                        if (bday != DateTime.MinValue)
                        {
                            // Year 1 means no BirthYear cell was applied, so the current year is
                            // used; for February 29 in a non-leap current year the constructor
                            // throws and the date keeps year 1.
                            if (bday.Year == DateTime.MinValue.Year)
                            {
                                try
                                {
                                    bday = new DateTime(DateTime.Now.Year, bday.Month, bday.Day);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                }
                            }
                            contact.Birthday = bday;
                        }

                        // A work address is added only when it is not empty; the HOME_1 address
                        // below follows the same rule.
                        var workContactAddress = new ContactAddress(string.Empty, workAddress, workCity, workState, workCountry, workZipCode, "WORK_1", string.Empty, string.Empty);
                        if (!workContactAddress.IsEmpty())
                        {
                            contact.Addresses.Add(workContactAddress);
                        }

                        var homeContactAddress = new ContactAddress(string.Empty, homeAddress, homeCity, homeState, homeCountry, homeZipCode, "HOME_1", string.Empty, string.Empty);
                        if (!homeContactAddress.IsEmpty())
                        {
                            contact.Addresses.Add(homeContactAddress);
                        }

                        // The name is assembled from the collected parts, and
                        // WithDefaultDisplayName is applied on top.
                        contact.Name = new ContactName(title, firstName, middleName, lastName, suffix, string.Empty, nickname, string.Empty, string.Empty).WithDefaultDisplayName();

                        ((Item<ContactItem, IContactRepositoryItem>)contact).EndUpdate();

                        importQueue.Add(contact);
                    }
                    else if (parsedRow.Id.Scope == "ns:addrbk:db:row:scope:list:all")
                    {
                        // List rows are built through a ContactComposer of distribution-list type
                        // and wrapped in a ContactItem only when queued.
                        var contact = new ContactComposer(ContactType.DistributionList);

                        string listName = string.Empty;
                        string listNickName = string.Empty;

                        var listTotalAddresses = 0;

                        // List fields are read by column name rather than by scanning the cells,
                        // so a missing cell simply leaves the default.
                        var cell = parsedRow.GetCellByName("ListName");
                        if (cell != null)
                        {
                            listName = cell.ResolvedValue;
                        }

                        cell = parsedRow.GetCellByName("ListNickName");
                        if (cell != null)
                        {
                            listNickName = cell.ResolvedValue;
                        }

                        cell = parsedRow.GetCellByName("ListDescription");
                        if (cell != null)
                        {
                            contact.Description = cell.ResolvedValue;
                        }


                        cell = parsedRow.GetCellByName("ListTotalAddresses");
                        if (cell != null)
                        {
                            // When the count is missing or not a number, it stays or becomes 0 and
                            // no member cells are examined.
                            int.TryParse(cell.ResolvedValue, out listTotalAddresses);
                        }

                        // Members are looked up in the cells Address1 through AddressN, where N is
                        // the declared total; numbered cells beyond N are ignored.
                        for (int i = 1; i <= listTotalAddresses; i++)
                        {
                            cell = parsedRow.GetCellByName($"Address{i.ToString()}");
                            if (cell != null)
                            {
                                // The address cell holds the id of a card row in the same table;
                                // members whose row or PrimaryEmail cell is missing are skipped
                                // silently.
                                var memberRow = this.findRowInTable(cell.ResolvedValue, table);
                                if (memberRow != null)
                                {
                                    var memberAddressCell = memberRow.GetCellByName("PrimaryEmail");
                                    if (memberAddressCell != null)
                                    {
                                        var mailTo = $"mailto:{memberAddressCell.ResolvedValue}";
                                        // Each member is stored as a mailto URI built from its
                                        // primary email, with that email also as its display text.
                                        contact.Members.Add(new ContactMember(new Uri(mailTo, UriKind.Absolute), memberAddressCell.ResolvedValue, string.Empty));
                                    }
                                }
                            }
                        }


                        // The list name fills the sixth ContactName argument and the nickname the
                        // seventh; the other parts are empty.
                        contact.Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, listName, listNickName, string.Empty, string.Empty);
                        contact.FileAs = listName;

                        importQueue.Add(new ContactItem(contact));
                    }

                }

            }
        }

        /// <summary>
        /// Returns the first row in the table whose identifier, with leading '-' characters
        /// removed, matches id ignoring case, and whose scope equals the table's scope; returns
        /// null otherwise. For example, a row with identifier -1A matches id "1a".
        /// </summary>
        private Row findRowInTable(string id, Table table)
        {
            foreach (var tableRow in table.Rows)
            {
                if (tableRow.Id.Identifier.TrimStart('-').Equals(id, StringComparison.OrdinalIgnoreCase) && tableRow.Id.Scope == table.Id.Scope)
                {
                    return tableRow;
                }
            }
            return null;
        }
    }
}
