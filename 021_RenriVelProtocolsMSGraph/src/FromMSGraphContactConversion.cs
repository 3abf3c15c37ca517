/*
 * Converts Microsoft Graph contact data (a gender string, name fields, and lists of emails,
 * websites, phones, postal addresses and IM handles) into the domain contact types. Every method
 * is static and stateless, so callers can convert any piece on its own. Each list converter maps
 * the Graph type enum to an uppercase label. It then numbers entries per label with a local
 * counter dictionary, producing identifiers such as WORK_1, WORK_2, HOME_1. A null input list
 * yields an empty collection, and null string fields become empty strings.
 */
using Microsoft.Graph.Models;
using RenriVel.Contact;
using RenriVel.Mail;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Provides methods to convert contact DTO information from MSGraph to domain-specific models.
/// </summary>
internal static class FromMSGraphContactConversion
{
    /// <summary>
    /// The match ignores case because of ToLower. A null gender skips ToLower through the
    /// null-conditional and falls to Unknown, as does any other string.
    /// </summary>
    internal static Gender ConvertGender(string gender) => gender?.ToLower() switch
    {
        "male" => Gender.Male,
        "female" => Gender.Female,
        _ => Gender.Unknown
    };

    internal static ContactName ConvertName(Microsoft.Graph.Models.Contact c)
    {
        // Each missing Graph name part becomes an empty string, and the last argument is always
        // empty.
        return new ContactName(c.Title ?? string.Empty,
                            c.GivenName ?? string.Empty,
                            c.MiddleName ?? string.Empty,
                            c.Surname ?? string.Empty,
                            c.Generation ?? string.Empty,
                            c.DisplayName ?? string.Empty,
                            c.NickName ?? string.Empty,
                            c.Initials ?? string.Empty,
                            string.Empty);
    }

    internal static List<ContactEmail> ConvertEmails(IEnumerable<TypedEmailAddress>? emailAddresses)
    {
        List<ContactEmail> list = [];
        // Holds the next number to hand out for each type label. It is created fresh on every
        // call, so numbering restarts for each list.
        Dictionary<string, int> idHelper = [];

        if (emailAddresses is null)
            return list;

        foreach (TypedEmailAddress address in emailAddresses)
        {
            // Entries without an address are skipped and use up no number, so identifiers stay
            // contiguous.
            if (address.Address is not null)
            {
                MailAddress mailAddr = MailAddress.CreateFromValid(address.Name, address.Address);
                string type = ConvertEmailType(address.Type);

                if (!idHelper.ContainsKey(type))
                {
                    idHelper[type] = 1;
                }

                // For example, types Work, Personal, Work give WORK_1, HOME_1, WORK_2.
                list.Add(new ContactEmail(mailAddr, $"{type}_{idHelper[type]}", string.Empty));
                idHelper[type]++;
            }
        }

        return list;
    }

    private static string ConvertEmailType(EmailType? type)
    {
        // Other, null and any unlisted value all map to OTHER.
        return type switch
        {
            EmailType.Work => "WORK",
            EmailType.Personal => "HOME",
            EmailType.Main => "EMAIL",
            EmailType.Other => "OTHER",
            _ => "OTHER"
        };
    }

    internal static ICollection<ContactHomepage> ConvertWebsites(IEnumerable<Website>? websites)
    {
        List<ContactHomepage> list = [];
        Dictionary<string, int> idHelper = [];

        if (websites is null)
            return list;

        foreach (Website website in websites)
        {
            // Websites without an address are skipped. A missing display name becomes an empty
            // string.
            if (website.Address != null)
            {
                var type = ConvertWebsiteType(website.Type);

                if (!idHelper.ContainsKey(type))
                {
                    idHelper[type] = 1;
                }

                list.Add(new ContactHomepage(website.Address, $"{type}_{idHelper[type]}", website.DisplayName ?? string.Empty));
                idHelper[type]++;

            }
        }

        return list;
    }

    private static string ConvertWebsiteType(WebsiteType? type)
    {
        return type switch
        {
            WebsiteType.Home => "HOME",
            WebsiteType.Work => "WORK",
            WebsiteType.Blog => "BLOG",
            WebsiteType.Profile => "PROFILE",
            _ => "OTHER"
        };
    }

    internal static IEnumerable<ContactTelephone> ConvertPhones(IEnumerable<Phone>? phones)
    {
        List<ContactTelephone> list = [];
        Dictionary<string, int> idHelper = [];
        
        if (phones is null)
            return list;

        foreach (Phone phone in phones)
        {
            // Unlike emails and websites, a phone is kept even when its number is null. The number
            // becomes an empty string and the entry still takes an identifier.
            var type = ConvertPhoneType(phone.Type);

            if (!idHelper.ContainsKey(type))
            {
                idHelper[type] = 1;
            }

            list.Add(new ContactTelephone("", phone.Number ?? "", "", $"{type}_{idHelper[type]}", ""));
            idHelper[type]++;
        }

        return list;
    }

    private static string ConvertPhoneType(PhoneType? type)
    {
        // Business becomes WORK and Mobile becomes CELL, so two mobile numbers give CELL_1 and
        // CELL_2.
        return type switch
        {
            PhoneType.Home => "HOME",
            PhoneType.Business => "WORK",
            PhoneType.Mobile => "CELL",
            PhoneType.Assistant => "ASSISTANT",
            PhoneType.HomeFax => "FAXHOME",
            PhoneType.BusinessFax => "FAXWORK",
            PhoneType.OtherFax => "FAXOTHER",
            PhoneType.Pager => "PAGER",
            PhoneType.Radio => "RADIO",
            _ => "OTHER"
        };
    }

    internal static ICollection<ContactAddress> ConvertAddresses(IEnumerable<PhysicalAddress>? postalAddresses)
    {
        List<ContactAddress> list = [];
        Dictionary<string, int> idHelper = [];
        
        if (postalAddresses is null)
            return list;

        foreach (PhysicalAddress address in postalAddresses)
        {
            var type = ConvertAddressType(address.Type);

            if (!idHelper.ContainsKey(type))
            {
                idHelper[type] = 1;
            }

            // The type identifier is the seventh argument, and every address gets the same fixed
            // 100 as its last argument.
            list.Add(new ContactAddress(string.Empty,
                                        address.Street ?? string.Empty,
                                        address.City ?? string.Empty,
                                        address.State ?? string.Empty,
                                        address.CountryOrRegion ?? string.Empty,
                                        address.PostalCode ?? string.Empty,
                                        $"{type}_{idHelper[type]}",
                                        string.Empty,
                                        string.Empty,
                                        100)
            );
            idHelper[type]++;

        }

        return list;
    }

    private static string ConvertAddressType(PhysicalAddressType? type)
    {
        // Only Home and Business are told apart. Other and null share the OTHER label.
        return type switch
        {
            PhysicalAddressType.Home => "HOME",
            PhysicalAddressType.Business => "WORK",
            _ => "OTHER"
        };
    }

    internal static ICollection<ContactIM> ConvertIM(IEnumerable<string>? imAddresses)
    {
        // The lambda below captures and increments this counter. The collection expression
        // enumerates the query at once, so entries get OTHER_1, OTHER_2 and so on in input order.
        int counter = 1;

        if (imAddresses is null)
            return [];

        // Graph gives no type for IM handles, so each one is labelled OTHER with an Unknown IM
        // type, and the raw string fills three fields.
        return [.. imAddresses.Select(i => new ContactIM(i, IMType.Unknown, i, i, string.Empty, $"OTHER_{counter++}"))];
    }
}
