/*
 * Reads contacts and contact groups from the XML records held directly in one cached archive
 * folder and hands them to an import target. GetItemsCount gives a total from the elementCount
 * attribute of the first contacts or groups element in each record, without parsing any items.
 * Import streams each record, and every contact or group start element is passed to readContact or
 * readDistributionList. Each of these advances the same reader to the matching end element and
 * returns a composer, which is wrapped in a ContactItem and queued. Failures are traced and
 * skipped per record, and fields read before a failure inside an item are kept.
 */
using RenriVel.Contact;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Mail;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml;

namespace RenriVel.Import.OutlookMac
{
    public class OlmContactImporter : Importer
    {
        /// <summary>
        /// The folder node whose direct record children are read; its subfolders are not visited.
        /// </summary>
        private OlmCachedEntry cachedEntry;

        public OlmContactImporter(OlmCachedEntry cachedEntry)
        {
            this.cachedEntry = cachedEntry;
        }

        /// <summary>
        /// The total comes from what each record declares about itself, not from counting contact
        /// or group elements.
        /// </summary>
        public long GetItemsCount()
        {
            long count = 0;
            var itemEntries = GetItemEntries();
            foreach (var itemEntry in itemEntries)
            {
                try
                {
                    // The entry stream is disposed at the end of each iteration, including when
                    // the catch runs.
                    using var stream = itemEntry.Open();
                    var reader = XmlReader.Create(stream);
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("contacts", StringComparison.InvariantCultureIgnoreCase) || reader.Name.Equals("groups", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // A missing or non-numeric attribute leaves itemCount at 0, so
                                // that record adds nothing, and the break stops reading once a
                                // count is found. For example, two records declaring 120 and 3
                                // give 123.
                                long.TryParse(reader.GetAttribute("elementCount"), out var itemCount);
                                count += itemCount;
                                break;
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    // A record that cannot be opened, or whose XML is malformed before the count,
                    // is traced and skipped; counts already summed from other records are kept.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading items count " + itemEntry.FullName + Environment.NewLine + e.ToString(), "OUTLOOK_MAC");
                }
            }
            return count;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            long itemCount = 0;

            // using accepts a null queue, and in that case the method only logs a warning and
            // reads no records.
            using var itemQueue = importTarget.GetImportQueue(RenriVel.Storage.Application.FolderType.Contact);

            if (itemQueue == null)
            {
                progress.LogWarning(string.Empty, Resources.Olm.ErrorFailedToGetContactImportQueue);
                return;
            }

            // GetItemEntries is a deferred query, so it reflects the folder's children at the
            // moment this loop enumerates it.
            var itemEntries = GetItemEntries();
            foreach (var itemEntry in itemEntries)
            {
                try
                {
                    using var stream = itemEntry.Open();
                    var reader = XmlReader.Create(stream);
                    // This loop reacts only to contact and group start elements and passes over
                    // everything else, including the wrapping list elements. The item readers stop
                    // on the item's end element, so the next Read here continues after that item.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Matching ignores case, and "contacts" is not equal to "contact", so
                            // the list wrapper is never taken for an item.
                            if (reader.Name.Equals("contact", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // readContact returns its composer even after an internal error,
                                // so a partly read contact is still queued.
                                var contactItem = new ContactItem(readContact(reader));
                                itemQueue.Add(contactItem, 100);
                                itemCount++;
                            }
                            else if (reader.Name.Equals("group", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var contactItem = new ContactItem(readDistributionList(reader));
                                itemQueue.Add(contactItem, 100);
                                itemCount++;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception escaping the item readers or the queue ends processing of this
                    // record only. Items already queued from it stay queued, and the loop moves to
                    // the next record.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading contacts " + itemEntry.FullName + Environment.NewLine + e.ToString(), "OUTLOOK_MAC");
                }
            }
        }

        /// <summary>
        /// Reads from the current contact start element up to its end element, mapping known OPF
        /// element names onto the composer. Address and name parts are gathered in locals and
        /// combined only after the loop, so their order in the XML does not matter. Elements with
        /// other names are passed over.
        /// </summary>
        private ContactComposer readContact(XmlReader reader)
        {
            var contact = new ContactComposer(ContactType.Contact);
            var businessCity = string.Empty;
            var businessCountry = string.Empty;
            var businessPostalCode = string.Empty;
            var businessStreet = string.Empty;

            var homeCity = string.Empty;
            var homeCountry = string.Empty;
            var homePostalCode = string.Empty;
            var homeStreet = string.Empty;

            // prefix and suffix are never assigned below, so the name built at the end always has
            // them empty.
            var firstName = string.Empty;
            var lastName = string.Empty;
            var middleName = string.Empty;
            var suffix = string.Empty;
            var prefix = string.Empty;
            var displayName = string.Empty;
            var nickname = string.Empty;

            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (string.Equals(reader.Name, "OPFContactCopyAnniversary", StringComparison.OrdinalIgnoreCase))
                        {
                            // Each matched branch ends in continue, which skips the end-element
                            // check further down for start elements.
                            contact.Anniversary = OlmUtils.ReadDateTime(reader);
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBirthday", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Birthday = OlmUtils.ReadDateTime(reader);
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessDepartment", StringComparison.OrdinalIgnoreCase))
                        {
                            // For each text field, a null from ReadString is stored as an empty
                            // string.
                            contact.Department = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessCompany", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Organization = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessOffice", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Office = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessCity", StringComparison.OrdinalIgnoreCase))
                        {
                            businessCity = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessCountry", StringComparison.OrdinalIgnoreCase))
                        {
                            businessCountry = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        // State values are read but stored nowhere, so both addresses are built
                        // without them.
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessState", StringComparison.OrdinalIgnoreCase))
                        {
                            OlmUtils.ReadString(reader);
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessStreetAddress", StringComparison.OrdinalIgnoreCase))
                        {
                            businessStreet = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessZip", StringComparison.OrdinalIgnoreCase))
                        {
                            businessPostalCode = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeCity", StringComparison.OrdinalIgnoreCase))
                        {
                            homeCity = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeCountry", StringComparison.OrdinalIgnoreCase))
                        {
                            homeCountry = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeState", StringComparison.OrdinalIgnoreCase))
                        {
                            OlmUtils.ReadString(reader);
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeStreetAddress", StringComparison.OrdinalIgnoreCase))
                        {
                            homeStreet = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeZip", StringComparison.OrdinalIgnoreCase))
                        {
                            homePostalCode = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        // Each phone element adds one entry with a fixed label, so two business
                        // phone elements both get WORK_1. A missing value becomes an empty number
                        // rather than being skipped.
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessPhone", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Telephones.Add(new ContactTelephone(string.Empty, OlmUtils.ReadString(reader) ?? string.Empty, string.Empty, "WORK_1", ""));
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyCellPhone", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Telephones.Add(new ContactTelephone(string.Empty, OlmUtils.ReadString(reader) ?? string.Empty, string.Empty, "CELL_1", ""));
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyOtherPhone", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Telephones.Add(new ContactTelephone(string.Empty, OlmUtils.ReadString(reader) ?? string.Empty, string.Empty, "OTHER_1", ""));
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyEmailAddressList", StringComparison.OrdinalIgnoreCase))
                        {
                            var addresses = OlmUtils.ReadAddresses(reader);
                            // Labels follow list position; for example, three addresses become
                            // EMAIL_1, EMAIL_2 and EMAIL_3.
                            for (var i = 0; i < addresses.Count; i++)
                            {
                                contact.Emails.Add(new ContactEmail(addresses[i], $"EMAIL_{i + 1}", ""));
                            }
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyBusinessTitle", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Title = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyDisplayName", StringComparison.OrdinalIgnoreCase))
                        {
                            displayName = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyFirstName", StringComparison.OrdinalIgnoreCase))
                        {
                            firstName = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyLastName", StringComparison.OrdinalIgnoreCase))
                        {
                            lastName = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyMiddleName", StringComparison.OrdinalIgnoreCase))
                        {
                            middleName = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyNickName", StringComparison.OrdinalIgnoreCase))
                        {
                            nickname = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        // Notes always overwrites Comment, while NotesPlain fills it only when it
                        // is still empty. As a result, Notes text wins in either order, and
                        // NotesPlain is used only when Notes is absent or empty.
                        if (string.Equals(reader.Name, "OPFContactCopyNotes", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Comment = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyNotesPlain", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.IsNullOrEmpty(contact.Comment))
                            {
                                contact.Comment = OlmUtils.ReadString(reader) ?? string.Empty;
                            }
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyHomeWebPage", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.URIs.Add(new ContactHomepage(OlmUtils.ReadString(reader) ?? string.Empty, "HOME_1", ""));
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopySpousesName", StringComparison.OrdinalIgnoreCase))
                        {
                            contact.Spouse = OlmUtils.ReadString(reader) ?? string.Empty;
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactAddPicture", StringComparison.OrdinalIgnoreCase))
                        {
                            var avatarString = OlmUtils.ReadString(reader);
                            if (avatarString != null)
                            {
                                // Text that is not valid Base64 throws FormatException, which the
                                // catch below handles. Reading of this contact then ends, so
                                // fields after the picture are not read, but the contact is still
                                // returned.
                                contact.Avatar = Convert.FromBase64String(avatarString);
                            }
                            continue;
                        }
                        if (string.Equals(reader.Name, "OPFContactCopyCategoryList", StringComparison.OrdinalIgnoreCase))
                        {
                            var categories = OlmUtils.ReadCategories(reader);
                            foreach (var category in categories)
                            {
                                contact.CategoryNames.Add(category);
                            }
                            continue;
                        }
                    }

                    // Stopping on the contact end element leaves the reader there, so Import
                    // resumes after this contact.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        if (reader.Name.Equals("contact", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is only traced, and the values gathered so far still go into the
                // composer below.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading contact item " + e.ToString(), "OUTLOOK_MAC");
            }
            // An address is added only when IsEmpty reports false, so a contact with no business
            // fields gets no WORK_1 address. The fourth argument is always passed empty.
            var businessAddress = new ContactAddress(string.Empty, businessStreet, businessCity, string.Empty, businessCountry, businessPostalCode, "WORK_1", string.Empty, string.Empty);
            if (!businessAddress.IsEmpty())
            {
                contact.Addresses.Add(businessAddress);
            }
            var homeAddress = new ContactAddress(string.Empty, homeStreet, homeCity, string.Empty, homeCountry, homePostalCode, "HOME_1", string.Empty, string.Empty);
            if (!homeAddress.IsEmpty())
            {
                contact.Addresses.Add(homeAddress);
            }
            contact.Name = new ContactName(prefix, firstName, middleName, lastName, suffix, displayName, nickname, string.Empty, string.Empty);
            return contact;
        }

        /// <summary>
        /// Reads a group from its start element up to its end element. The display name goes into
        /// both FileAs and the display-name slot of an otherwise empty ContactName. Unlike the
        /// contact fields, it is not replaced with an empty string.
        /// </summary>
        private ContactComposer readDistributionList(XmlReader reader)
        {
            var contact = new ContactComposer(ContactType.DistributionList);
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (string.Equals(reader.Name, "OPFGroupCopyDisplayName", StringComparison.OrdinalIgnoreCase))
                        {
                            var value = OlmUtils.ReadString(reader);
                            contact.FileAs = value;
                            contact.Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, value, string.Empty, string.Empty, string.Empty);
                            contact.FileAs = value;
                        }
                        else if (string.Equals(reader.Name, "OPFGroupCopyMemberList", StringComparison.OrdinalIgnoreCase))
                        {
                            var emails = OlmUtils.ReadAddresses(reader);
                            foreach (var email in emails)
                            {
                                // Each member gets a mailto URI built from its address, and a
                                // missing member name becomes empty. An address that cannot form
                                // an absolute URI throws, and the catch below keeps the members
                                // added before it.
                                contact.Members.Add(new ContactMember(new Uri("mailto:" + email.Address, UriKind.Absolute), email.Address, email.Name ?? string.Empty));
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFGroupCopyGetFlagStatus", StringComparison.OrdinalIgnoreCase))
                        {
                            // The flag status is read and discarded.
                            OlmUtils.ReadString(reader);
                        }
                    }

                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // As in readContact, stopping here lets Import continue reading after the
                        // group.
                        if (reader.Name.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading distribution list item " + e.ToString(), "OUTLOOK_MAC");
            }
            return contact;
        }

        /// <summary>
        /// Yields the zip entries of the folder's direct records, skipping nodes that have no zip
        /// entry.
        /// </summary>
        private IEnumerable<ZipArchiveEntry> GetItemEntries()
        {
            return cachedEntry.Records.Where(r => r.Entry != null).Select(r => r.Entry);
        }
    }
}
