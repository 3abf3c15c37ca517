/*
 * Converts RenriVel contact fields into Microsoft Graph contact types: gender text, typed e-mails,
 * websites, phones, IM ids and postal addresses. Purpose strings of e-mails, websites and phones
 * are first stripped of their last "_" suffix and then matched exactly and case-sensitively.
 * Addresses use a case-insensitive prefix test instead. Unmatched purposes fall to an Unknown or
 * Other value.
 */
using RenriVel.Contact;
using Microsoft.Graph.Models;

namespace RenriVel.Protocols.MSGraph;

internal static class ToMSGraphContactConversion
{
    /// <summary>
    /// Any value other than Male or Female yields an empty string.
    /// </summary>
    internal static string ConvertGender(Gender gender)
    {
        return gender switch
        {
            Gender.Male => "male",
            Gender.Female => "female",
            _ => string.Empty,
        };
    }

    internal static List<TypedEmailAddress> ConvertEmails(ICollection<ContactEmail> emails)
    {
        return emails.Select(e => new TypedEmailAddress
        {
            Name = e.Email.Name,
            Address = e.Email.Address,
            Type = ConvertEmailType(e.Purpose),
        }).ToList();
    }

    private static EmailType ConvertEmailType(string purpose)
    {
        // Only the last underscore is cut, so "WORK_2" becomes "WORK" (Work), while "A_B_C"
        // becomes "A_B" and falls to Unknown.
        var suffixIndex = purpose.LastIndexOf('_');
        var baseType = suffixIndex != -1
            ? purpose[..suffixIndex]
            : purpose;

        return baseType switch
        {
            "WORK" => EmailType.Work,
            "HOME" => EmailType.Personal,
            "EMAIL" => EmailType.Main,
            "OTHER" => EmailType.Other,
            _ => EmailType.Unknown,
        };
    }

    internal static List<Website> ConvertWebsites(IEnumerable<ContactHomepage> homePageURLs)
    {
        return homePageURLs.Select(w => new Website
        {
            Type = ConvertWebsiteType(w.Purpose),
            Address = w.Url,
        }).ToList();
    }

    private static WebsiteType ConvertWebsiteType(string purpose)
    {
        var suffixIndex = purpose.LastIndexOf('_');
        var baseType = suffixIndex != -1
            ? purpose[..suffixIndex]
            : purpose;

        return baseType switch
        {
            "HOME" => WebsiteType.Home,
            "WORK" => WebsiteType.Work,
            "BLOG" => WebsiteType.Blog,
            "PROFILE" => WebsiteType.Profile,
            _ => WebsiteType.Other,
        };
    }

    /// <summary>
    /// This is a lazy iterator. The optional assistant number is yielded after all regular phones,
    /// and only when it is not blank.
    /// </summary>
    internal static IEnumerable<Phone> ConvertPhones(IEnumerable<ContactTelephone> telephones, string? assistantPhone = null)
    {
        foreach (var phone in telephones)
        {
            yield return new Phone
            {
                Type = ConvertPhoneType(phone.Purpose),
                Number = phone.Telephone,
            };
        }

        if (!string.IsNullOrWhiteSpace(assistantPhone))
        {
            yield return new Phone
            {
                Type = PhoneType.Assistant,
                Number = assistantPhone,
            };
        }
    }

    private static PhoneType ConvertPhoneType(string purpose)
    {
        // For example, "FAXWORK_1" is cut to "FAXWORK" and becomes BusinessFax, while lowercase
        // "cell" matches nothing and becomes Other.
        var suffixIndex = purpose.LastIndexOf('_');
        var baseType = suffixIndex != -1
            ? purpose[..suffixIndex]
            : purpose;

        return baseType switch
        {
            "HOME" => PhoneType.Home,
            "WORK" => PhoneType.Business,
            "CELL" => PhoneType.Mobile,
            "ASSISTANT" => PhoneType.Assistant,
            "FAXHOME" => PhoneType.HomeFax,
            "FAXWORK" => PhoneType.BusinessFax,
            "FAXOTHER" => PhoneType.OtherFax,
            "PAGER" => PhoneType.Pager,
            "RADIO" => PhoneType.Radio,
            _ => PhoneType.Other,
        };
    }

    internal static List<string> ConvertIM(ICollection<ContactIM> instantMessengers)
    {
        // Only the Uin of each messenger entry is kept.
        return instantMessengers.Select(im => im.Uin).ToList();
    }

    internal static List<PhysicalAddress> ConvertAddresses(ICollection<ContactAddress> addresses)
    {
        return addresses.Select(a => new PhysicalAddress
        {
            Type = ConvertAddressType(a.Purpose),
            Street = a.Street,
            City = a.City,
            State = a.County,
            PostalCode = a.Zip,
            CountryOrRegion = a.Country,
        }).ToList();
    }

    private static PhysicalAddressType ConvertAddressType(string purpose)
    {
        // Unlike the other purpose mappers, this one ignores case and checks only the prefix, so
        // both "home_1" and "HOMEOFFICE" become Home.
        return purpose.StartsWith("HOME", StringComparison.OrdinalIgnoreCase)
            ? PhysicalAddressType.Home
            : purpose.StartsWith("WORK", StringComparison.OrdinalIgnoreCase)
            ? PhysicalAddressType.Business
            : PhysicalAddressType.Other;
    }
}
