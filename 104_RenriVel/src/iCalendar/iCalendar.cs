/*
 * Models vCard and time-zone components on top of the shared Component base, keeping every value
 * in the inherited Properties collection rather than in fields. Reading a card starts in
 * LoadCardComponent, which checks the opening BEGIN line and then hands the reader to the base
 * LoadComponent; writing goes through Compose, which restamps PRODID first. Each Card property
 * translates between a typed value and one named vCard property, with private helpers filtering
 * RELATED entries by their TYPE parameter and the Attachments property converting between ATTACH
 * entries and attachment objects. TimeZone wraps a VTIMEZONE component and exposes its TZID, and
 * both types clone by copying properties and nested components.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a vCard component (RFC2426)
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"), SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "url")]
    public sealed class Card : Component
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Card()
            : base("VCARD")
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "We are not using a finalization, the call to the method is needed to remove the warning."), SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes")]
        public Card(Stream stream)
            : base("VCARD")
        {
            // The stream is wrapped in a reader that is not disposed here, so the caller keeps
            // ownership of the stream and must close it.
            var reader = new CalendarStreamReader(stream);
            LoadCardComponent(reader);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "We are not using a finalization, the call to the method is needed to remove the warning.")]
        public Card(CalendarStreamReader reader)
            : base("VCARD")
        {
            // The reader must sit before the card's BEGIN line, optionally after blank lines; a
            // reader that has already consumed that line fails the header check in
            // LoadCardComponent.
            LoadCardComponent(reader);
        }

        /// <summary>
        /// Checks the header and then gives the base LoadComponent the reader, positioned just
        /// after the BEGIN line, to parse the body.
        /// </summary>
        void LoadCardComponent(CalendarStreamReader reader)
        {
            string line;
            // The loop body is empty and the condition does the work: each pass reads one line,
            // blank lines are skipped, and the loop stops on the first non-empty line or on null
            // at end of input.
            do
            {
            }
            while ((line = reader.ReadLine()) != null && line == string.Empty);
            // Both end of input and a first line that does not start with BEGIN:VCARD (compared
            // ignoring case) raise FormatException. When input ended, the null line is passed to
            // string.Format, which renders it as empty text in the message.
            if (line == null || !line.StartsWith("BEGIN:VCARD", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, Resources.iCalendar_base.TheVCardDoesnTHave, line));
            }
            LoadComponent(reader);
        }

        /// <summary>
        /// Creates nested component for this instance.
        /// </summary>
        /// <param name="name">Name of the component.</param>
        /// <param name="reader">The stream reader.</param>
        /// <returns>Component that was created and load or <c>null</c>.</returns>
        protected override Component CreateNestedComponent(string name, CalendarStreamReader reader)
        {
            // Returns null for every name, so Card builds no nested component objects of its own
            // while its body is parsed.
            return null;
        }

        /// <summary>
        /// Writes component as vCard to given <strong>TextWriter</strong>.
        /// </summary>
        /// <param name="writer"><strong>TextWriter</strong> to which data should be written.</param>
        public override void Compose(TextWriter writer)
        {
            // Make sure that current application is set as the creator of this vCard
            Properties.Remove("PRODID");
            // The PRODID read from the source was removed on the line before, so the written card
            // carries only this value. For a product X with version 1.2 the value becomes
            // -//X/1.2. Both parts come from the Windows Forms application metadata of the running
            // program.
            Properties.SetTextValueProperty("PRODID", "-//" + System.Windows.Forms.Application.ProductName + "/" + System.Windows.Forms.Application.ProductVersion);
            base.Compose(writer);
        }

        /// <summary>
        /// Tries to read end of the component from reader.
        /// </summary>
        /// <param name="reader">The source reader.</param>
        public static void TryReachEndOfTheComponent(CalendarStreamReader reader)
        {
            // Reads and discards lines up to and including the first one starting with END:VCARD
            // (ignoring case), leaving the reader on the line after it, so a caller can skip the
            // rest of a card.
            string line;
            do
            {
                // End of stream is checked before every read, so the loop stops cleanly on a
                // truncated card that has no END:VCARD line.
                if (reader.EndOfStream)
                {
                    break;
                }
            }
            while ((line = reader.ReadLine()) != null && !line.StartsWith("END:VCARD", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Version of the vCard (VERSION) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public Version Version
        {
            get
            {
                // A missing VERSION defaults to 3.0. Present text must parse as System.Version,
                // which needs at least major and minor parts: 4.0 works, but a bare 4 makes the
                // constructor throw ArgumentException when this getter runs.
                return new Version(Properties.GetTextValueProperty("VERSION") ?? "3.0");
            }
        }

        /// <summary>
        /// Source of the vCard (SOURCE) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Source
        {
            get
            {
                return Properties.GetTextValueProperty("SOURCE");
            }
            set
            {
                Properties.SetTextValueProperty("SOURCE", value);
            }
        }

        /// <summary>
        /// Non-structured type of name of the object (NAME) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? DisplayName
        {
            get
            {
                return Properties.GetTextValueProperty("NAME");
            }
            set
            {
                Properties.SetTextValueProperty("NAME", value);
            }
        }

        /// <summary>
        /// The kind of the address book component (KIND) (RFC2739).
        /// </summary>
        public string? Kind
        {
            get
            {
                // Looks at KIND, then X-KIND, then X-ADDRESSBOOKSERVER-KIND, and reports
                // individual when none of them is present. The setter writes only KIND, which then
                // takes precedence over any extension property still on the card.
                return Properties.GetTextValueProperty("KIND") ?? Properties.GetTextValueProperty("X-KIND") ?? Properties.GetTextValueProperty("X-ADDRESSBOOKSERVER-KIND") ?? "individual";
            }
            set
            {
                Properties.SetTextValueProperty("KIND", value);
            }
        }

        /// <summary>
        /// Unique identifier (UID) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uid")]
        public string? Uid
        {
            get
            {
                return Properties.GetTextValueProperty("UID");
            }
            set
            {
                Properties.SetTextValueProperty("UID", value);
            }
        }

        /// <summary>
        /// Formatted text corresponding to the name of the object (FN) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "fn")]
        public string? FormattedName
        {
            get
            {
                return Properties.GetTextValueProperty("FN");
            }
            set
            {
                // Unlike the other text setters, this one passes true as a third argument to
                // SetTextValueProperty, so FN is stored under whatever option that helper attaches
                // to the flag.
                Properties.SetTextValueProperty("FN", value, true);
            }
        }

        /// <summary>
        /// The structured presentation of name (N) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string[][]? StructuredName
        {
            get
            {
                return Properties.GetStructuredTextValueProperty("N");
            }
            set
            {
                Properties.SetStructuredTextValueProperty("N", value);
            }
        }

        /// <summary>
        /// The text corresponding to the nickname of the object (NICKNAME) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Nickname
        {
            get
            {
                return Properties.GetTextValueProperty("NICKNAME");
            }
            set
            {
                Properties.SetTextValueProperty("NICKNAME", value);
            }
        }

        /// <summary>
        /// An URI reference to an image or photograph of the object (PHOTO) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? PhotoUri
        {
            get
            {
                // Only URI-valued PHOTO data is returned, and there is no setter; changing the
                // photo means editing Properties directly.
                return Properties.GetUriValueProperty("PHOTO");
            }
        }

        /// <summary>
        /// The birthdate of the object (BDAY) (RFC2426).
        /// </summary>
        public DateTime Birthday
        {
            get
            {
                return Properties.GetDateTimeValueProperty("BDAY");
            }
            set
            {
                // A non-UTC value at exactly midnight is stored as a date only, and anything else
                // as a date-time. For example, 1990-05-01 00:00 Local becomes a date and
                // 1990-05-01 14:30 Local a date-time, and 1990-05-01 00:00 with Kind Utc is also a
                // date-time because its Kind is Utc.
                if (value.Kind != DateTimeKind.Utc && value.TimeOfDay == TimeSpan.Zero)
                {
                    Properties.SetCardDateValueProperty("BDAY", value);
                }
                else
                {
                    Properties.SetCardDateTimeValueProperty("BDAY", value);
                }
            }
        }

        /// <summary>
        /// The birthdate of the object (BDAY) (RFC2426).
        /// </summary>
        public string? BirthdayText
        {
            get
            {
                // Shares the BDAY property with Birthday, so this raw-text view and the DateTime
                // view read and write the same entry.
                return Properties.GetTextValueProperty("BDAY");
            }
            set
            {
                Properties.SetTextValueProperty("BDAY", value);
            }
        }

        /// <summary>
        /// The deatdate of the object (DDAY) (RFC6474).
        /// </summary>
        public DateTime Deathday
        {
            get
            {
                return Properties.GetDateTimeValueProperty("DDAY");
            }
            set
            {
                // Same rule as Birthday: a non-UTC midnight value is written as a date, and any
                // other value as a date-time.
                if (value.Kind != DateTimeKind.Utc && value.TimeOfDay == TimeSpan.Zero)
                {
                    Properties.SetCardDateValueProperty("DDAY", value);
                }
                else
                {
                    Properties.SetCardDateTimeValueProperty("DDAY", value);
                }
            }
        }

        /// <summary>
        /// The deathdate of the object (DDAY) (RFC6474).
        /// </summary>
        public string? DeathdayText
        {
            get
            {
                // Raw-text view of the same DDAY entry that Deathday reads and writes.
                return Properties.GetTextValueProperty("DDAY");
            }
            set
            {
                Properties.SetTextValueProperty("DDAY", value);
            }
        }

        /// <summary>
        /// Birth location (BIRTH) (RFC6474).
        /// </summary>
        public string? BirthLocation
        {
            get
            {
                return Properties.GetTextValueProperty("BIRTH");
            }
            set
            {
                Properties.SetTextValueProperty("BIRTH", value);
            }
        }

        /// <summary>
        /// Death location (DEATH) (RFC6474).
        /// </summary>
        public string? DeathLocation
        {
            get
            {
                return Properties.GetTextValueProperty("DEATH");
            }
            set
            {
                Properties.SetTextValueProperty("DEATH", value);
            }
        }

        /// <summary>
        /// Gender (GENDER) (RFC6350).
        /// </summary>
        public Contact.Gender Gender
        {
            get
            {
                var value = Properties.GetTextValueProperty("GENDER");
                if (value == null)
                {
                    return Contact.Gender.Unknown;
                }

                // Only M and F, compared ignoring case, map to Male and Female; a missing property
                // and any other text, such as O, both read as Unknown.
                if (value.Equals("M", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Male;
                }

                if (value.Equals("F", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Female;
                }
                return Contact.Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Contact.Gender.Male:
                        Properties.SetTextValueProperty("GENDER", "M");
                        break;
                    case Contact.Gender.Female:
                        Properties.SetTextValueProperty("GENDER", "F");
                        break;
                    // Unknown and every other non-Male, non-Female value remove GENDER instead of
                    // writing text, so an unrecognised code read from a card is lost once Gender
                    // is assigned back.
                    default:
                        Properties.Remove("GENDER");
                        break;
                }
            }
        }

        /// <summary>
        /// Gender (X-WAB-GENDER) (RFC6350).
        /// </summary>
        public Contact.Gender XWabGender
        {
            get
            {
                var value = Properties.GetTextValueProperty("X-WAB-GENDER");
                if (value == null)
                {
                    return Contact.Gender.Unknown;
                }

                // X-WAB-GENDER uses digits: 2 reads as Male and 1 as Female, the reverse of the
                // SEX property below, and missing or other text gives Unknown.
                if (value.Equals("2", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Male;
                }

                if (value.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Female;
                }
                return Contact.Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Contact.Gender.Male:
                        Properties.SetTextValueProperty("X-WAB-GENDER", "2");
                        break;
                    case Contact.Gender.Female:
                        Properties.SetTextValueProperty("X-WAB-GENDER", "1");
                        break;
                    // Mirrors the getter's digits; any value other than Male or Female removes the
                    // property.
                    default:
                        Properties.Remove("X-WAB-GENDER");
                        break;
                }
            }
        }

        /// <summary>
        /// Gender (Google?) (SEX).
        /// </summary>
        public Contact.Gender Sex
        {
            get
            {
                var value = Properties.GetTextValueProperty("SEX");
                if (value == null)
                {
                    return Contact.Gender.Unknown;
                }

                // SEX maps 1 to Male and 2 to Female, the opposite of X-WAB-GENDER, so raw digits
                // must not be copied between the two properties; convert through Contact.Gender
                // instead.
                if (value.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Male;
                }

                if (value.Equals("2", StringComparison.OrdinalIgnoreCase))
                {
                    return Contact.Gender.Female;
                }
                return Contact.Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Contact.Gender.Male:
                        Properties.SetTextValueProperty("SEX", "1");
                        break;
                    case Contact.Gender.Female:
                        Properties.SetTextValueProperty("SEX", "2");
                        break;
                    // Same removal rule as the other gender setters: only Male and Female are
                    // written.
                    default:
                        Properties.Remove("SEX");
                        break;
                }
            }
        }

        /// <summary>
        /// The structured presentation of the address (ADR) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string[][]? Address
        {
            get
            {
                return Properties.GetStructuredTextValueProperty("ADR");
            }
            set
            {
                Properties.SetStructuredTextValueProperty("ADR", value);
            }
        }

        /// <summary>
        /// The formatted text corresponding to delivery address of the object (LABEL) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Label
        {
            get
            {
                return Properties.GetTextValueProperty("LABEL");
            }
            set
            {
                Properties.SetTextValueProperty("LABEL", value);
            }
        }

        /// <summary>
        /// The job title, functional position or function of the individual within an organization (TITLE) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Title
        {
            get
            {
                return Properties.GetTextValueProperty("TITLE");
            }
            set
            {
                Properties.SetTextValueProperty("TITLE", value);
            }
        }

        /// <summary>
        /// Function in the organization that the person represented by the vCard performs (ROLE) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Role
        {
            get
            {
                return Properties.GetTextValueProperty("ROLE");
            }
            set
            {
                Properties.SetTextValueProperty("ROLE", value);
            }
        }

        /// <summary>
        /// An URI reference to an image or graphic of an organization logo associated with the object (LOGO) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? LogoUri
        {
            get
            {
                return Properties.GetUriValueProperty("LOGO");
            }
        }

        /// <summary>
        /// The structured presentation of the name of the organization and explicit organizational units associated with the object (ORG) (RFC2426).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string[][]? Organization
        {
            get
            {
                return Properties.GetStructuredTextValueProperty("ORG");
            }
            set
            {
                Properties.SetStructuredTextValueProperty("ORG", value);
            }
        }

        /// <summary>
        /// The persons manager (RELATED TYPE) (RFC6474).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? RelatedManager
        {
            get
            {
                return GetRelatedValueByType("manager");
            }
            set
            {
                SetRelatedValueByType("manager", value);
            }
        }

        /// <summary>
        /// The persons assistant (RELATED TYPE) (RFC6474).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? RelatedAssistant
        {
            get
            {
                return GetRelatedValueByType("assistant");
            }
            set
            {
                SetRelatedValueByType("assistant", value);
            }
        }

        /// <summary>
        /// The persons child (RELATED TYPE) (RFC6474).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? RelatedChild
        {
            get
            {
                return GetRelatedValueByType("child");
            }
            set
            {
                SetRelatedValueByType("child", value);
            }
        }

        /// <summary>
        /// The persons spouse (RELATED TYPE) (RFC6474).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? RelatedSpouse
        {
            get
            {
                return GetRelatedValueByType("x-spouse");
            }
            set
            {
                SetRelatedValueByType("x-spouse", value);
            }
        }

        /// <summary>
        /// Office (OFFICE) (RFC6474).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Office
        {
            get
            {
                return Properties.GetTextValueProperty("OFFICE");
            }
            set
            {
                Properties.SetTextValueProperty("OFFICE", value);
            }
        }

        /// <summary>
        /// The person who referred the person to the company (RELATED) (X-EM-REFERREDBY).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? RelatedReferredBy
        {
            get
            {
                return GetRelatedValueByType("X-EM-REFERREDBY");
            }
            set
            {
                SetRelatedValueByType("X-EM-REFERREDBY", value);
            }
        }

        /// <summary>
        /// The hobbies (X-MS-INTERESTS).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Hobbies
        {
            get
            {
                return Properties.GetTextValueProperty("X-MS-INTERESTS");
            }
            set
            {
                Properties.SetTextValueProperty("X-MS-INTERESTS", value);
            }
        }

        /// <summary>
        /// The bank account (X-EM-BANKACCOUNT).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? BankAccount
        {
            get
            {
                return Properties.GetTextValueProperty("X-EM-BANKACCOUNT");
            }
            set
            {
                Properties.SetTextValueProperty("X-EM-BANKACCOUNT", value);
            }
        }

        /// <summary>
        /// The Salutation (X-SALUTATION).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string? Salutation
        {
            get
            {
                return Properties.GetTextValueProperty("X-SALUTATION");
            }
            set
            {
                Properties.SetTextValueProperty("X-SALUTATION", value);
            }
        }

        /// <summary>
        /// Languages supported by the vcard (LANG).
        /// </summary>

        public IEnumerable<string> Langs
        {
            get
            {
                foreach (Property property in Properties.FindAll("LANG"))
                {
                    // The iterator is lazy and yields only LANG entries holding exactly one value.
                    // That value is cast to TextValue, so a LANG entry whose single value has
                    // another type throws InvalidCastException during enumeration, not when the
                    // property is read.
                    if (property.Values.Count == 1)
                    {
                        yield return ((TextValue)property.Values[0]).TextData;
                    }
                }
            }
            set
            {
                // Every existing LANG entry is removed first, so the setter replaces the list
                // instead of appending to it. An empty sequence leaves no LANG at all, and a null
                // sequence throws when foreach starts, after the removal has already happened.
                Properties.Remove("LANG");
                foreach (string lang in value)
                {
                    var property = new Property("LANG", new IValue[] {
                        new TextValue(lang, false)
                    });
                    Properties.Add(property);
                }
            }
        }

        /// <summary>
        /// A list of general categories (CATEGORIES).
        /// </summary>
        public string[] Categories
        {
            get
            {
                // A card without CATEGORIES yields an empty array rather than null, so callers can
                // iterate the result without a null check.
                return Properties.GetAllTextValuesProperty("CATEGORIES") ?? new string[0];
            }
            set
            {
                Properties.SetAllTextValuesProperty("CATEGORIES", value);
            }
        }

        /// <summary>
        /// A note about the object (NOTE) (RFC2426).
        /// </summary>
        public string? Note
        {
            get
            {
                return Properties.GetTextValueProperty("NOTE");
            }
            set
            {
                Properties.SetTextValueProperty("NOTE", value);
            }
        }

        /// <summary>
        /// The way to sort contact (SORT-STRING) (RFC2426).
        /// </summary>
        public string? FileAs
        {
            get
            {
                return Properties.GetTextValueProperty("SORT-STRING");
            }
            set
            {
                Properties.SetTextValueProperty("SORT-STRING", value);
            }
        }

        /// <summary>
        /// The classification component (CLASS) (RFC5545).
        /// </summary>
        public Schedule.ScheduleClass Class
        {
            get
            {
                var value = Properties.GetTextValueProperty("CLASS");
                // A missing CLASS reads as None; present text goes through
                // ScheduleClass.FromString.
                if (value == null)
                {
                    return Schedule.ScheduleClass.None;
                }
                return Schedule.ScheduleClass.FromString(value);
            }
            set
            {
                // None is passed to SetTextValueProperty as null rather than as text, and every
                // other value is written through its ToString.
                Properties.SetTextValueProperty("CLASS", Equals(value, Schedule.ScheduleClass.None) ? null : value.ToString());
            }
        }

        /// <summary>
        /// Attachments (ATTACH) (RFC5545).
        /// </summary>
        public IEnumerable<RenriVel.Attachments.IAttachment> Attachments
        {
            get
            {
                // Counts the binary attachments produced so far and is used only to name binary
                // entries that have no filename parameter.
                var i = 0;
                var properties = Properties.FindAll("ATTACH");
                // Lazily walks the ATTACH entries that have exactly one value; entries with
                // several values, or with a value that is neither binary nor a URI, produce
                // nothing.
                foreach (Property prop in properties.Where(p => p.Values.Count == 1))
                {
                    // Check the original file name
                    var filename = prop.Parameters.GetParameterValueParameter("X-ORACLE-FILENAME");
                    // Inline binary data becomes a Local attachment over the value's data stream.
                    // Without a filename parameter, the name is the resource pattern formatted
                    // with the counter, so two unnamed binary entries get the pattern with 0 and
                    // then 1.
                    if (prop.Values[0] is BinaryValue binValue)
                    {
                        if (filename == null)
                        {
                            filename = string.Format(CultureInfo.CurrentCulture, RenriVel.Resources.iCalendar_base.Attachment, i);
                        }
                        yield return new RenriVel.Attachments.AttachmentComposer(RenriVel.Attachments.AttachmentType.Local, filename, "", binValue.BinaryDataStream, null, null);
                        // Advanced only after a binary attachment is yielded, so URI entries
                        // between binary ones do not shift the numbering.
                        i++;
                    }
                    else if (prop.Values[0] is URIValue uriValue)
                    {
                        if (filename == null)
                        {
                            // get filename from URI
                            var uri = new System.Uri(uriValue.URIData);
                            // Takes the last path segment: a URI whose path is /files/a.pdf has
                            // segments /, files/ and a.pdf, so the name becomes a.pdf. System.Uri
                            // throws UriFormatException for text that is not an absolute URI, and
                            // that happens during enumeration.
                            filename = uri.Segments[uri.Segments.Length - 1];
                        }
                        // give the attachment a name if we don't know it
                        if (filename == null)
                        {
                            filename = "Attachment " + i;
                        }
                        // A reference attachment keeps the URI text instead of fetched content.
                        yield return new RenriVel.Attachments.AttachmentComposer(RenriVel.Attachments.AttachmentType.Reference, filename, "", uriValue.URIData, null, null);
                    }
                }
            }
            set
            {
                // Every ATTACH entry is removed first, so the assigned sequence becomes the
                // complete attachment list of the card.
                Properties.Remove("ATTACH");
                foreach (var attachment in value)
                {
                    Property propertyValue;
                    if (attachment.AttachmentType == RenriVel.Attachments.AttachmentType.Local)
                    {
                        var contentStream = attachment.ContentStream;
                        byte[] data;
                        // Stream.Null is recognised by reference and stored as zero bytes without
                        // any copying.
                        if (contentStream == Stream.Null)
                        {
                            data = new byte[0];
                        }
                        else
                        {
                            // Check that strem is mine way
                            if (contentStream is not RenriVel.Streams.ScatteredMemoryStream memoryStream)
                            {
                                // A stream of any other type is copied into a new
                                // ScatteredMemoryStream, presized to the stream's length when it
                                // can seek and to zero otherwise; a stream that is already a
                                // ScatteredMemoryStream is used as it is.
                                memoryStream = new RenriVel.Streams.ScatteredMemoryStream(contentStream.CanSeek ? (int)contentStream.Length : 0);
                                RenriVel.Utils.Utils.CopyStream(contentStream, memoryStream);
                            }
                            data = memoryStream.ToArray();
                        }
                        // The buffered bytes become the binary value, and the VALUE=BINARY and
                        // ENCODING=BASE64 parameters added next mark the entry as base64-encoded
                        // binary data.
                        propertyValue = new Property("ATTACH", new IValue[] { new BinaryValue(data) });
                        propertyValue.Parameters.Add(new Parameter("VALUE", new ParameterValue("BINARY")));
                        propertyValue.Parameters.Add(new Parameter("ENCODING", new ParameterValue("BASE64")));
                    }
                    else
                    {
                        // Any attachment that is not Local stores only its ReferenceUri as a URI
                        // value.
                        propertyValue = new Property("ATTACH", new IValue[] { new URIValue(attachment.ReferenceUri) });
                    }
                    // Both kinds carry the filename parameter that the getter checks first, so
                    // attachment names come back unchanged on the next read.
                    propertyValue.Parameters.Add(new Parameter("X-ORACLE-FILENAME", new ParameterValue(attachment.Filename)));
                    Properties.Add(propertyValue);
                }
            }
        }

        /// <summary>
        /// date of marriage (ANNIVERSARY)(RFC6350).
        /// </summary>
        public DateTime Anniversary
        {
            get
            {
                // Unlike Birthday, ANNIVERSARY is always written through the date-time setter;
                // midnight values get no date-only form.
                return Properties.GetDateTimeValueProperty("ANNIVERSARY");
            }
            set
            {
                Properties.SetDateTimeValueProperty("ANNIVERSARY", value);
            }
        }

        /// <summary>
        /// date of marriage (ANNIVERSARY)(RFC6350).
        /// </summary>
        public string? AnniversaryText
        {
            get
            {
                return Properties.GetTextValueProperty("ANNIVERSARY");
            }
            set
            {
                Properties.SetTextValueProperty("ANNIVERSARY", value);
            }
        }

        /// <summary>
        /// Lazily yields RELATED entries whose TYPE parameter has exactly one value equal to type;
        /// entries with no TYPE, or with several TYPE values, never match.
        /// </summary>
        IEnumerable<IProperty> GetRelatedByType(string type)
        {
            var properties = Properties.FindAll("RELATED");
            foreach (var property in properties)
            {
                var parameter = property.Parameters.Find("TYPE");
                // The single TYPE value is cast to ParameterValue before comparing, and
                // InvariantCultureIgnoreCase makes MANAGER match manager.
                if (parameter != null && parameter.Values.Count == 1 && ((ParameterValue)parameter.Values[0]).ParameterData.Equals(type, StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return property;
                }
            }
        }

        /// <summary>
        /// Returns the text of the first match that holds a single TextValue, skips matches
        /// carrying a URI or several values, and returns null when no entry qualifies.
        /// </summary>
        string GetRelatedValueByType(string type)
        {
            foreach (var property in GetRelatedByType(type))
            {
                if (property.Values.Count == 1 && property.Values[0] is TextValue textValue)
                {
                    return textValue.TextData;
                }
            }
            return null;
        }

        void SetRelatedValueByType(string type, string value)
        {
            // The matches are copied into a list before anything is removed, so Properties does
            // not change while the lazy GetRelatedByType query is still walking it.
            foreach (var property in new List<IProperty>(GetRelatedByType(type)))
            {
                // Only single text-valued entries are removed; a RELATED entry of the same type
                // that holds a URI stays on the card.
                if (property.Values.Count == 1 && property.Values[0] is TextValue)
                {
                    Properties.Remove(property);
                }
            }
            // A null or empty value only clears. Otherwise one new RELATED entry is added with
            // VALUE=TEXT and with TYPE set to the type string exactly as given, for example
            // manager or x-spouse.
            if (!string.IsNullOrEmpty(value))
            {
                var property = new Property("RELATED", new IValue[] { new TextValue(value, false) });
                property.Parameters.Add(new Parameter("VALUE", new ParameterValue("TEXT")));
                property.Parameters.Add(new Parameter("TYPE", new ParameterValue(type)));
                Properties.Add(property);
            }
        }

        /// <summary>
        /// Clones object.
        /// </summary>
        /// <returns>Cloned object.</returns>
        public override object Clone()
        {
            // The parameterless constructor gives an empty card; each property and nested
            // component is then added as its own Clone, not shared with the source.
            var retValue = new Card();

            // properties
            foreach (Property prop in Properties)
            {
                retValue.Properties.Add((Property)prop.Clone());
            }

            //components
            foreach (var component in Components)
            {
                retValue.Components.Add((Component)component.Clone());
            }

            return retValue;
        }
    }

    /// <summary>
    /// VTimeZone component.
    /// </summary>
    public class TimeZone : Component
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TimeZone()
            : base("VTIMEZONE")
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "We are not deriving from final class, the call is required to remove warning.")]
        public TimeZone(CalendarStreamReader reader)
            : this(reader, false)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "We are not deriving from final class, the call is required to remove warning.")]
        public TimeZone(CalendarStreamReader reader, bool skipFirstLine)
            : base("VTIMEZONE", reader, skipFirstLine)
        {
        }

        /// <summary>
        /// Identifier of the time zone.
        /// </summary>
        public string? TimeZoneId
        {
            get
            {
                // Reads the TZID entry as text, and the setter writes the same entry.
                return Properties.GetTextValueProperty("TZID");
            }
            set
            {
                Properties.SetTextValueProperty("TZID", value);
            }
        }

        /// <summary>
        /// Clones object.
        /// </summary>
        /// <returns>Cloned object.</returns>
        public override object Clone()
        {
            // Same copying scheme as Card.Clone: a new empty VTIMEZONE that receives a Clone of
            // every property and every nested component.
            var retValue = new TimeZone();

            // properties
            foreach (Property prop in Properties)
            {
                retValue.Properties.Add((Property)prop.Clone());
            }

            foreach (var component in Components)
            {
                retValue.Components.Add((Component)component.Clone());
            }

            return retValue;
        }
    }
}
