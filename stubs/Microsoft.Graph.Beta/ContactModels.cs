// Stand-in for what Microsoft.Graph.Beta (not served by any registry here) has beyond the served Microsoft.Graph
// 5.x package for contacts: the typed e-mail address of a contact (emails) with its kind, and the kind of a postal
// address (postalAddresses), and the beta contact with its emails, phones, postalAddresses, websites and gender (the
// v1 contact has other fields for these), written as the Kiota generator writes models, on the v1 base classes; the
// kind of a v1 PhysicalAddress is kept in its AdditionalData under "type", where the JSON carries it.
using Microsoft.Kiota.Abstractions.Serialization;
using System.Runtime.Serialization;

namespace Microsoft.Graph.Models
{
    public enum EmailType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "work")]
        Work,
        [EnumMember(Value = "personal")]
        Personal,
        [EnumMember(Value = "main")]
        Main,
        [EnumMember(Value = "other")]
        Other,
    }

    public enum PhysicalAddressType
    {
        [EnumMember(Value = "unknown")]
        Unknown,
        [EnumMember(Value = "home")]
        Home,
        [EnumMember(Value = "business")]
        Business,
        [EnumMember(Value = "other")]
        Other,
    }

    public class TypedEmailAddress : EmailAddress, IParsable
    {
        public string? OtherLabel { get => BackingStore?.Get<string?>("otherLabel"); set => BackingStore?.Set("otherLabel", value); }
        public EmailType? Type { get => BackingStore?.Get<EmailType?>("type"); set => BackingStore?.Set("type", value); }

        public static new TypedEmailAddress CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new TypedEmailAddress();
        }

        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers())
            {
                { "otherLabel", n => { OtherLabel = n.GetStringValue(); } },
                { "type", n => { Type = n.GetEnumValue<EmailType>(); } },
            };
        }

        public override void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            base.Serialize(writer);
            writer.WriteStringValue("otherLabel", OtherLabel);
            writer.WriteEnumValue<EmailType>("type", Type);
        }
    }

    public static class PhysicalAddressTypeProperty
    {
        extension(PhysicalAddress address)
        {
            // The kind is read from AdditionalData as a plain string or an UntypedString, parsed
            // ignoring case, so "Business" gives Business and a missing or unknown value gives
            // null; setting stores the lowercase name and null removes the key, whereas the beta
            // library's PhysicalAddress has a typed Type property instead.
            public PhysicalAddressType? Type
            {
                get => address.AdditionalData != null && address.AdditionalData.TryGetValue("type", out object? value)
                    && Enum.TryParse((value as UntypedString)?.GetValue() ?? value as string, true, out PhysicalAddressType type) ? type : null;
                set
                {
                    if (value == null)
                        address.AdditionalData?.Remove("type");
                    else
                        address.AdditionalData["type"] = value.Value.ToString().ToLowerInvariant();
                }
            }
        }
    }
}

namespace Microsoft.Graph.Beta.Models
{
    using Microsoft.Graph.Models;
    using Microsoft.Kiota.Abstractions.Extensions;

    /// <summary>
    /// Derived from the v1 Contact, so base.Serialize also writes any v1 fields that are set, such
    /// as emailAddresses or homeAddress, next to the beta ones; the beta library's Contact derives
    /// from the beta OutlookItem instead.
    /// </summary>
    public class Contact : Microsoft.Graph.Models.Contact, IParsable
    {
        public List<TypedEmailAddress>? Emails { get => BackingStore?.Get<List<TypedEmailAddress>?>("emails"); set => BackingStore?.Set("emails", value); }
        public List<Phone>? Phones { get => BackingStore?.Get<List<Phone>?>("phones"); set => BackingStore?.Set("phones", value); }
        public List<PhysicalAddress>? PostalAddresses { get => BackingStore?.Get<List<PhysicalAddress>?>("postalAddresses"); set => BackingStore?.Set("postalAddresses", value); }
        public List<Website>? Websites { get => BackingStore?.Get<List<Website>?>("websites"); set => BackingStore?.Set("websites", value); }
        public string? Gender { get => BackingStore?.Get<string?>("gender"); set => BackingStore?.Set("gender", value); }

        public static new Contact CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Contact();
        }

        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers())
            {
                { "emails", n => { Emails = n.GetCollectionOfObjectValues<TypedEmailAddress>(TypedEmailAddress.CreateFromDiscriminatorValue)?.AsList(); } },
                { "phones", n => { Phones = n.GetCollectionOfObjectValues<Phone>(Phone.CreateFromDiscriminatorValue)?.AsList(); } },
                { "postalAddresses", n => { PostalAddresses = n.GetCollectionOfObjectValues<PhysicalAddress>(PhysicalAddress.CreateFromDiscriminatorValue)?.AsList(); } },
                { "websites", n => { Websites = n.GetCollectionOfObjectValues<Website>(Website.CreateFromDiscriminatorValue)?.AsList(); } },
                { "gender", n => { Gender = n.GetStringValue(); } },
            };
        }

        public override void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            base.Serialize(writer);
            writer.WriteCollectionOfObjectValues<TypedEmailAddress>("emails", Emails);
            writer.WriteCollectionOfObjectValues<Phone>("phones", Phones);
            writer.WriteCollectionOfObjectValues<PhysicalAddress>("postalAddresses", PostalAddresses);
            writer.WriteCollectionOfObjectValues<Website>("websites", Websites);
            writer.WriteStringValue("gender", Gender);
        }
    }
}
