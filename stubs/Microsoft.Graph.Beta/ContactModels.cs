// Stand-in for what Microsoft.Graph.Beta (not served by any registry here) has beyond the served Microsoft.Graph
// 5.x package for contacts: the typed e-mail address of a contact (emails) with its kind, and the kind of a postal
// address (postalAddresses), written as the Kiota generator writes models, on the v1 base classes; the kind of a
// v1 PhysicalAddress is kept in its AdditionalData under "type", where the JSON carries it.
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
