/*
 * Holds the contact fields of a PST contact item together with the table that fills them. Mappers
 * pairs each property tag with a lambda that casts the raw boxed value and stores it in one
 * property of a ContactDto. Some target properties are declared below; others, such as
 * MessageClass, Subject, Categories and the body fields, are inherited from PstItem. The
 * constructor only hands the item and file to the base class, so a property whose tag is never
 * applied keeps null, false, the zero enum value or DateTime.MinValue.
 */
using System;
using XstReader;

namespace RenriVel.Import.Pst.Dto
{
    /// <summary>
    /// Derives from PstItem, which supplies the members that Mappers assigns but that this class
    /// does not declare.
    /// </summary>
    public class ContactDto : PstItem
    {
        /// <summary>
        /// The table is static and shared by every instance, so each lambda receives its target as
        /// m instead of capturing one. Direct casts such as (string)val throw InvalidCastException
        /// when the boxed value has another runtime type, while the body entries use as and store
        /// null instead. A null val passes the reference casts but throws on the uint, bool, short
        /// and DateTime unboxes. Unboxing must match the boxed type exactly: Sensitivity expects a
        /// boxed uint, so a boxed int 2 would throw, and Gender expects a boxed short.
        /// </summary>
        internal static readonly PropertyGetters<ContactDto> Mappers =
            new PropertyGetters<ContactDto>
            {
                { EpropertyTag.MessageClass, (m, val)              => m.MessageClass = (string)val },
                { EpropertyTag.InternetCodepage, (m, val)          => m.InternetCodePage = (uint)val },
                { EpropertyTag.SubjectW, (ContactDto m, object val)=> m.Subject = NormalizeSubject((string) val) },
                { EpropertyTag.Sensitivity, (m, val)               => m.Sensitivity = (Sensitivity)(int)(uint)val },
                { EpropertyTag.HasPicture, (m, val)                => m.HasPicture = (bool)val },
                { EpropertyTag.DisplayNamePrefixW, (m, val)        => m.DisplayNamePrefix = (string)val },
                { EpropertyTag.GivenNameW, (m, val)                => m.GivenName = (string)val },
                { EpropertyTag.MiddleNameW, (m, val)               => m.MiddleName = (string)val },
                { EpropertyTag.SurnameW, (m, val)                  => m.Surname = (string)val },
                { EpropertyTag.GenerationW, (m, val)               => m.Generation = (string)val },
                { EpropertyTag.DisplayNameW, (m, val)              => m.DisplayName = (string)val },
                { EpropertyTag.NicknameW, (m, val)                 => m.Nickname = (string)val },
                { EpropertyTag.InitialsW, (m, val)                 => m.Initials = (string)val },
                { EpropertyTag.CompanyNameW, (m, val)              => m.CompanyName = (string)val },
                { EpropertyTag.Gender, (m, val)                    => m.Gender = (Gender)(short)val },
                { EpropertyTag.Birthday, (m, val)                  => m.Birthday = GetLocalTime((DateTime)val) },
                { EpropertyTag.TitleW, (m, val)                    => m.Title = (string)val },
                { EpropertyTag.AssistantNameW, (m, val)            => m.AssistentName = (string)val },
                { EpropertyTag.AssistantTelephoneNumberW, (m, val) => m.AssistentPhone = (string)val },
                { EpropertyTag.ManagerNameW, (m, val)              => m.ManagerName = (string)val },
                { EpropertyTag.SpouseNameW, (m, val)               => m.SpouseName = (string)val },
                { EpropertyTag.ChildrensNamesW, (m, val)           => m.ChildrenNames = (string[])val },
                { EpropertyTag.WeddingAnniversary, (m, val)        => m.WeddingAnniversary = GetLocalTime((DateTime)val) },
                { EpropertyTag.HobbiesW, (m, val)                  => m.Hobbies = (string)val },
                { EpropertyTag.DepartmentNameW, (m, val)           => m.DepartmentName = (string)val },
                { EpropertyTag.ProfessionW, (m, val)               => m.Profession = (string)val },
                { EpropertyTag.OfficeLocationW, (m, val)           => m.OfficeLocation = (string)val },
                { EpropertyTag.PrimaryTelephoneNumberW, (m, val)   => m.PrimaryPhone = (string)val },
                { EpropertyTag.CellularTelephoneNumberW, (m, val)  => m.CellularPhone = (string)val },
                { EpropertyTag.HomeTelephoneNumberW, (m, val)      => m.HomePhone = (string)val },
                { EpropertyTag.HomeTelephoneNumber2W, (m, val)     => m.HomePhone2 = (string)val },
                { EpropertyTag.BusinessTelephoneNumberW, (m, val)  => m.BusinessPhone = (string)val },
                { EpropertyTag.BusinessTelephoneNumber2W, (m, val) => m.BusinessPhone2 = (string)val },
                { EpropertyTag.BusinessFaxNumberW, (m, val)        => m.BusinessFax = (string)val },
                { EpropertyTag.CallbackTelephoneNumberW, (m, val)  => m.CallbackPhone = (string)val },
                { EpropertyTag.CarTelephoneNumberW, (m, val)       => m.CarPhone = (string)val },
                { EpropertyTag.CompanyMainTelephoneNumberW, (m, val) => m.CompanyMainPhone = (string)val },
                { EpropertyTag.HomeFaxNumberW, (m, val)            => m.HomeFax = (string)val },
                { EpropertyTag.IsdnNumberW, (m, val)               => m.Isdn = (string)val },
                { EpropertyTag.PrimaryFaxNumberW, (m, val)         => m.PrimaryFax = (string)val },
                { EpropertyTag.OtherTelephoneNumberW, (m, val)     => m.OtherPhone = (string)val },
                { EpropertyTag.PagerTelephoneNumberW, (m, val)     => m.Pager = (string)val },
                { EpropertyTag.RadioTelephoneNumberW, (m, val)     => m.RadioPhone = (string)val },
                { EpropertyTag.TelexNumberW, (m, val)              => m.Telex = (string)val },
                { EpropertyTag.TtyTddPhoneNumberW, (m, val)        => m.TtyTddPhone = (string)val },
                { EpropertyTag.Email1DisplayNameW, (m, val)        => m.Email1DisplayName = (string)val },
                { EpropertyTag.Email1AddressW, (m, val)            => m.Email1Address = (string)val },
                { EpropertyTag.Email2DisplayNameW, (m, val)        => m.Email2DisplayName = (string)val },
                { EpropertyTag.Email2AddressW, (m, val)            => m.Email2Address = (string)val },
                { EpropertyTag.Email3DisplayNameW, (m, val)        => m.Email3DisplayName = (string)val },
                { EpropertyTag.Email3AddressW, (m, val)            => m.Email3Address = (string)val },
                { EpropertyTag.HomeAddressW, (m, val)              => m.HomeAddress = (string)val },
                { EpropertyTag.HomeAddressStreetW, (m, val)        => m.HomeAddressStreet = (string)val },
                { EpropertyTag.HomeAddressCityW, (m, val)          => m.HomeAddressCity = (string)val },
                { EpropertyTag.HomeAddressStateOrProviceW, (m, val) => m.HomeAddressState = (string)val },
                { EpropertyTag.HomeAddressCountryW, (m, val)       => m.HomeAddressCountry = (string)val },
                { EpropertyTag.HomeAddressPostalCodeW, (m, val)    => m.HomeAddressPostalCode = (string)val },
                { EpropertyTag.BusinessAddressW, (m, val)          => m.BusinessAddress = (string)val },
                { EpropertyTag.BusinessAddressStreetW, (m, val)    => m.BusinessAddressStreet = (string)val },
                { EpropertyTag.BusinessAddressCityW, (m, val)      => m.BusinessAddressCity = (string)val },
                { EpropertyTag.BusinessAddressStateOrProvinceW, (m, val) => m.BusinessAddressState = (string)val },
                { EpropertyTag.BusinessAddressCountryW, (m, val)   => m.BusinessAddressCountry = (string)val },
                { EpropertyTag.BusinessAddressPostalCodeW, (m, val) => m.BusinessAddressPostalCode = (string)val },
                { EpropertyTag.OtherAddressW, (m, val)             => m.OtherAddress = (string)val },
                { EpropertyTag.OtherAddressStreetW, (m, val)       => m.OtherAddressStreet = (string)val },
                { EpropertyTag.OtherAddressCityW, (m, val)         => m.OtherAddressCity = (string)val },
                { EpropertyTag.OtherAddressStateOrProvinceW, (m, val) => m.OtherAddressState = (string)val },
                { EpropertyTag.OtherAddressCountryW, (m, val)      => m.OtherAddressCountry = (string)val },
                { EpropertyTag.OtherAddressPostalCodeW, (m, val)   => m.OtherAddressPostalCode = (string)val },
                { EpropertyTag.PersonalHomePageW, (m, val)         => m.PersonalHomePage = (string)val },
                { EpropertyTag.BusinessHomePageW, (m, val)         => m.BusinessHomePage = (string)val },
                { EpropertyTag.InstantMessagingAddressW, (m, val)  => m.InstantMessengerAddress = (string)val },
                { EpropertyTag.Categories, (m, val)                => m.Categories = (string[])val },
                {
                    EpropertyTag.BodyHtml, (m, val) =>
                    {
                        // The HTML body is accepted as either bytes or text, and at most one of
                        // these two as-casts succeeds. For example, the string "<p>Hi</p>" gives
                        // BodyHtml null and BodyHtmlString "<p>Hi</p>". A value of any other type
                        // leaves both null.
                        m.BodyHtml = val as byte[];
                        // Both assignments run each time the entry is applied, so a later value
                        // replaces the whole pair rather than merging with it.
                        m.BodyHtmlString = val as string;
                    }
                },
                { EpropertyTag.RtfCompressed, (m, val) => m.BodyRtf = val as byte[] },
                { EpropertyTag.BodyW, (m, val)         => m.Body = val as string },
            };

        /// <summary>
        /// Does no reading of its own: item and file go straight to the base constructor with false
        /// as its third argument. The contact properties stay at their defaults until Mappers
        /// entries are applied to this instance.
        /// </summary>
        public ContactDto(MapiItem item, XstFile file) : base(item, file, false)
        {
        }

        /// <summary>
        /// Set by converting the boxed uint through int into the enum, which does no range check. A
        /// number outside the declared Sensitivity members is therefore stored as that number
        /// rather than failing.
        /// </summary>
        public Sensitivity Sensitivity { get; set; }

        /// <summary>
        /// Unboxed as bool, so false means either that the tag said false or that it was never
        /// applied.
        /// </summary>
        public bool HasPicture { get; set; }

        public string DisplayNamePrefix { get; set; }

        /// <summary>
        /// GivenName, MiddleName, Surname, Generation and DisplayNamePrefix are each stored as
        /// read, with no trimming or joining. DisplayName comes from its own tag and is not built
        /// from them.
        /// </summary>
        public string GivenName { get; set; }

        public string MiddleName { get; set; }

        public string Surname { get; set; }

        public string Generation { get; set; }

        public string DisplayName { get; set; }

        public string Nickname { get; set; }

        public string Initials { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Unboxed from a short and cast to Gender without a range check, so an unexpected code is
        /// kept as its number.
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Converted by GetLocalTime before it is stored. When the tag is never applied this stays
        /// DateTime.MinValue, so a missing birthday reads as that value.
        /// </summary>
        public DateTime Birthday { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Filled from the AssistantNameW tag, and AssistentPhone from AssistantTelephoneNumberW.
        /// </summary>
        public string AssistentName { get; set; }

        public string AssistentPhone { get; set; }

        public string ManagerName { get; set; }

        public string SpouseName { get; set; }

        /// <summary>
        /// Filled by a plain cast, so the stored array is the same object the reader supplied, and
        /// it stays null when the tag is absent.
        /// </summary>
        public string[] ChildrenNames { get; set; }

        /// <summary>
        /// Like Birthday, this passes through GetLocalTime and defaults to DateTime.MinValue when
        /// its tag is not applied.
        /// </summary>
        public DateTime WeddingAnniversary { get; set; }

        public string Hobbies { get; set; }

        public string DepartmentName { get; set; }

        public string Profession { get; set; }

        public string OfficeLocation { get; set; }

        /// <summary>
        /// Each phone and fax property holds one tag's text as read. None is derived from another,
        /// so PrimaryPhone can be null while BusinessPhone is set.
        /// </summary>
        public string PrimaryPhone { get; set; }

        public string CellularPhone { get; set; }

        public string HomePhone { get; set; }

        public string HomePhone2 { get; set; }

        public string BusinessPhone { get; set; }

        public string BusinessPhone2 { get; set; }

        public string BusinessFax { get; set; }

        public string CallbackPhone { get; set; }

        public string CarPhone { get; set; }

        public string CompanyMainPhone { get; set; }

        public string HomeFax { get; set; }

        public string Isdn { get; set; }

        public string PrimaryFax { get; set; }

        public string OtherPhone { get; set; }

        /// <summary>
        /// Pager, RadioPhone, Telex and TtyTddPhone follow the same one-tag-per-property rule as
        /// the numbers above.
        /// </summary>
        public string Pager { get; set; }

        public string RadioPhone { get; set; }

        public string Telex { get; set; }

        public string TtyTddPhone { get; set; }

        /// <summary>
        /// The three email slots are filled independently from their display name and address tags,
        /// so an address can be present without its display name.
        /// </summary>
        public string Email1DisplayName { get; set; }

        public string Email1Address { get; set; }

        public string Email2DisplayName { get; set; }

        public string Email2Address { get; set; }

        public string Email3DisplayName { get; set; }

        public string Email3Address { get; set; }

        /// <summary>
        /// HomeAddress is fed by its own tag and is not assembled from the street, city, state,
        /// country and postal code properties below. The same holds for the business and other
        /// address groups.
        /// </summary>
        public string HomeAddress { get; set; }

        public string HomeAddressStreet { get; set; }

        public string HomeAddressCity { get; set; }

        /// <summary>
        /// Filled from the HomeAddressStateOrProviceW tag.
        /// </summary>
        public string HomeAddressState { get; set; }

        public string HomeAddressCountry { get; set; }

        public string HomeAddressPostalCode { get; set; }

        public string BusinessAddress { get; set; }

        public string BusinessAddressStreet { get; set; }

        public string BusinessAddressCity { get; set; }

        /// <summary>
        /// Filled from BusinessAddressStateOrProvinceW, the business counterpart of
        /// HomeAddressState.
        /// </summary>
        public string BusinessAddressState { get; set; }

        public string BusinessAddressCountry { get; set; }

        public string BusinessAddressPostalCode { get; set; }

        public string OtherAddress { get; set; }

        public string OtherAddressStreet { get; set; }

        public string OtherAddressCity { get; set; }

        /// <summary>
        /// Filled from OtherAddressStateOrProvinceW, matching the state fields of the home and
        /// business groups.
        /// </summary>
        public string OtherAddressState { get; set; }

        public string OtherAddressCountry { get; set; }

        public string OtherAddressPostalCode { get; set; }

        /// <summary>
        /// PersonalHomePage and BusinessHomePage are stored as raw strings with no URL parsing or
        /// validation.
        /// </summary>
        public string PersonalHomePage { get; set; }

        public string BusinessHomePage { get; set; }

        /// <summary>
        /// This is the last declared property. Categories, which Mappers also fills as a string
        /// array, is inherited rather than declared here, as are the body properties.
        /// </summary>
        public string InstantMessengerAddress { get; set; }
    }
}
