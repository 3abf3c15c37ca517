using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Subscription record with activation and expiration dates, identifiers, a type code and a
    // restrictions body string.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class Subscription : IParsable {
        /// <summary>The ActivationDate property</summary>
        public DateTimeOffset? ActivationDate { get; set; }
        /// <summary>The ExpirationDate property</summary>
        public DateTimeOffset? ExpirationDate { get; set; }
        /// <summary>The LicenseId property</summary>
        public int? LicenseId { get; set; }
        /// <summary>The RestrictionProfileId property</summary>
        public int? RestrictionProfileId { get; set; }
        /// <summary>The RestrictionsBody property</summary>
        public string? RestrictionsBody { get; set; }
        /// <summary>The SubscriptionId property</summary>
        public int? SubscriptionId { get; set; }
        /// <summary>The Type property</summary>
        public int? Type { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.Subscription"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.Subscription CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read; the returned instance has every property null until
            // deserialization runs.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.Subscription();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Dates are parsed as DateTimeOffset, so the offset given in the payload is kept and
            // not converted to local time.
            return new Dictionary<string, Action<IParseNode>> {
                {"activationDate", n => { ActivationDate = n.GetDateTimeOffsetValue(); } },
                {"expirationDate", n => { ExpirationDate = n.GetDateTimeOffsetValue(); } },
                {"licenseId", n => { LicenseId = n.GetIntValue(); } },
                {"restrictionProfileId", n => { RestrictionProfileId = n.GetIntValue(); } },
                {"restrictionsBody", n => { RestrictionsBody = n.GetStringValue(); } },
                {"subscriptionId", n => { SubscriptionId = n.GetIntValue(); } },
                {"type", n => { Type = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Write order follows declaration order; nullable values are handed to the writer as
            // they stand.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteDateTimeOffsetValue("activationDate", ActivationDate);
            writer.WriteDateTimeOffsetValue("expirationDate", ExpirationDate);
            writer.WriteIntValue("licenseId", LicenseId);
            writer.WriteIntValue("restrictionProfileId", RestrictionProfileId);
            writer.WriteStringValue("restrictionsBody", RestrictionsBody);
            writer.WriteIntValue("subscriptionId", SubscriptionId);
            writer.WriteIntValue("type", Type);
        }
    }
}
#pragma warning restore CS0618
