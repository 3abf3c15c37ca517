#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class Person : IAdditionalDataHolder, IParsable {
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The person&apos;s street addresses.</summary>
        public List<Address>? Addresses { get; set; }
        /// <summary><para>Output only. **Deprecated**: please use `age_ranges` instead, if available. The
        /// estimated age range of the person.</para>
        /// <para>Acceptable values are:
        ///  *"LESS_THAN_EIGHTEEN" - The person is younger than eighteen years old. *"EIGHTEEN_TO_TWENTY" - The person is between eighteen and twenty years old. *"TWENTY_ONE_OR_OLDER" - The person is twenty-one years old or older.</para></summary>
        [Obsolete("")]
        public Person_ageRange? AgeRange { get; private set; }
        /// <summary>Output only. The estimated age ranges of the person.</summary>
        public List<AgeRangeType>? AgeRanges {
            // Only the "ageRanges" lambda in GetFieldDeserializers can assign this, and Serialize
            // never writes it, so a Person read from a response and then serialized drops its age
            // ranges.
            get; private set;
        }
        /// <summary>The person’s biographies.</summary>
        public List<Biography>? Biographies { get; set; }
        /// <summary>The person&apos;s birthdays.</summary>
        public List<Birthday>? Birthdays { get; set; }
        /// <summary><para>**DEPRECATED**: No data will be returned.
        /// Bragging rights of the person.</para>
        /// <para>Deprecated&lt;br /&gt;</para></summary>
        [Obsolete("")]
        public List<BraggingRights>? BraggingRights { get; set; }
        /// <summary>The person&apos;s calendar URLs.</summary>
        public List<CalendarUrl>? CalendarUrls { get; set; }
        /// <summary>Client data about the person that&apos;s specific to the client making the
        /// request.</summary>
        public List<ClientData>? ClientData { get; set; }
        /// <summary>Output only. The person&apos;s cover photos.</summary>
        public List<CoverPhoto>? CoverPhotos { get; private set; }
        /// <summary>The person&apos;s email addresses.</summary>
        public List<EmailAddress>? EmailAddresses { get; set; }
        /// <summary>The HTTP entity tag of the resource. Used for web cache
        /// validation.</summary>
        public string? Etag { get; set; }
        /// <summary>The person&apos;s events.</summary>
        public List<Event>? Events { get; set; }
        /// <summary>The person&apos;s external IDs.</summary>
        public List<ExternalId>? ExternalIds { get; set; }
        /// <summary>The person’s file-ases.</summary>
        public List<FileAs>? FileAses { get; set; }
        /// <summary>The person’s genders.</summary>
        public List<Gender>? Genders { get; set; }
        /// <summary>The person’s instant messaging clients.</summary>
        public List<ImClient>? ImClients { get; set; }
        /// <summary>The person&apos;s interests.</summary>
        public List<Interest>? Interests { get; set; }
        /// <summary>The person&apos;s locale preferences.</summary>
        public List<Locale>? Locales { get; set; }
        /// <summary>The person’s locations.</summary>
        public List<Location>? Locations { get; set; }
        /// <summary>The person&apos;s group memberships.</summary>
        public List<Membership>? Memberships { get; set; }
        /// <summary>Output only. Metadata about the person.</summary>
        public PersonMetadata? Metadata { get; set; }
        /// <summary><para>The person's miscellaneous keywords.</para></summary>
        public List<MiscKeyword>? MiscKeywords { get; set; }
        /// <summary>The person’s names.</summary>
        public List<Name>? Names { get; set; }
        /// <summary>The person’s nicknames.</summary>
        public List<Nickname>? Nicknames { get; set; }
        /// <summary>The person’s occupations.</summary>
        public List<Occupation>? Occupations { get; set; }
        /// <summary>The person’s past or current organizations.</summary>
        public List<Organization>? Organizations { get; set; }
        /// <summary>The person’s phone numbers.</summary>
        public List<PhoneNumber>? PhoneNumbers { get; set; }
        /// <summary>Output only. The person&apos;s photos.</summary>
        public List<Photo>? Photos { get; private set; }
        /// <summary>The person&apos;s relations.</summary>
        public List<Relation>? Relations { get; set; }
        /// <summary><para>Output only. **Deprecated**: No data will be returned The person&apos;s
        /// interests in dating or relationships.</para>
        /// <para>Deprecated&lt;br /&gt;</para></summary>
        [Obsolete("")]
        public List<RelationshipInterest>? RelationshipInterests {
            // Only the "relationshipInterests" deserializer can assign this, and like the other
            // private-setter lists it is absent from Serialize; because it is Obsolete, its
            // references here stay free of warnings only through the CS0618 suppression at the
            // top.
            get; private set;
        }
        /// <summary><para>Output only. **Deprecated**: No data will be returned The person&apos;s
        /// relationship statuses.</para>
        /// <para>Deprecated&lt;br /&gt;</para></summary>
        [Obsolete("")]
        public List<RelationshipStatus>? RelationshipStatuses {
            // Same pattern as the list above: filled only by the "relationshipStatuses"
            // deserializer, never written, and marked Obsolete, so it falls under the file-wide
            // CS0618 suppression.
            get; private set;
        }
        /// <summary><para>**DEPRECATED** (Please use `person.locations` instead) The person's
        /// residences.</para>
        /// <para>Deprecated&lt;br /&gt;</para></summary>
        [Obsolete("")]
        public List<Residence>? Residences { get; set; }
        /// <summary><para>The resource name for the person, assigned by the server. An ASCII
        /// string in the form of `people/{person_id}`.</para></summary>
        public string? ResourceName { get; set; }
        /// <summary>The person’s SIP addresses.</summary>
        public List<SipAddress>? SipAddresses { get; set; }
        /// <summary>The person&apos;s skills.</summary>
        public List<Skill>? Skills { get; set; }
        /// <summary>Output only. **Deprecated**: No data will be returned The person&apos;s
        /// self-described taglines.</summary>
        [Obsolete("")]
        public List<Tagline>? Taglines {
            // Assigned only when "taglines" is parsed; Serialize skips it, so any value read here
            // does not go back out with the object.
            get; private set;
        }
        /// <summary>The person&apos;s associated URLs.</summary>
        public List<Url>? Urls { get; set; }
        /// <summary>The person&apos;s user defined data.</summary>
        public List<UserDefined>? UserDefined { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Person"/> and sets the default values.
        /// </summary>
        public Person() {
            // AdditionalData is the only property given a value at construction, so a fresh Person
            // holds an empty dictionary rather than null. Every other property starts null and
            // stays null until a deserializer lambda or a caller assigns it. The public setter
            // still lets a caller replace the dictionary later.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Person CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node throws ArgumentNullException before anything is built; beyond that the
            // node's content is not inspected, so no discriminator value is actually read here.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Returns a plain Person with every property unset, and the caller then fills it by
            // applying the map from GetFieldDeserializers to the node's fields. Because this
            // factory only ever creates Person, a subclass that overrides the virtual members is
            // never produced through it.
            return new global::Google.Apis.Kiota.People.Models.Person();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Builds a new dictionary on each call, keyed by the camelCase serialized names, and
            // each lambda closes over this instance, so running an entry changes the object the
            // map came from. List entries read a sequence using each element type's own factory
            // and then call AsList. When no collection is returned, the null-conditional leaves
            // the property null rather than an empty list. For example, a "names" node with two
            // elements leaves Names holding a two-item List<Name>, while an absent "photos" key
            // never runs its lambda and Photos stays null.
            return new Dictionary<string, Action<IParseNode>> {
                {"addresses", n => { Addresses = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Address>(global::Google.Apis.Kiota.People.Models.Address.CreateFromDiscriminatorValue)?.AsList(); } },
                {"ageRange", n => { AgeRange = n.GetEnumValue<global::Google.Apis.Kiota.People.Models.Person_ageRange>(); } },
                {"ageRanges", n => { AgeRanges = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.AgeRangeType>(global::Google.Apis.Kiota.People.Models.AgeRangeType.CreateFromDiscriminatorValue)?.AsList(); } },
                {"biographies", n => { Biographies = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Biography>(global::Google.Apis.Kiota.People.Models.Biography.CreateFromDiscriminatorValue)?.AsList(); } },
                {"birthdays", n => { Birthdays = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Birthday>(global::Google.Apis.Kiota.People.Models.Birthday.CreateFromDiscriminatorValue)?.AsList(); } },
                {"braggingRights", n => { BraggingRights = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.BraggingRights>(global::Google.Apis.Kiota.People.Models.BraggingRights.CreateFromDiscriminatorValue)?.AsList(); } },
                {"calendarUrls", n => { CalendarUrls = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.CalendarUrl>(global::Google.Apis.Kiota.People.Models.CalendarUrl.CreateFromDiscriminatorValue)?.AsList(); } },
                {"clientData", n => { ClientData = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ClientData>(global::Google.Apis.Kiota.People.Models.ClientData.CreateFromDiscriminatorValue)?.AsList(); } },
                {"coverPhotos", n => { CoverPhotos = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.CoverPhoto>(global::Google.Apis.Kiota.People.Models.CoverPhoto.CreateFromDiscriminatorValue)?.AsList(); } },
                {"emailAddresses", n => { EmailAddresses = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.EmailAddress>(global::Google.Apis.Kiota.People.Models.EmailAddress.CreateFromDiscriminatorValue)?.AsList(); } },
                {"etag", n => { Etag = n.GetStringValue(); } },
                {"events", n => { Events = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Event>(global::Google.Apis.Kiota.People.Models.Event.CreateFromDiscriminatorValue)?.AsList(); } },
                {"externalIds", n => { ExternalIds = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ExternalId>(global::Google.Apis.Kiota.People.Models.ExternalId.CreateFromDiscriminatorValue)?.AsList(); } },
                {"fileAses", n => { FileAses = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.FileAs>(global::Google.Apis.Kiota.People.Models.FileAs.CreateFromDiscriminatorValue)?.AsList(); } },
                {"genders", n => { Genders = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Gender>(global::Google.Apis.Kiota.People.Models.Gender.CreateFromDiscriminatorValue)?.AsList(); } },
                {"imClients", n => { ImClients = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ImClient>(global::Google.Apis.Kiota.People.Models.ImClient.CreateFromDiscriminatorValue)?.AsList(); } },
                {"interests", n => { Interests = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Interest>(global::Google.Apis.Kiota.People.Models.Interest.CreateFromDiscriminatorValue)?.AsList(); } },
                {"locales", n => { Locales = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Locale>(global::Google.Apis.Kiota.People.Models.Locale.CreateFromDiscriminatorValue)?.AsList(); } },
                {"locations", n => { Locations = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Location>(global::Google.Apis.Kiota.People.Models.Location.CreateFromDiscriminatorValue)?.AsList(); } },
                {"memberships", n => { Memberships = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Membership>(global::Google.Apis.Kiota.People.Models.Membership.CreateFromDiscriminatorValue)?.AsList(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.PersonMetadata>(global::Google.Apis.Kiota.People.Models.PersonMetadata.CreateFromDiscriminatorValue); } },
                {"miscKeywords", n => { MiscKeywords = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.MiscKeyword>(global::Google.Apis.Kiota.People.Models.MiscKeyword.CreateFromDiscriminatorValue)?.AsList(); } },
                {"names", n => { Names = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Name>(global::Google.Apis.Kiota.People.Models.Name.CreateFromDiscriminatorValue)?.AsList(); } },
                {"nicknames", n => { Nicknames = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Nickname>(global::Google.Apis.Kiota.People.Models.Nickname.CreateFromDiscriminatorValue)?.AsList(); } },
                {"occupations", n => { Occupations = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Occupation>(global::Google.Apis.Kiota.People.Models.Occupation.CreateFromDiscriminatorValue)?.AsList(); } },
                {"organizations", n => { Organizations = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Organization>(global::Google.Apis.Kiota.People.Models.Organization.CreateFromDiscriminatorValue)?.AsList(); } },
                {"phoneNumbers", n => { PhoneNumbers = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.PhoneNumber>(global::Google.Apis.Kiota.People.Models.PhoneNumber.CreateFromDiscriminatorValue)?.AsList(); } },
                {"photos", n => { Photos = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Photo>(global::Google.Apis.Kiota.People.Models.Photo.CreateFromDiscriminatorValue)?.AsList(); } },
                {"relations", n => { Relations = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Relation>(global::Google.Apis.Kiota.People.Models.Relation.CreateFromDiscriminatorValue)?.AsList(); } },
                {"relationshipInterests", n => { RelationshipInterests = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.RelationshipInterest>(global::Google.Apis.Kiota.People.Models.RelationshipInterest.CreateFromDiscriminatorValue)?.AsList(); } },
                {"relationshipStatuses", n => { RelationshipStatuses = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.RelationshipStatus>(global::Google.Apis.Kiota.People.Models.RelationshipStatus.CreateFromDiscriminatorValue)?.AsList(); } },
                {"residences", n => { Residences = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Residence>(global::Google.Apis.Kiota.People.Models.Residence.CreateFromDiscriminatorValue)?.AsList(); } },
                {"resourceName", n => { ResourceName = n.GetStringValue(); } },
                {"sipAddresses", n => { SipAddresses = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.SipAddress>(global::Google.Apis.Kiota.People.Models.SipAddress.CreateFromDiscriminatorValue)?.AsList(); } },
                {"skills", n => { Skills = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Skill>(global::Google.Apis.Kiota.People.Models.Skill.CreateFromDiscriminatorValue)?.AsList(); } },
                {"taglines", n => { Taglines = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Tagline>(global::Google.Apis.Kiota.People.Models.Tagline.CreateFromDiscriminatorValue)?.AsList(); } },
                {"urls", n => { Urls = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Url>(global::Google.Apis.Kiota.People.Models.Url.CreateFromDiscriminatorValue)?.AsList(); } },
                {"userDefined", n => { UserDefined = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.UserDefined>(global::Google.Apis.Kiota.People.Models.UserDefined.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer is rejected before any property is emitted, so this failure never
            // leaves output half written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Properties go out in alphabetical order of the same names the deserializer map uses,
            // so output from this method can be read back by GetFieldDeserializers. Whether a null
            // property produces any output is up to the writer, not this method.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Address>("addresses", Addresses);
            // ageRange and ageRanges would sort between addresses and biographies, but both have
            // private setters and are not written here.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Biography>("biographies", Biographies);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Birthday>("birthdays", Birthdays);
            // BraggingRights, and Residences further down, are Obsolete but have public setters,
            // so unlike the private-setter obsolete members they are written. These calls are
            // among those covered by the CS0618 suppression.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.BraggingRights>("braggingRights", BraggingRights);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.CalendarUrl>("calendarUrls", CalendarUrls);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ClientData>("clientData", ClientData);
            // coverPhotos, which would come between clientData and emailAddresses, is skipped
            // because CoverPhotos can only be set by deserialization.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.EmailAddress>("emailAddresses", EmailAddresses);
            // Etag and ResourceName are the only plain strings written; each is passed as stored,
            // with no check of its content.
            writer.WriteStringValue("etag", Etag);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Event>("events", Events);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ExternalId>("externalIds", ExternalIds);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.FileAs>("fileAses", FileAses);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Gender>("genders", Genders);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.ImClient>("imClients", ImClients);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Interest>("interests", Interests);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Locale>("locales", Locales);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Location>("locations", Locations);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Membership>("memberships", Memberships);
            // Metadata is the only nested single object, so it uses WriteObjectValue instead of a
            // collection call. It is written because its setter is public, even though its summary
            // marks it output only.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.PersonMetadata>("metadata", Metadata);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.MiscKeyword>("miscKeywords", MiscKeywords);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Name>("names", Names);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Nickname>("nicknames", Nicknames);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Occupation>("occupations", Occupations);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Organization>("organizations", Organizations);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.PhoneNumber>("phoneNumbers", PhoneNumbers);
            // Photos would sort between phoneNumbers and relations, and relationshipInterests and
            // relationshipStatuses would follow relations, but all three have private setters and
            // are omitted.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Relation>("relations", Relations);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Residence>("residences", Residences);
            // ResourceName is written back exactly as held. Nothing here checks its form, so any
            // string, including null, reaches the writer unchanged.
            writer.WriteStringValue("resourceName", ResourceName);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.SipAddress>("sipAddresses", SipAddresses);
            // Taglines, which would fall between skills and urls, is not written because only
            // deserialization can assign it.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Skill>("skills", Skills);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Url>("urls", Urls);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.UserDefined>("userDefined", UserDefined);
            // AdditionalData is written last, after all typed properties, so entries kept from
            // unrecognised keys during parsing go out alongside them. Nothing here checks whether
            // an entry's key also matches one of the typed property names written above.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
