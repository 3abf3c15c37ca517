using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using RenriVel.Streams;
using RenriVel.Contact;
using RenriVel.Attachments;
using RenriVel.iCalendar;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents vCard v3.0 component used for storing contact information.
    /// </summary>
    /// <seealso href="http://tools.ietf.org/html/rfc2426">
    /// RFC 2426 - vCard MIME Directory Profile
    /// </seealso>
    /// <seealso href="http://tools.ietf.org/html/rfc2739">
    /// RFC 2739 - Calendar Attributes for vCard and LDAP
    /// </seealso>
    /// <seealso href="http://filext.com/file-extension/VCF">
    /// VCF File Extension - File Type Extension Database
    /// </seealso>
    public sealed class Card : Component
    {
        #region Constructors

        /// <summary>
        /// Default constructor. Initializes a new empty instance of the Card 
        /// class.
        /// </summary>
        public Card()
            : base("VCARD")
        {
        }

        /// <summary>
        /// Initializes a new instance of the Card class from the specified
        /// stream.
        /// </summary>
        /// <param name="stream">
        /// The stream containing a vCard v3.0 component.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// stream is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// stream is not readable, closed or disposed.
        /// </exception>
        public Card(
            Stream stream)
            : base("VCARD")
        {
            // The reader is never disposed here, because disposing it would close the caller's
            // stream through the underlying StreamReader.
            CalendarStreamReader reader = new CalendarStreamReader(stream);

            LoadCardComponent(reader);
        }

        /// <summary>
        /// Initializes a new instance of the Card class using the 
        /// CalendarStreamReader object.
        /// </summary>
        /// <param name="reader">
        /// The calendar stream reader.
        /// </param>
        public Card(CalendarStreamReader reader)
            : base("VCARD")
        {
            LoadCardComponent(reader);
        }

        #endregion


        #region Methods

        /// <remarks>
        /// Almost all properties of the Card component can have different
        /// values for different languages.
        /// </remarks>
        private void LoadCardComponent(
            CalendarStreamReader reader)
        {
            // First MUST appear the "BEGIN" with optional values "VCARD" 
            // and MUST appear the "End" line.

            string beginLine;
            // Blank lines before the BEGIN line are skipped; a stream holding only blank lines
            // leaves beginLine null and falls into the format error below.
            do
            {
                beginLine = reader.ReadLine();
            } while (beginLine != null && beginLine == String.Empty);

            // Only the prefix is checked, so "BEGIN:VCARD" followed by any trailing text is
            // accepted as the start of the card.
            if (beginLine == null || !beginLine.StartsWith("BEGIN:VCARD", 
                StringComparison.OrdinalIgnoreCase))
            {
                // When the stream ends before any content, beginLine is null and the message is
                // formatted with an empty argument.
                throw new FormatException(String.Format(
                    Resources.iCalendar_base.TheVCardDoesnTHave,
                        beginLine));
            }

            // The BEGIN line has already been consumed, so LoadComponent starts at the first
            // property and reads up to the matching END line.
            LoadComponent(reader);
        }

        /// <remarks>
        /// A vCard component does not contain nested components and 
        /// therefore this method always returns null.
        /// </remarks>
        protected override Component CreateNestedComponent(
            string name,
            CalendarStreamReader reader)
        {
            // Returning null makes LoadComponent throw a FormatException on any nested BEGIN line,
            // so a card that contains a sub-component is rejected as a whole.
            return null;
        }

        /// <remarks>
        /// Changes the PRODID property to the current implementation:
        /// PRODID:-//product name/version
        /// </remarks>
        public override void Compose(TextWriter writer)
        {
            // Any PRODID read from the source is dropped first so that exactly one PRODID, naming
            // this assembly, is written.
            Properties.Remove("PRODID");

            AssemblyName assemblyName = 
                Assembly.GetExecutingAssembly().GetName();

            Properties.SetTextValueProperty("PRODID", String.Concat("-//",
                assemblyName.Name, "/", assemblyName.Version.ToString())
            );

            // PRODID is replaced before the base writes anything, so the stamp always appears in
            // the output, and it also stays in Properties after composing.
            base.Compose(writer);
        }

        /// <summary>
        /// Searches the stream for the end of the vCard component and 
        /// leaves the stream position pointing to the next position 
        /// after the vCard component ends.
        /// </summary>
        /// <param name="reader">
        /// The stream reader containing vCard component.
        /// </param>
        public static void TryReachEndOfTheComponent(
            CalendarStreamReader reader)
        {
            string endLine;
            do
            {
                // Checking EndOfStream first stops the loop on a truncated card instead of reading
                // past the end.
                if (reader.EndOfStream)
                    break;

                // ReadLine unfolds continuation lines, so an END line whose text is split over
                // folded lines still matches here.
                endLine = reader.ReadLine();
            } while (endLine != null && !endLine.StartsWith("END:VCARD",
                StringComparison.OrdinalIgnoreCase));
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the value of the VERSION property.
        /// </summary>
        /// <remarks>The default value is 3.0.</remarks>
        public Version Version
        {
            get
            {
                // With no VERSION property the card is treated as 3.0; a value that is not a valid
                // version string makes the Version constructor throw.
                return new Version(
                    Properties.GetTextValueProperty("VERSION") ?? "3.0");
            }
        }

        /// <summary>
        ///  Gets or sets the value of the SOURCE property.
        /// </summary>
        public string Source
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
        ///  Gets or sets the value of the NAME property.
        /// </summary>
        public string DisplayName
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
        ///  Gets or sets the value of the KIND property.
        ///  <para>
        ///  Use the KIND property to convey alternative calendar interpretations for a given object. These alternative calendar interpretations consist of a base specification (designated by v1.0 or v1.1 of the iCalendar specification [RFC 2445]) along with additional specifications that identify which type(s) of object is being conveyed. The purpose of this property is to more specifically describe the kind of object being represented in the vCard content.
        ///  </para>
        /// </summary>
        /// <example>
        /// A KIND property that specifies a body of text represented by a vCard with a GEO property would be encoded as follows:
        /// 
        ///   <code>KIND:application/vcard+xml;x-kind=place;kind=geo</code>
        /// 
        /// 
        /// Whereas, a KIND property that specifies a human represented by a vCard conveying location information (as opposed to a body of text representing geolocation information) with a GEO property would be encoded as follows:
        /// 
        ///   <code>KIND:text/vcard;x-kind=person;kind=geo</code>
        /// 
        /// 
        /// Note that the [IANA-MIME-TYPES] parameter keeps the same format as the MIME types registered in [IANA-MIME-TYPES] but may optionally drop the slash and subtype shorthand for compatibility with [RFC 2445].
        /// 
        /// 
        /// A KIND property that specifies a human represented by a vCard encoded using the version 3.0 vCard specification [RFC 2426] as opposed to a human conveying location information with a version 2.0 vCard encoded using the obsoleted version 2.1 vCard specification [VCARD21] would look as follows:
        /// 
        ///   <code>KIND:text/vcard;version=3.0;x-kind=person</code>
        /// </example>
        /// <remarks>
        /// To maintain backwards compatibility, values for KIND defined in [RFC 2425] and [RFC 2426] should be specified using "KIND:VALUE" as opposed to X-KIND or X-ADDRESSBOOKSERVER-KIND. This also applies to values that will be defined in the future.
        /// </remarks>
        public string Kind
        {
            get
            {
                // KIND is checked first and the two X- variants only as fallbacks, so a plain KIND
                // always wins; when none is present the result is "individual".
                return
                    Properties.GetTextValueProperty("KIND") ??
                    Properties.GetTextValueProperty("X-KIND") ??
                    Properties.GetTextValueProperty("X-ADDRESSBOOKSERVER-KIND") ??
                    "individual";
            }
            set
            {
                // The setter only writes KIND and leaves X-KIND and X-ADDRESSBOOKSERVER-KIND in
                // place, so the getter keeps returning one of them after KIND is removed.
                Properties.SetTextValueProperty("KIND", value);
            }
        }

        /// <summary>
        ///  Gets or sets the value of the UID property.
        /// </summary>
        public string Uid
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
        /// Gets or sets the value of the FN property.
        /// </summary>
        public string FormattedName
        {
            get
            {
                return Properties.GetTextValueProperty("FN");
            }
            set
            {
                // Unlike the other text setters, FN passes a third argument of true.
                Properties.SetTextValueProperty("FN", value, true);
            }
        }

        /// <summary>
        /// Gets or sets the value of the N property.
        /// </summary>
        public string[][] StructuredName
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
        /// Gets or sets the value of the NICKNAME property.
        /// </summary>
        public string Nickname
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
        /// Gets the value of the PHOTO property.
        /// </summary>
        /// <value>Raw URI string.</value>
        public string PhotoUri
        {
            get
            {
                return Properties.GetUriValueProperty("PHOTO");
            }
        }

        /// <summary>
        /// Gets or sets the value of the BDAY property.
        /// </summary>
        public DateTime Birthday
        {
            get
            {
                return Properties.GetDateTimeValueProperty("BDAY");
            }
            set
            {
                // A local or unspecified value at exactly midnight is stored as a date only; a UTC
                // value, or any value with a time of day, is stored as a date-time.
                if (value.Kind != DateTimeKind.Utc
                    && value.TimeOfDay == TimeSpan.Zero)
                {
                    // A birthday set to 1980-05-17 00:00 with local kind is written without a time
                    // part, while the same moment in UTC keeps its time.
                    Properties.SetCardDateValueProperty("BDAY", value);
                }
                else
                {
                    Properties.SetCardDateTimeValueProperty("BDAY", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the BDAY property.
        /// </summary>
        /// <value>Raw string value of the BDAY property.</value>
        public string BirthdayText
        {
            get
            {
                return Properties.GetTextValueProperty("BDAY");
            }
            set
            {
                Properties.SetTextValueProperty("BDAY", value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the DDAY property.
        /// </summary>
        public DateTime Deathday
        {
            get
            {
                return Properties.GetDateTimeValueProperty("DDAY");
            }
            set
            {
                // Uses the same rule as Birthday: local or unspecified midnight gives a date only,
                // and anything else gives a date-time.
                if (value.Kind != DateTimeKind.Utc
                    && value.TimeOfDay == TimeSpan.Zero)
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
        /// Gets or sets the value of the DDAY property.
        /// </summary>
        /// <value>Raw string value of the DDAY property. </value>
        public string DeathdayText
        {
            get
            {
                return Properties.GetTextValueProperty("DDAY");
            }
            set
            {
                Properties.SetTextValueProperty("DDAY", value);
            }
        }

        /// <summary>
        /// Gets or sets the value of the BIRTH property.
        /// </summary>
        public string BirthLocation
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
        /// Gets or sets the value of the DEATH property.
        /// </summary>
        public string DeathLocation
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
        /// Gets or sets the value of the GENDER property.
        /// </summary>
        public Gender Gender
        {
            get
            {
                // Only "M" and "F" are recognised, without regard to case; any other value, or no
                // value, reads as Unknown.
                string gender = Properties.GetTextValueProperty("GENDER");

                if (gender == null)
                {
                    return Gender.Unknown;
                }

                if (gender.Equals("M", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Male;
                }

                if (gender.Equals("F", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Female;
                }

                return Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Gender.Male:
                        Properties.SetTextValueProperty("GENDER", "M");
                        break;

                    case Gender.Female:
                        Properties.SetTextValueProperty("GENDER", "F");
                        break;

                    // Setting Unknown, or any value other than Male or Female, removes GENDER
                    // instead of writing an empty value.
                    default:
                        Properties.Remove("GENDER");
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the X-WAB-GENDER property.
        /// </summary>
        /// <value>
        /// The value of the X-WAB-GENDER property.
        /// </value>
        public Gender XWabGender
        {
            get
            {
                string gender = Properties.GetTextValueProperty("X-WAB-GENDER");

                if (gender == null)
                {
                    return Gender.Unknown;
                }

                // X-WAB-GENDER uses "2" for male and "1" for female, which is the reverse of the
                // SEX property below.
                if (gender.Equals("2", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Male;
                }

                if (gender.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Female;
                }

                return Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Gender.Male:
                        Properties.SetTextValueProperty("X-WAB-GENDER", "2");
                        break;

                    case Gender.Female:
                        Properties.SetTextValueProperty("X-WAB-GENDER", "1");
                        break;

                    // Any gender other than Male or Female removes the property.
                    default:
                        Properties.Remove("X-WAB-GENDER");
                        break;
                }
            }
        }

        /// <summary>
        /// SEX maps "1" to male and "2" to female, which is the opposite numeric mapping from
        /// X-WAB-GENDER.
        /// </summary>
        public Gender Sex
        {
            get
            {
                string gender = Properties.GetTextValueProperty("SEX");

                if (gender == null)
                {
                    return Gender.Unknown;
                }

                if (gender.Equals("1", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Male;
                }

                if (gender.Equals("2", StringComparison.OrdinalIgnoreCase))
                {
                    return Gender.Female;
                }

                return Gender.Unknown;
            }
            set
            {
                switch (value)
                {
                    case Gender.Male:
                        Properties.SetTextValueProperty("SEX", "1");
                        break;

                    case Gender.Female:
                        Properties.SetTextValueProperty("SEX", "2");
                        break;

                    default:
                        Properties.Remove("SEX");
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ADR property.
        /// </summary>
        public string[][] Address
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
        /// Gets or sets the value of the LABEL property.
        /// </summary>
        public string Label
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
        /// Gets or sets the value of the TITLE property.
        /// </summary>
        public string Title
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
        /// Gets or sets the value of the ROLE property.
        /// </summary>
        public string Role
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
        /// Gets the value of the LOGO property.
        /// </summary>
        /// <value>Raw URI string.</value>
        public string LogoUri
        {
            get
            {
                return Properties.GetUriValueProperty("LOGO");
            }
        }

        /// <summary>
        /// Gets or sets the value of the ORG property.
        /// </summary>
        /// <value>
        /// The value of the ORG property.
        /// </value>
        public string[][] Organization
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
        /// Gets or sets the manager (supervisor) of this contact.
        /// </summary>
        /// <value>
        /// Manager (supervisor) of this contact.
        /// </value>
        /// <seealso href="http://tools.ietf.org/html/rfc2739">
        /// RFC 2739 - Calendar Attributes for vCard and LDAP
        /// </seealso>
        public string RelatedManager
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
        /// Gets or sets the assistant (secretary) of this contact.
        /// </summary>
        /// <value>
        /// Assistant (secretary) of this contact.
        /// </value>
        /// <seealso href="http://tools.ietf.org/html/rfc2739">
        /// RFC 2739 - Calendar Attributes for vCard and LDAP
        /// </seealso>
        public string RelatedAssistant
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
        /// Gets or sets a child of this contact.
        /// </summary>
        /// <value>
        /// Child of this contact.
        /// </value>
        public string RelatedChild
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
        /// Gets or sets the spouse of this contact.
        /// </summary>
        /// <value>
        /// Spouse of this contact.
        /// </value>
        public string RelatedSpouse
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
        /// Gets or sets the office where the user works.
        /// </summary>
        /// <value>
        /// Office where the user works.
        /// </value>
        public string Office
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
        /// Gets or sets the person who referred this contact.
        /// </summary>
        /// <value>
        /// Person who referred this contact.
        /// </value>
        public string RelatedReferredBy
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
        /// Gets or sets the hobbies of this contact.
        /// </summary>
        /// <value>The hobbies of this contact.</value>
        public string Hobbies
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
        /// Gets or sets the bank account which belongs to this contact.
        /// </summary>
        /// <value>The bank account which belongs to this contact.</value>
        public string BankAccount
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
        /// Gets or sets the salutation of this contact.
        /// </summary>
        /// <value>The salutation of this contact.</value>
        public string Salutation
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
        /// Gets the language tags of this contact.
        /// </summary>
        /// <example>
        /// The following RFC 3066 language tags define the default language, Romansh, and Italian for the "NOTE" property value. The default language is Romansh.
        /// For example:
        /// 
        ///       <code source="CardTest.cs" region="Langs example" />
        /// 
        /// </example>
        public IEnumerable<string> Langs
        {
            get
            {
                foreach (IProperty p in Properties.FindAll("LANG"))
                {
                    // LANG properties that carry more or fewer than one value are skipped instead
                    // of failing. The cast assumes that a single value is always a TextValue.
                    if (p.Values.Count == 1)
                    {
                        yield return ((TextValue)p.Values[0]).TextData;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CATEGORIES property.
        /// </summary>
        public string[] Categories
        {
            get
            {
                // Never returns null; a card without CATEGORIES gives an empty array.
                return Properties.GetAllTextValuesProperty("CATEGORIES")
                     ?? new string[0];
            }
            set
            {
                Properties.SetAllTextValuesProperty("CATEGORIES", value);
            }
        }

        /// <summary>
        /// Gets or sets the Note property of this contact.
        /// </summary>
        public string Note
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
        /// Gets or sets the translation for sorting instructions.
        /// </summary>
        public string FileAs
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
        /// Gets or sets the CLASS property.
        /// </summary>
        public ContactClass Class
        {
            get
            {
                string value = Properties.GetTextValueProperty("CLASS");

                if (value == null)
                {
                    return ContactClass.None;
                }

                return ContactClass.FromString(value);
            }
            set
            {
                // Assigning None passes null, so CLASS is cleared instead of written as text.
                Properties.SetTextValueProperty("CLASS", Equals(value,
                    ContactClass.None) ? null : value.ToString());
            }
        }

        /// <summary>
        /// Gets the attachments collection of this contact.
        /// </summary>
        public IEnumerable<IAttachment> Attachments
        {
            get
            {
                // runningNumber counts only embedded attachments, so default names are numbered by
                // position among binary values and not among all ATTACH properties.
                int runningNumber = 0;

                // ATTACH properties with more or fewer than one value are ignored, as are single
                // values that are neither binary nor URI.
                foreach (IProperty p in Properties
                    .FindAll("ATTACH")
                    .Where(p => p.Values.Count == 1))
                {
                    string name = p.Parameters
                        .GetParameterValueParameter("X-ORACLE-FILENAME");

                    BinaryValue binValue;
                    URIValue uriStringValue;

                    if ((binValue = p.Values[0] as BinaryValue) != null)
                    {
                        if (name == null)
                        {
                            name = String.Format(
                                Resources.iCalendar_base.Attachment,
                                    runningNumber);
                        }

                        // Every enumeration yields a new composer that uses the binary value's own
                        // data stream.
                        yield return new AttachmentComposer(
                            AttachmentType.EmbeddedFile,
                                name, String.Empty,
                                    binValue.BinaryDataStream, null);

                        runningNumber++;
                    }
                    else if ((uriStringValue = p.Values[0] as URIValue) != null)
                    {
                        if (name == null)
                        {
                            Uri uri = new Uri(uriStringValue.URIData);
                            name = uri.Segments[uri.Segments.Length - 1];
                        }

                        // uri.Segments always has at least one element, so the name is never null
                        // at this point and this fallback does not run.
                        if (name == null)
                        {
                            name = String.Concat("Attachment ", runningNumber);
                        }

                        yield return new AttachmentComposer(
                            AttachmentType.ReferenceUri, name, String.Empty,
                                uriStringValue.URIData, null);
                    }
                }
            }
            set
            {
                // The setter replaces every existing ATTACH property, including ones the getter
                // skips because they have several values.
                Properties.Remove("ATTACH");

                foreach (IAttachment attachment in value)
                {
                    IProperty property;

                    if (attachment.AttachmentType 
                        == AttachmentType.EmbeddedFile)
                    {
                        byte[] data;

                        Stream stream = attachment.ContentStream;

                        // Stream.Null becomes an empty binary value without copying anything.
                        if (stream == Stream.Null)
                        {
                            data = new byte[0];
                        }
                        else
                        {
                            ScatteredMemoryStream dataStream =
                                stream as ScatteredMemoryStream;

                            if (dataStream == null)
                            {
                                // A seekable stream's length only sizes the buffer in advance; a
                                // non-seekable stream starts with a zero-capacity buffer. The copy
                                // starts at the stream's current position.
                                dataStream = new ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);

                                StreamHelper.CopyStream(
                                    stream, dataStream, null, null);
                            }

                            // A ScatteredMemoryStream is used directly without copying, so ToArray
                            // reflects its whole content and not only the part after its position.
                            data = dataStream.ToArray();
                        }

                        property = new Property("ATTACH", new BinaryValue(data));
                        // VALUE=BINARY and ENCODING=BASE64 tell the composer and later readers
                        // that the value is inline base64 data.
                        property.Parameters.Add(new Parameter("VALUE", 
                            new ParameterValue("BINARY")));
                        property.Parameters.Add(new Parameter("ENCODING", 
                            new ParameterValue("BASE64")));
                    }
                    else
                    {
                        property = new Property("ATTACH",
                            new URIValue(attachment.ReferenceUri));
                    }

                    // The filename is stored in X-ORACLE-FILENAME for both kinds of attachment,
                    // and the getter reads it back from there.
                    property.Parameters.Add(new Parameter("X-ORACLE-FILENAME", 
                        new ParameterValue(attachment.Filename)));

                    Properties.Add(property);
                }
            }
        }

        /// <summary>
        /// Gets or sets the anniversary of this contact.
        /// </summary>
        /// <value>The anniversary of this contact.</value>
        public DateTime Anniversary
        {
            get
            {
                return Properties.GetDateTimeValueProperty("ANNIVERSARY");
            }
            set
            {
                Properties.SetDateTimeValueProperty("ANNIVERSARY", value);
            }
        }

        /// <summary>
        /// Gets or sets the anniversary of this contact.
        /// </summary>
        public string AnniversaryText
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

        #endregion


        #region Methods

        /// <summary>
        /// Gets the all RELATED properties by specifed type.
        /// </summary>
        /// <param name="type">The type of the related property.</param>
        /// <returns>The all RELATED properties by specifed type.</returns>
        private IEnumerable<IProperty> GetRelatedByType(string type)
        {
            foreach (IProperty property in Properties.FindAll("RELATED"))
            {
                // A RELATED property only matches when its TYPE parameter has exactly one value
                // equal to the type, ignoring case; several TYPE values never match.
                IParameter parameter = property.Parameters.Find("TYPE");

                if (parameter != null
                    && parameter.Values.Count == 1
                    && ((ParameterValue)parameter.Values[0]).ParameterData
                    .Equals(type, StringComparison.OrdinalIgnoreCase))
                {
                    yield return property;
                }
            }
        }

        /// <summary>
        /// Gets the related property value by specifed type.
        /// </summary>
        /// <param name="type">The type of the related property.</param>
        /// <returns>The string related property value by specifed 
        /// type.</returns>
        private string GetRelatedValueByType(string type)
        {
            // If several RELATED properties share the type, the first one with a single text value
            // wins.
            foreach (IProperty property in GetRelatedByType(type))
            {
                if (property.Values.Count == 1)
                {
                    TextValue value = property.Values[0] as TextValue;

                    if (value != null)
                    {
                        return value.TextData;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the related property value by specifed type.
        /// </summary>
        /// <param name="type">The type of the related property.</param>
        /// <param name="value">The new value.</param>
        private void SetRelatedValueByType(string type, string value)
        {
            // Remove any previous value.

            foreach (IProperty p in GetRelatedByType(type).ToList())
            {
                // Only single-text-value entries of this type are removed, so RELATED properties
                // holding a URI or several values are kept. The list snapshot allows removal while
                // iterating.
                if (p.Values.Count == 1 && p.Values[0] is TextValue)
                {
                    Properties.Remove(p);
                }
            }

            // A null or empty value leaves the type cleared without adding an empty RELATED
            // property.
            if (!String.IsNullOrEmpty(value))
            {
                IProperty property = new Property("RELATED",
                    new TextValue(value, false));

                property.Parameters.Add(new Parameter("VALUE",
                    new ParameterValue("TEXT")));

                property.Parameters.Add(new Parameter("TYPE",
                    new ParameterValue(type)));

                Properties.Add(property);
            }
        }

        /// <remarks>
        /// Tthe Card (vCard) type has a special cloning procedure.
        /// </remarks>
        public override object Clone()
        {
            // A new Card is built instead of using Component.Clone, so the clone keeps the Card
            // type and its PRODID and property behaviour.
            Card clone = new Card();

            foreach (IProperty p in Properties)
            {
                clone.Properties.Add((IProperty)p.Clone());
            }

            foreach (Component c in Components)
            {
                clone.Components.Add((Component)c.Clone());
            }

            return clone;
        }

        #endregion
    }

    /// <summary>
    /// Provides the ability to terminate line-oriented components and their 
    /// content. 
    /// </summary>
    public sealed class CalendarStreamReader : IDisposable
    {
        #region Fields

        /// <summary>
        /// Indicates a buffered line which will be returned by subsequent calls
        /// to ReadLine.
        /// </summary>
        private string bufferedLine;

        /// <summary>
        /// The length of the buffered line.
        /// </summary>
        private int bufferedLength;

        /// <summary>
        /// Implements a TextReader that reads characters from 
        /// a parent TextReader.
        /// </summary>
        private readonly StreamReader streamReader;

        /// <summary>
        /// The stream's position.
        /// </summary>
        private int position;

        #endregion


        #region Properties

        /// <summary>
        /// Gets whether the current stream position is at the end of the 
        /// stream.
        /// </summary>
        public bool EndOfStream
        {
            get
            {
                return streamReader.EndOfStream;
            }
        }

        /// <summary>
        /// Gets the base stream.
        /// </summary>
        /// <value>The base stream.</value>
        public Stream BaseStream
        {
            get
            {
                return streamReader.BaseStream;
            }
        }

        #endregion


        #region Lifecycle

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarStreamReader"/>
        /// class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public CalendarStreamReader(
            Stream stream)
        {
            // Reads as UTF-8 by default; StreamReader may still switch encoding if the stream
            // starts with a byte order mark.
            streamReader = new StreamReader(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarStreamReader"/>
        /// class using specified text encoding.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="encode">The encoding.</param>
        public CalendarStreamReader(
            Stream stream,
            Encoding encode)
        {
            streamReader = new StreamReader(stream, encode);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Reads a properties recursive folded or escaped. 
        /// </summary>
        /// <returns>
        /// The property's whole unfolded data.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// The buffered line length is zero. This is caused when trying to read 
        /// a line and the last read operation has been at the end of stream.
        /// </exception>
        public string ReadLine()
        {
            string line;
            StringBuilder builder = new StringBuilder();

            if (bufferedLine != null)
            {
                // Use the previously one buffered.
                line = bufferedLine;
                bufferedLine = null;
                // The buffered line's bytes are only counted into position once it is actually
                // returned, so Position stays at the start of lines not yet consumed.
                position += bufferedLength;
                bufferedLength = 0;
            }
            else
            {
                // Skip any empty lines at the beginning.

                do
                {
                    // Position adds Length + 2 per line and so assumes CRLF endings. Lines ending
                    // in LF only, or multi-byte UTF-8 characters, make it drift from the real byte
                    // offset.
                    line = streamReader.ReadLine();

                    if (line != null)
                        position += line.Length + 2;
                } while (line != null && line.Length == 0);
            }

            while (true)
            {
                if (line == null)
                {
                    if (builder.Length == 0)
                    {
                        // Returns null only at the end of the stream; a blank trailing line never
                        // comes back as an empty string.
                        return null;
                    }

                    break;
                }

                builder.Append(line);

                // Lines can be folded by putting CRLF immediately followed by
                // one linear white-space character (i.e. SPACE or HTAB).
                // Any occurrence of CRLF followed immediately by either a SPACE
                // or HTAB is treatet as though it weren't there.

                // LWSP	=	*(WSP / CRLF WSP) 
                // WSP = SP / HTAB
                // CRLF = CR LF

                // Read the next lines to investigate if there are any folded characters.

                do
                {
                    // One line is read ahead to detect folding. Blank lines between a line and its
                    // continuation are skipped but still counted in bufferedLength.
                    bufferedLine = streamReader.ReadLine();

                    if (bufferedLine != null)
                        bufferedLength += bufferedLine.Length + 2;
                } while (bufferedLine != null && bufferedLine.Length == 0);

                if (bufferedLine == null)
                {
                    // At the end of the stream line becomes null, so the next pass ends the loop
                    // with the text built so far.
                    line = bufferedLine;
                    position += bufferedLength;
                    bufferedLength = 0;
                }
                else if (bufferedLine.Length > 0
                    && (bufferedLine[0] == ' ' || bufferedLine[0] == '\t'))
                {
                    // The next line is a folded one.
                    line = bufferedLine.Substring(1);
                    // For a continuation line, only its leading space or tab is dropped, so "Jo"
                    // followed by " hn" unfolds to "John".
                    position += bufferedLength;
                    bufferedLength = 0;
                }
                else
                {
                    // A line that is not a continuation stays buffered together with its counted
                    // length for the next ReadLine call.
                    break;
                }
            }

            return builder.ToString();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the position.
        /// </summary>
        public int Position
        {
            get
            {
                return position;
            }
        }

        /// <summary>
        /// Closes the underlying <see cref="T:System.IO.StreamReader"/> and 
        /// the underlying stream, and releases any system resources associated 
        /// with the reader.
        /// </summary>
        public void Dispose()
        {
            // Closing the StreamReader also closes the stream passed to the constructor.
            if (streamReader != null)
                streamReader.Close();
        }

        #endregion
    }
}
