namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// Which layout the GalleFen database has: the classic one or the newer one ("Next").
    /// </summary>
    internal enum GalleFenSchemaVariant
    {
        Classic,
        Next,
    }

    /// <summary>
    /// A contact of a local address book: its names and whether the user set its picture.
    /// </summary>
    internal sealed class GalleFenLocalContact
    {
        public long Id { get; set; }

        public string? NamePrefix { get; set; }

        public string? FirstName { get; set; }

        public string? MiddleName { get; set; }

        public string? LastName { get; set; }

        public string? NameSuffix { get; set; }

        public string? NickName { get; set; }

        public bool IsAvatarModified { get; set; }
    }

    /// <summary>
    /// What a contact field holds.
    /// </summary>
    internal enum GalleFenLocalContactFieldCategory
    {
        Email,
        Phone,
        Url,
        Relation,
        InstantMessenger,
        Organization,
        Title,
        Birthday,
        Notes,
        Kind,
    }

    /// <summary>
    /// One field of a contact: its category, the type code within the category (phone kind,
    /// relation...), the value and the label the user gave it.
    /// </summary>
    internal sealed class GalleFenLocalContactField
    {
        public GalleFenLocalContactFieldCategory Category { get; set; }

        public byte? Type { get; set; }

        public string Value { get; set; } = string.Empty;

        public string? CustomLabel { get; set; }
    }

    internal enum GalleFenLocalContactPhoneType : byte
    {
        Mobile,
        Home,
        Work,
        HomeFax,
        WorkFax,
        Pager,
        Other,
    }

    internal enum GalleFenLocalContactRelationType : byte
    {
        Spouse,
        Manager,
        Assistant,
    }

    internal enum GalleFenLocalContactAddressType : byte
    {
        Home,
        Work,
        Other,
    }

    /// <summary>
    /// A postal address of a contact, with its type code and the label the user gave it.
    /// </summary>
    internal sealed class GalleFenLocalContactPostalAddress
    {
        public byte? Type { get; set; }

        public string? CustomLabel { get; set; }

        public string? Street { get; set; }

        public string? City { get; set; }

        public string? Region { get; set; }

        public string? Country { get; set; }

        public string? Postcode { get; set; }
    }
}
