/*
 * Turns one record of MAPI properties into a contact or a distribution list built with
 * ContactComposer, or returns null for records it does not handle. ToContact first looks up the
 * object-type and entry-id properties, picks the contact type from the object type, then walks
 * every property once. String properties are either written straight onto the card (telephones,
 * URLs, comment, organisation, languages) or kept in locals, and multi-valued binary properties
 * become member links or keys. After the loop the kept values are assembled into at most one
 * email, up to three postal addresses and the name, and FileAs falls back to the display name. The
 * order of properties in the record decides priorities and which duplicate wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Mapi.Base;
namespace RenriVel.Import.Mapi;

/// <summary>
/// Stateless converter; ToContact is its only member.
/// </summary>
public static class MapiContactConvert
{
    #region Public Methods
    /// <summary>
    /// Returns null when there is no object-type property of type Long, when its value is neither 8
    /// nor 6, or when a type-6 record has properties with both ids 0x800C and 0x800D. A null record
    /// makes the List constructor throw ArgumentNullException, and an empty one returns null.
    /// </summary>
    public static IContact ToContact(IEnumerable<MapiProperty> record)
    {
        // Copied once into a list because the properties are scanned several times (two Where
        // lookups, possibly two FirstOrDefault calls, then the foreach), so the caller's sequence
        // is enumerated only here.
        var properties = new List<MapiProperty>(record);

        // Both lookups match on id and type together, so a property with the right id but another
        // type counts as absent; if an id repeats, the first match is used.
        var objectType = properties.Where(p => p.Id == 0x0FFE && p.Type == MapiPropertyDataType.Long).FirstOrDefault();
        var entryIdProperty = properties.Where(p => p.Id == 0x0FFF && p.Type == MapiPropertyDataType.Binary).FirstOrDefault();

        // Only the object type is required; a missing entry id still yields a card, with a null id
        // passed to the composer.
        if (objectType == null)
            return null;

        ContactType type;
        // Value 8 gives a distribution list, 6 a contact, and any other value discards the record.
        switch ((uint) objectType.Value)
        {
            // Distribution lists
            case 8    :
                type = ContactType.DistributionList;
                break;
            case 6:
                // The record is skipped only when both ids are present, whatever their types;
                // either one alone still yields a contact.
                if (properties.FirstOrDefault(p => p.Id == 0x800C) != null && properties.FirstOrDefault(p => p.Id == 0x800D) != null)
                {
                    return null;
                }

                type = ContactType.Contact;
                break;
            default:
                return null;
        }

        // The id is "urn:x-entryid:" plus the Base64 of the entry-id bytes, e.g. bytes 01 02 03
        // give "urn:x-entryid:AQID". Member links below use the same form, so a list member's URI
        // equals the id of the contact whose entry id holds the same bytes.
        var card = new ContactComposer(type, entryIdProperty != null ? "urn:x-entryid:" + System.Convert.ToBase64String((byte[]) entryIdProperty.Value) : null, null);

        // Intermediate variables:
        string mapiEmailAddressType = null, mapiEmailAddress = null;

        // Address parts arrive as separate properties, so they are gathered per kind here and
        // turned into addresses only after the loop, once every part is known.
        string homePostOfficeBox = null, homeAddress = null, homeCity = null, homeState = null, homeCountry = null, homePostalCode = null;
        string workPostOfficeBox = null, workAddress = null, workCity = null, workState = null, workCountry = null, workPostalCode = null;
        string otherPostOfficeBox = null, otherAddress = null, otherCity = null, otherState = null, otherCountry = null, otherPostalCode = null;

        string displayName = null;
        string firstName = null;
        string lastName = null;
        string title = null;
        string middleName = null;
        string nickname = null;

        // For scalar fields a later duplicate overwrites an earlier one; telephones, URLs,
        // languages and keys are appended, so duplicates give several entries.
        foreach (var property in properties)
        {
            // Unicode is folded into Ansi so both string encodings go through one switch; in both
            // cases the value is read as a string.
            var type2 = property.Type == MapiPropertyDataType.UnicodeString ? MapiPropertyDataType.AnsiString : property.Type;
            if (type2 == MapiPropertyDataType.AnsiString)
            {
                var value = (string) property.Value;

                // Ids not listed here hit the default case and are dropped.
                switch ((PidTag) property.Id)
                {
                    case PidTag.DisplayName:
                        displayName = value;
                        break;
                    case PidTag.AddressType:
                        mapiEmailAddressType = value;
                        break;
                    case PidTag.EmailAddress:
                        mapiEmailAddress = value;
                        break;
                    case PidTag.Comment:
                        card.Comment = value;
                        break;
                    case PidTag.SmtpAddress:
                        // SmtpAddress forces the type to SMTP and replaces any address seen so
                        // far, but an AddressType property later in the record overwrites the type
                        // again; e.g. SmtpAddress followed by AddressType "EX" means no email is
                        // added after the loop.
                        mapiEmailAddressType = "SMTP";
                        mapiEmailAddress = value;
                        break;
                    case PidTag.CallbackTelephoneNumber:
                        // Callback and home numbers use the constructor form without a priority
                        // argument, unlike the numbered cases below.
                        card.Telephones.Add(new ContactTelephone("", value, "", "CALLBACK_1", ""));
                        break;
                    case PidTag.GivenName:
                        firstName = value;
                        break;
                    case PidTag.BusinessTelephoneNumber:
                        // Business and primary numbers always get priority 1 whatever was added
                        // before, so a card can hold more than one telephone with priority 1.
                        card.Telephones.Add(new ContactTelephone("", value, "", "WORK_1", "", 1));
                        break;
                    case PidTag.HomeTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "HOME_1", ""));
                        break;
                    case PidTag.CompanyName:
                        card.Organization = value;
                        break;
                    case PidTag.Language:
                        card.LanguageList.Add(value);
                        break;
                    case PidTag.Surname:
                        lastName = value;
                        break;
                    case PidTag.MiddleName:
                        middleName = value;
                        break;
                    case PidTag.DisplayNamePrefix:
                        title = value;
                        break;
                    case PidTag.Title:
                        card.Title = value;
                        break;
                    case PidTag.PrimaryTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "OTHER_1", "", 1));
                        break;
                    case PidTag.Business2TelephoneNumber:
                        // These cases give priority 1 only when no telephone has been added yet,
                        // else 100. E.g. record order Mobile, Pager, Business gives Mobile 1,
                        // Pager 100, Business 1.
                        card.Telephones.Add(new ContactTelephone("", value, "", "WORK_2", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.MobileTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "CELL_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.RadioTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "RADIO_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.CarTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "CAR_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.OtherTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "OTHER_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.PagerTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "PAGER_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.PrimaryFaxNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "FAXWORK_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.BusinessFaxNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "FAXWORK_2", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.HomeFaxNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "FAXHOME_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    // The unprefixed address properties feed the work address, alongside the Home
                    // and Other prefixed ones below.
                    case PidTag.Country:
                        workCountry = value;
                        break;
                    case PidTag.Locality:
                        workCity = value;
                        break;
                    case PidTag.StateOrProvince:
                        workState = value;
                        break;
                    case PidTag.StreetAddress:
                        workAddress = value;
                        break;
                    case PidTag.PostalCode:
                        workPostalCode = value;
                        break;
                    case PidTag.PostOfficeBox:
                        workPostOfficeBox = value;
                        break;
                    case PidTag.AssistantTelephoneNumber:
                        // The assistant's number is stored in its own field, not in the Telephones
                        // list, so it gets no label or priority.
                        card.AssistantsPhone  = value;
                        break;
                    case PidTag.Home2TelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "HOME_2", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.Nickname:
                        nickname = value;
                        break;
                    case PidTag.PersonalHomePage:
                        // Personal and business home pages are told apart only by their labels,
                        // URL_1 and URL_2.
                        card.URIs.Add(new ContactHomepage(value, "URL_1", ""));
                        break;
                    case PidTag.BusinessHomePage:
                        card.URIs.Add(new ContactHomepage(value, "URL_2", ""));
                        break;
                    case PidTag.CompanyMainTelephoneNumber:
                        card.Telephones.Add(new ContactTelephone("", value, "", "COMPANY_1", "", card.Telephones.Count == 0 ? 1 : 100));
                        break;
                    case PidTag.HomeAddressCity:
                        homeCity = value;
                        break;
                    case PidTag.HomeAddressCountry:
                        homeCountry = value;
                        break;
                    case PidTag.HomeAddressPostalCode:
                        homePostalCode = value;
                        break;
                    case PidTag.HomeAddressStateOrProvince:
                        homeState = value;
                        break;
                    case PidTag.HomeAddressStreet:
                        homeAddress = value;
                        break;
                    case PidTag.HomeAddressPostOfficeBox:
                        homePostOfficeBox = value;
                        break;
                    case PidTag.OtherAddressCity:
                        otherCity = value;
                        break;
                    case PidTag.OtherAddressCountry:
                        otherCountry = value;
                        break;
                    case PidTag.OtherAddressPostalCode:
                        otherPostalCode = value;
                        break;
                    case PidTag.OtherAddressStateOrProvince:
                        otherState = value;
                        break;
                    case PidTag.OtherAddressStreet:
                        otherAddress = value;
                        break;
                    case PidTag.OtherAddressPostOfficeBox:
                        otherPostOfficeBox = value;
                        break;
                    default:
                        break;
                }
            }

            else if (property.Type == MapiPropertyDataType.MvBinary)
            {
                // Other multi-valued binary properties are ignored.
                switch ((PidTag) property.Id)
                {
                    case PidTag.ContactLinkEntry:
                    {
                        // The value is read as an object array whose elements are each cast to
                        // byte[]; every link becomes one MEMBER URI in the same urn form as the
                        // card id.
                        foreach (byte[] link in (object[]) property.Value)
                        {
                            card.URIs.Add(new ContactHomepage("urn:x-entryid:" + System.Convert.ToBase64String(link), "MEMBER", string.Empty));
                        }

                        break;
                    }
                    case PidTag.UserX509Certificate:
                    case PidTag.ActiveDirectoryX509Certificate:
                        {
                            // The counter is declared inside this case block, so numbering
                            // restarts at KEY_1 for each certificate property; a user list and an
                            // Active Directory list of certificates both begin at KEY_1.
                            var index = 0;
                            foreach (byte[] certificate in (object[]) property.Value)
                            {
                                // Pre-increment makes the first key KEY_1, the second KEY_2, and
                                // so on within one property.
                                card.Keys.Add(new ContactKey("KEY_" + ++index, 1, "application/x-x509-ca-cert", certificate));
                            }
                        }
                        break;
                }
            }
        }

        // Create the email address this card
        if (mapiEmailAddressType == "SMTP" && mapiEmailAddress != null && MailAddress.TryCreate(mapiEmailAddress, out MailAddress address))
            card.Emails.Add(new ContactEmail(address, "EMAIL_1", "", 1));

        // Add the 'work' address.
        if (workPostOfficeBox != null || workAddress != null || workCity != null || workState != null || workPostalCode != null || workCountry != null)
        {
            // An address is built only if at least one of its six parts was seen, with missing
            // parts given as empty strings. Work, home and other are added in that order, so the
            // first present gets priority 1 and the rest 100; e.g. with only home and other parts,
            // home gets 1 and other 100.
            card.Addresses.Add(new ContactAddress(workPostOfficeBox ?? string.Empty, workAddress ?? string.Empty, workCity ?? string.Empty, workState ?? string.Empty, workCountry ?? string.Empty, workPostalCode ?? string.Empty, "WORK_1", string.Empty, string.Empty, card.Addresses.Count == 0 ? 1 : 100));
        }

        // Add the 'home' address.
        if (homePostOfficeBox != null || homeAddress != null || homeCity != null || homeState != null || homePostalCode != null || homeCountry != null)
        {
            // Home is second in line and gets priority 1 only when no work part was seen.
            card.Addresses.Add(new ContactAddress(homePostOfficeBox ?? string.Empty, homeAddress ?? string.Empty, homeCity ?? string.Empty, homeState ?? string.Empty, homeCountry ?? string.Empty, homePostalCode ?? string.Empty, "HOME_1", string.Empty, string.Empty, card.Addresses.Count == 0 ? 1 : 100));
        }

        // Add the 'other' address.
        if (otherPostOfficeBox != null || otherAddress != null || otherCity != null || otherState != null || otherPostalCode != null || otherCountry != null)
        {
            // Other gets priority 1 only when neither a work nor a home address was added.
            card.Addresses.Add(new ContactAddress(otherPostOfficeBox ?? string.Empty, otherAddress ?? string.Empty, otherCity ?? string.Empty, otherState ?? string.Empty, otherCountry ?? string.Empty, otherPostalCode ?? string.Empty, "OTHER_1", string.Empty, string.Empty, card.Addresses.Count == 0 ? 1 : 100));
        }

        // Assign the contact name to the card
        card.Name =
            (new ContactName(
                title        ?? string.Empty,
                firstName    ?? string.Empty,
                middleName   ?? string.Empty,
                lastName     ?? string.Empty,
                String.Empty,
                displayName  ?? string.Empty,
                nickname     ?? string.Empty,
                String.Empty,
                String.Empty));

        // FileAs is filled only when nothing set it already; it reads DisplayName from the name
        // assigned just above, so that assignment must come first.
        if (String.IsNullOrEmpty(card.FileAs))
            card.FileAs = card.Name.DisplayName;
        // The composer is returned as the IContact; any card returned here has already passed the
        // object-type checks above.
        return card;
    }
    #endregion
}
