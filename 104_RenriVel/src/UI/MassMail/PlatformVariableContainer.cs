/*
 * Builds the fixed catalog of placeholder variables used by mass mail, each pairing a key string
 * with a localized label, a category and a delegate that turns a recipient object into text. The
 * date variables ignore the object and read the current clock. The recipient-specific variables
 * read a ContactItem and, for a few name and email fields, fall back to a MailAddress. The
 * constructor creates the five categories first, then every variable, then the list that fixes
 * their enumeration order, and finally a filtered view of the recipient-specific ones. The
 * constructor is private, so Current holds the one instance this class creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Utils;
using RenriVel.Utils.Text;

namespace RenriVel.UI.MassMail;

/// <summary>
/// Supplies the concrete variable and category set that the VariableContainer overrides expose.
/// Resolvers return null when the object is of a type they do not handle, so callers can tell "not
/// applicable" apart from an empty value.
/// </summary>
public class PlatformVariableContainer : VariableContainer
{
    /// <summary>
    /// Each public field is assigned exactly once in the constructor and is also placed in
    /// allVariables. Callers can therefore reach a specific variable directly, or reach it by
    /// enumeration.
    /// </summary>
    public readonly Variable DateVariable;
    public readonly Variable LongDateVariable;
    public readonly Variable DateTimeVariable;
    public readonly Variable MonthVariable;
    public readonly Variable FullNameVariable;
    public readonly Variable FirstNameVariable;
    public readonly Variable MiddleNameVariable;
    public readonly Variable SurnameVariable;
    public readonly Variable NicknameVariable;
    public readonly Variable SalutationVariable;
    public readonly Variable PrefixVariable;
    public readonly Variable SuffixVariable;
    public readonly Variable TitleVariable;
    public readonly Variable CompanyVariable;
    public readonly Variable DepartmentVariable;
    public readonly Variable ProfessionVariable;
    public readonly Variable OfficeVariable;
    public readonly Variable ManagerNameVariable;
    public readonly Variable ManagerPhoneVariable;
    public readonly Variable ReferredByVariable;
    public readonly Variable BankAccountVariable;
    public readonly Variable NotesVariable;
    public readonly Variable BirthdayVariable;
    public readonly Variable HomeAddressVariable;
    public readonly Variable HomeAddressVariableSingleline;
    public readonly Variable WorkAddressVariable;
    public readonly Variable WorkAddressVariableSingleline;
    public readonly Variable MailAddressVariable;
    public readonly Variable WorkMailAddressVariable;
    public readonly Variable MailDisplayVariable;
    public readonly Variable WorkStreetVariable;
    public readonly Variable WorkCityVariable;
    public readonly Variable WorkCountyVariable;
    public readonly Variable WorkZipVariable;
    public readonly Variable WorkCountryVariable;
    public readonly Variable HomeMailAddressVariable;
    public readonly Variable MobilePhoneVariable;
    public readonly Variable HomePhoneVariable;
    public readonly Variable WorkPhoneVariable;
    public readonly Variable FaxWorkVariable;
    public readonly Variable HomeFaxVariable;
    public readonly Variable CompanyPhoneVariable;
    public readonly Variable WebpageVariable;
    public readonly Variable Webpage2Variable;
    public readonly Variable FreeBusyUrlVariable;
    public readonly Variable CalendarUriVariable;
    public readonly Variable CalendarRequestUriVariable;
    /// <summary>
    /// These categories are created before any Variable because each Variable constructor call
    /// receives one of them. The field name EmailCatetegory is used as it stands throughout.
    /// </summary>
    public readonly VariableCategory DateCategory;
    public readonly VariableCategory ContactCategory;
    public readonly VariableCategory AddressCategory;
    public readonly VariableCategory EmailCatetegory;
    public readonly VariableCategory PhoneCategory;
    /// <summary>
    /// The order of this list is the order AllVariables yields, and it differs from construction
    /// order. For example, MailDisplayVariable follows MailAddressVariable here, although it is
    /// built after the work and home email variables.
    /// </summary>
    private readonly List<Variable> allVariables;
    private readonly List<VariableCategory> allCategories;
    /// <summary>
    /// Holds a deferred LINQ query over allVariables, not a materialized list, so the filter runs
    /// again on every enumeration.
    /// </summary>
    private readonly IEnumerable<Variable> recipientSpecificVariables;

    public override IEnumerable<Variable> AllVariables
    {
        get
        {
            // Returns the backing list itself, typed as IEnumerable, without copying it.
            return allVariables;
        }
    }

    public override IEnumerable<VariableCategory> AllCategories
    {
        get
        {
            // Yields the five categories in the order set in the constructor: date, contact,
            // address, email, phone.
            return allCategories;
        }
    }

    public override IEnumerable<Variable> RecipientSpecificVariables
    {
        get
        {
            // Each enumeration re-runs the VariableType filter against allVariables.
            return recipientSpecificVariables;
        }
    }

    /// <summary>
    /// Order matters: categories must exist before the variables that reference them, and
    /// allVariables must be filled before the recipient-specific query that reads it is built.
    /// </summary>
    private PlatformVariableContainer()
    {
        // Each label is a lambda that reads the resource property when it is invoked, not once at
        // construction time.
        DateCategory = new VariableCategory(() => Resources.UI.MassMail.Date);
        ContactCategory = new VariableCategory(() => Resources.UI.MassMail.Contact);
        AddressCategory = new VariableCategory(() => Resources.UI.MassMail.Address);
        EmailCatetegory = new VariableCategory(() => Resources.UI.MassMail.Email);
        PhoneCategory = new VariableCategory(() => Resources.UI.MassMail.Phone);
        allCategories = [DateCategory, ContactCategory, AddressCategory, EmailCatetegory, PhoneCategory];
        // The date variables are General and ignore their argument, so every resolution reads
        // DateTime.Now anew. The object initializer sets SupportsFallback to false after the
        // constructor runs.
        DateVariable = new Variable("Date", () => Resources.UI.MassMail.Date, DateCategory, o => DateTimeUtils.ToShortDateString(DateTime.Now), VariableType.General)
        {
            SupportsFallback = false
        };
        // Formats the current time with DateTimeToShortDate, not with ToShortDateString as the
        // plain Date variable does.
        LongDateVariable = new Variable("Long Date", () => Resources.UI.MassMail.LongDate, DateCategory, o => DateTimeUtils.DateTimeToShortDate(DateTime.Now), VariableType.General)
        {
            SupportsFallback = false
        };
        // The "g" pattern is the standard general date/time format with a short time.
        DateTimeVariable = new Variable("Date and Time", () => Resources.UI.MassMail.DateAndTime, DateCategory, o => DateTimeUtils.ToSafeString(DateTime.Now, "g"), VariableType.General)
        {
            SupportsFallback = false
        };
        // Uses the two-parameter (o, key) resolver overload and ignores both arguments. "MMMM"
        // gives the full month name of the current date.
        MonthVariable = new Variable("month", () => Resources.UI.MassMail.Month, DateCategory, (o, key) => DateTimeUtils.ToSafeString(DateTime.Now, "MMMM"), VariableType.General)
        {
            SupportsFallback = false
        };
        // Tries a ContactItem first, then a MailAddress. The as casts give null for any other
        // type, or for a null argument, and the ?. then returns null.
        FullNameVariable = new Variable("Full Name", () => Resources.UI.MassMail.FullName, ContactCategory, o =>
        {
            var contact = o as ContactItem;

            if (contact != null)
            {
                return contact.Name.DisplayName;
            }

            var recipient = o as MailAddress;
            return recipient?.Name;
        }, VariableType.RecipientSpecific);
        // For a MailAddress, the given name comes only from a successful ContactName.TryParse of
        // recipient.Name. When parsing fails, or the object is neither a ContactItem nor a
        // MailAddress, the result is null.
        FirstNameVariable = new Variable("Given Name", () => Resources.UI.MassMail.GivenName, ContactCategory, o =>
        {
            var contact = o as ContactItem;

            if (contact != null)
            {
                return contact.Name.FirstName;
            }

            var recipient = o as MailAddress;

            if (recipient is not null && RenriVel.Contact.ContactName.TryParse(recipient.Name, out var name))
            {
                return name.FirstName;
            }

            return null;
        }, VariableType.RecipientSpecific);
        // The GetContactValue variables return the selected ContactItem property, or null for any
        // non-contact object, so a MailAddress recipient gets null for these fields.
        MiddleNameVariable = new Variable("Middle Name", () => Resources.UI.MassMail.MiddleName, ContactCategory, o => GetContactValue(o, c => c.Name.MiddleName), VariableType.RecipientSpecific);
        // Follows the same contact-then-parsed-MailAddress path as the given-name variable, but
        // returns the LastName part.
        SurnameVariable = new Variable("Surname", () => Resources.UI.MassMail.Surname, ContactCategory, o =>
        {
            var contact = o as ContactItem;

            if (contact != null)
            {
                return contact.Name.LastName;
            }

            var recipient = o as MailAddress;

            if (recipient is not null && RenriVel.Contact.ContactName.TryParse(recipient.Name, out var name))
            {
                return name.LastName;
            }

            return null;
        }, VariableType.RecipientSpecific);
        NicknameVariable = new Variable("Nickname", () => Resources.UI.MassMail.Nickname, ContactCategory, o => GetContactValue(o, c => c.Name.NickName), VariableType.RecipientSpecific);
        SalutationVariable = new Variable("Salutation", () => Resources.UI.MassMail.Salutation, ContactCategory, o => GetContactValue(o, c => c.Name.Salutation), VariableType.RecipientSpecific);
        PrefixVariable = new Variable("Prefix", () => Resources.UI.MassMail.Prefix, ContactCategory, o => GetContactValue(o, c => c.Name.Prefix), VariableType.RecipientSpecific);
        SuffixVariable = new Variable("Suffix", () => Resources.UI.MassMail.Suffix, ContactCategory, o => GetContactValue(o, c => c.Name.Suffix), VariableType.RecipientSpecific);
        TitleVariable = new Variable("Job Title", () => Resources.UI.MassMail.Title, ContactCategory, o => GetContactValue(o, c => c.Title), VariableType.RecipientSpecific);
        CompanyVariable = new Variable("Company", () => Resources.UI.MassMail.Company, ContactCategory, o => GetContactValue(o, c => c.Organization), VariableType.RecipientSpecific);
        DepartmentVariable = new Variable("Department", () => Resources.UI.MassMail.Department, ContactCategory, o => GetContactValue(o, c => c.Department), VariableType.RecipientSpecific);
        ProfessionVariable = new Variable("Profession", () => Resources.UI.MassMail.Profession, ContactCategory, o => GetContactValue(o, c => c.Profession), VariableType.RecipientSpecific);
        OfficeVariable = new Variable("Office", () => Resources.UI.MassMail.Office, ContactCategory, o => GetContactValue(o, c => c.Office), VariableType.RecipientSpecific);
        ManagerNameVariable = new Variable("Manager Name", () => Resources.UI.MassMail.ManagerName, ContactCategory, o => GetContactValue(o, c => c.ManagersName), VariableType.RecipientSpecific);
        ManagerPhoneVariable = new Variable("Manager Phone", () => Resources.UI.MassMail.ManagerPhone, ContactCategory, o => GetContactValue(o, c => c.ManagersPhone), VariableType.RecipientSpecific);
        ReferredByVariable = new Variable("Referred By", () => Resources.UI.MassMail.ReferredBy, ContactCategory, o => GetContactValue(o, c => c.ReferredBy), VariableType.RecipientSpecific);
        BankAccountVariable = new Variable("Bank Account", () => Resources.UI.MassMail.BankAccount, ContactCategory, o => GetContactValue(o, c => c.BankAccount), VariableType.RecipientSpecific);
        NotesVariable = new Variable("Notes", () => Resources.UI.MassMail.Notes, ContactCategory, o => GetContactValue(o, c => c.Comment), VariableType.RecipientSpecific);
        // Placed in the date category but marked RecipientSpecific. A non-contact gives null,
        // while a contact whose Birthday is at or below DateTime.MinValue gives an empty string,
        // so a contact without a birthday is distinguished from a non-contact recipient.
        BirthdayVariable = new Variable("Birthday", () => Resources.UI.MassMail.Birthday, DateCategory, o =>
        {
            if (o is not ContactItem contact)
            {
                return null;
            }

            if (contact.Birthday <= DateTime.MinValue)
            {
                return string.Empty;
            }

            return FormatBirthday(contact.Birthday);
        }, VariableType.RecipientSpecific);
        WebpageVariable = new Variable("Webpage", () => Resources.UI.MassMail.Webpage, ContactCategory, o => GetContactValue(o, c => c.WebPage), VariableType.RecipientSpecific);
        Webpage2Variable = new Variable("Webpage2", () => Resources.UI.MassMail.Webpage2, ContactCategory, o => GetContactValue(o, c => c.WebPage2), VariableType.RecipientSpecific);
        // Takes the first address whose Purpose is exactly "HOME_1". ToString(false) produces the
        // multiline form, and the Singleline variant below passes true. A contact with no matching
        // address gives an empty string through the ??, while a non-contact gives null.
        HomeAddressVariable = new Variable("Home Address", () => Resources.UI.MassMail.HomeAddress, AddressCategory, (o, key) => o is ContactItem contact ? contact.Addresses.Where(a => a.Purpose == "HOME_1").Select(a => a.ToString(false)).FirstOrDefault() ?? string.Empty : null, VariableType.RecipientSpecific);
        HomeAddressVariableSingleline = new Variable("Home Address Singleline", () => Resources.UI.MassMail.HomeAddress_Singleline, AddressCategory, (o, key) => o is ContactItem contact ? contact.Addresses.Where(a => a.Purpose == "HOME_1").Select(a => a.ToString(true)).FirstOrDefault() ?? string.Empty : null, VariableType.RecipientSpecific);
        // Mirrors the home address pair but matches Purpose "WORK_1".
        WorkAddressVariable = new Variable("Work Address", () => Resources.UI.MassMail.WorkAddress, AddressCategory, (o, key) => o is ContactItem contact ? contact.Addresses.Where(a => a.Purpose == "WORK_1").Select(a => a.ToString(false)).FirstOrDefault() ?? string.Empty : null, VariableType.RecipientSpecific);
        WorkAddressVariableSingleline = new Variable("Work Address Singleline", () => Resources.UI.MassMail.WorkAddress_Singleline, AddressCategory, (o, key) => o is ContactItem contact ? contact.Addresses.Where(a => a.Purpose == "WORK_1").Select(a => a.ToString(true)).FirstOrDefault() ?? string.Empty : null, VariableType.RecipientSpecific);
        // These five read individual parts of the contact's WorkAddress property rather than
        // searching the Addresses list by purpose.
        WorkStreetVariable = new Variable("Work Street", () => Resources.UI.MassMail.WorkStreet, AddressCategory, o => GetContactValue(o, c => c.WorkAddress.Street), VariableType.RecipientSpecific);
        WorkCityVariable = new Variable("Work City", () => Resources.UI.MassMail.WorkCity, AddressCategory, o => GetContactValue(o, c => c.WorkAddress.City), VariableType.RecipientSpecific);
        WorkCountyVariable = new Variable("Work County", () => Resources.UI.MassMail.WorkCounty, AddressCategory, o => GetContactValue(o, c => c.WorkAddress.County), VariableType.RecipientSpecific);
        WorkZipVariable = new Variable("Work ZIP", () => Resources.UI.MassMail.WorkZip, AddressCategory, o => GetContactValue(o, c => c.WorkAddress.Zip), VariableType.RecipientSpecific);
        WorkCountryVariable = new Variable("Work Country", () => Resources.UI.MassMail.WorkCountry, AddressCategory, o => GetContactValue(o, c => c.WorkAddress.Country), VariableType.RecipientSpecific);
        // Checks MailAddress before ContactItem, so a MailAddress always yields its own Address. A
        // contact yields PrimaryEmailAddress, and any other object yields null.
        MailAddressVariable = new Variable("Email Address", () => Resources.UI.MassMail.EmailAddress, EmailCatetegory, o =>
        {
            var recipient = o as MailAddress;

            if (recipient is not null)
            {
                return recipient.Address;
            }

            if (o is ContactItem contact)
            {
                return contact.PrimaryEmailAddress;
            }

            return null;
        }, VariableType.RecipientSpecific)
        {
            SupportsFallback = false
        };
        // The work and home email variables, like the primary one, turn fallback off; they return
        // null for MailAddress recipients.
        WorkMailAddressVariable = new Variable("Work Email Address", () => Resources.UI.MassMail.WorkEmailAddress, EmailCatetegory, o => GetContactValue(o, c => c.WorkEmailAddress), VariableType.RecipientSpecific)
        {
            SupportsFallback = false
        };
        HomeMailAddressVariable = new Variable("Home Email Address", () => Resources.UI.MassMail.HomeEmail, EmailCatetegory, o => GetContactValue(o, c => c.HomeEmailAddress), VariableType.RecipientSpecific)
        {
            SupportsFallback = false
        };
        // A MailAddress yields its Name, even when that Name is null. For a contact, the local
        // named purpose holds PrimaryEmailDisplayAs. When that is null or empty, the contact's
        // DisplayName is used instead; for example, an empty display-as value with the display
        // name "A B" gives "A B".
        MailDisplayVariable = new Variable("Display As", () => Resources.UI.MassMail.DisplayAs, EmailCatetegory, o =>
        {
            var recipient = o as MailAddress;
            if (recipient is not null)
            {
                return recipient.Name;
            }

            if (o is not ContactItem contact)
            {
                return null;
            }

            var purpose = contact.PrimaryEmailDisplayAs;

            if (string.IsNullOrEmpty(purpose))
            {
                return contact.Name.DisplayName;
            }

            return purpose;
        }, VariableType.RecipientSpecific)
        {
            SupportsFallback = false
        };
        // The phone variables read single contact properties through GetContactValue; this one and
        // the next five all go into PhoneCategory.
        MobilePhoneVariable = new Variable("Mobile Phone", () => Resources.UI.MassMail.MobilePhone, PhoneCategory, o => GetContactValue(o, c => c.MobilePhone), VariableType.RecipientSpecific);
        HomePhoneVariable = new Variable("Home Phone", () => Resources.UI.MassMail.HomePhone, PhoneCategory, o => GetContactValue(o, c => c.HomePhone), VariableType.RecipientSpecific);
        WorkPhoneVariable = new Variable("Work Phone", () => Resources.UI.MassMail.WorkPhone, PhoneCategory, o => GetContactValue(o, c => c.WorkPhone), VariableType.RecipientSpecific);
        FaxWorkVariable = new Variable("Fax", () => Resources.UI.MassMail.WorkFax, PhoneCategory, o => GetContactValue(o, c => c.FaxWork), VariableType.RecipientSpecific);
        HomeFaxVariable = new Variable("Home Fax", () => Resources.UI.MassMail.HomeFax, PhoneCategory, o => GetContactValue(o, c => c.HomeFax), VariableType.RecipientSpecific);
        CompanyPhoneVariable = new Variable("Company Phone", () => Resources.UI.MassMail.CompanyPhone, PhoneCategory, o => GetContactValue(o, c => c.CompanyPhone), VariableType.RecipientSpecific);
        // The free/busy and calendar variables sit in ContactCategory, not in a category of their
        // own.
        FreeBusyUrlVariable = new Variable("Freebusy URL", () => Resources.UI.MassMail.FreeBusyURL, ContactCategory, o => GetContactValue(o, c => c.FreeBusyURL), VariableType.RecipientSpecific);
        CalendarUriVariable = new Variable("Calendar URI", () => Resources.UI.MassMail.CalendarURI, ContactCategory, o => GetContactValue(o, c => c.CalendarURI), VariableType.RecipientSpecific);
        CalendarRequestUriVariable = new Variable("Calendar Request URI", () => Resources.UI.MassMail.CalendarRequestURI, ContactCategory, o => GetContactValue(o, c => c.CalendarRequestURI), VariableType.RecipientSpecific);
        // Lists all 47 variables. Adding a new field without adding it here would hide it from
        // AllVariables and from RecipientSpecificVariables.
        allVariables =
        [
            DateVariable,
            LongDateVariable,
            DateTimeVariable,
            MonthVariable,
            FullNameVariable,
            FirstNameVariable,
            MiddleNameVariable,
            SurnameVariable,
            NicknameVariable,
            SalutationVariable,
            PrefixVariable,
            SuffixVariable,
            TitleVariable,
            CompanyVariable,
            DepartmentVariable,
            ProfessionVariable,
            OfficeVariable,
            ManagerNameVariable,
            ManagerPhoneVariable,
            ReferredByVariable,
            BankAccountVariable,
            NotesVariable,
            BirthdayVariable,
            HomeAddressVariable,
            HomeAddressVariableSingleline,
            WorkAddressVariable,
            WorkAddressVariableSingleline,
            WorkStreetVariable,
            WorkCityVariable,
            WorkCountyVariable,
            WorkZipVariable,
            WorkCountryVariable,
            MailAddressVariable,
            MailDisplayVariable,
            WorkMailAddressVariable,
            HomeMailAddressVariable,
            MobilePhoneVariable,
            HomePhoneVariable,
            WorkPhoneVariable,
            FaxWorkVariable,
            HomeFaxVariable,
            CompanyPhoneVariable,
            WebpageVariable,
            Webpage2Variable,
            FreeBusyUrlVariable,
            CalendarUriVariable,
            CalendarRequestUriVariable
        ];
        // Keeps the 43 RecipientSpecific variables and drops the four General date ones. Birthday
        // stays, because its type is RecipientSpecific even though its category is Date.
        recipientSpecificVariables = allVariables.Where(v => v.VariableType == VariableType.RecipientSpecific);
    }

    /// <summary>
    /// Formats a year-less date with the short-date pattern that has no year, so no placeholder
    /// year is printed. Any other date gets the normal short date string.
    /// </summary>
    private static string FormatBirthday(DateTime birthday)
    {
        if (!YearlessDateUtils.HasYear(birthday))
        {
            return DateTimeUtils.ToSafeString(birthday, DateTimeUtils.GetShortDateWithoutYearPattern());
        }

        return DateTimeUtils.ToShortDateString(birthday);
    }

    /// <summary>
    /// Shared resolver for fields that exist only on ContactItem. It returns null for any other
    /// object type and for null, and it does not guard a null result from the selector.
    /// </summary>
    private static string GetContactValue(object o, Func<ContactItem, string> selector)
    {
        if (o is ContactItem contact)
        {
            return selector(contact);
        }

        return null;
    }

    /// <summary>
    /// The auto-property initializer runs the private constructor once, when the type is
    /// initialized, and callers share the resulting instance.
    /// </summary>
    public static PlatformVariableContainer Current { get; } = new();
}
