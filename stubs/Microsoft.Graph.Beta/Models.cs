// Stand-in for what Microsoft.Graph.Beta (not served by any registry here) has beyond the served Microsoft.Graph
// 5.x package: the personal distribution list models of the beta endpoint (distributionList, its members, and the
// member body of addMembers/deleteMembers), written as the Kiota generator writes models, on the v1 base classes.
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Store;

namespace Microsoft.Graph.Beta.Models
{
    public enum RecipientType
    {
        [System.Runtime.Serialization.EnumMember(Value = "user")] User,
        [System.Runtime.Serialization.EnumMember(Value = "group")] Group,
        [System.Runtime.Serialization.EnumMember(Value = "contact")] Contact,
        [System.Runtime.Serialization.EnumMember(Value = "unknownFutureValue")] UnknownFutureValue,
    }

    public class DistributionList : Microsoft.Graph.Models.OutlookItem, IParsable
    {
        public string? DisplayName { get => BackingStore?.Get<string?>("displayName"); set => BackingStore?.Set("displayName", value); }
        public List<DistributionListMember>? Members { get => BackingStore?.Get<List<DistributionListMember>?>("members"); set => BackingStore?.Set("members", value); }

        public DistributionList() : base() { OdataType = "#microsoft.graph.distributionList"; }

        public static new DistributionList CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new DistributionList();
        }

        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers())
            {
                { "displayName", n => { DisplayName = n.GetStringValue(); } },
                { "members", n => { Members = n.GetCollectionOfObjectValues<DistributionListMember>(DistributionListMember.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }

        public override void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            base.Serialize(writer);
            writer.WriteStringValue("displayName", DisplayName);
            writer.WriteCollectionOfObjectValues<DistributionListMember>("members", Members);
        }
    }

    public class DistributionListMember : Microsoft.Graph.Models.Entity, IParsable
    {
        public string? DisplayName { get => BackingStore?.Get<string?>("displayName"); set => BackingStore?.Set("displayName", value); }
        public string? MemberId { get => BackingStore?.Get<string?>("memberId"); set => BackingStore?.Set("memberId", value); }
        public RecipientType? Type { get => BackingStore?.Get<RecipientType?>("type"); set => BackingStore?.Set("type", value); }

        public static new DistributionListMember CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new DistributionListMember();
        }

        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers())
            {
                { "displayName", n => { DisplayName = n.GetStringValue(); } },
                { "memberId", n => { MemberId = n.GetStringValue(); } },
                { "type", n => { Type = n.GetEnumValue<RecipientType>(); } },
            };
        }

        public override void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            base.Serialize(writer);
            writer.WriteStringValue("displayName", DisplayName);
            writer.WriteStringValue("memberId", MemberId);
            writer.WriteEnumValue<RecipientType>("type", Type);
        }
    }

    public class Member : IAdditionalDataHolder, IBackedModel, IParsable
    {
        public IDictionary<string, object> AdditionalData { get => BackingStore.Get<IDictionary<string, object>>("AdditionalData") ?? new Dictionary<string, object>(); set => BackingStore.Set("AdditionalData", value); }
        public IBackingStore BackingStore { get; private set; }
        public string? DisplayName { get => BackingStore?.Get<string?>("displayName"); set => BackingStore?.Set("displayName", value); }
        public string? Key { get => BackingStore?.Get<string?>("key"); set => BackingStore?.Set("key", value); }
        public string? MemberId { get => BackingStore?.Get<string?>("memberId"); set => BackingStore?.Set("memberId", value); }
        public RecipientType? Type { get => BackingStore?.Get<RecipientType?>("type"); set => BackingStore?.Set("type", value); }

        public Member()
        {
            BackingStore = BackingStoreFactorySingleton.Instance.CreateBackingStore();
            AdditionalData = new Dictionary<string, object>();
        }

        public static Member CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Member();
        }

        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "displayName", n => { DisplayName = n.GetStringValue(); } },
                { "key", n => { Key = n.GetStringValue(); } },
                { "memberId", n => { MemberId = n.GetStringValue(); } },
                { "type", n => { Type = n.GetEnumValue<RecipientType>(); } },
            };
        }

        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("displayName", DisplayName);
            writer.WriteStringValue("key", Key);
            writer.WriteStringValue("memberId", MemberId);
            writer.WriteEnumValue<RecipientType>("type", Type);
            writer.WriteAdditionalData(AdditionalData);
        }
    }

    public class DistributionListCollectionResponse : Microsoft.Graph.Models.BaseCollectionPaginationCountResponse, IParsable
    {
        public List<DistributionList>? Value { get => BackingStore?.Get<List<DistributionList>?>("value"); set => BackingStore?.Set("value", value); }

        public static new DistributionListCollectionResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new DistributionListCollectionResponse();
        }

        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers())
            {
                { "value", n => { Value = n.GetCollectionOfObjectValues<DistributionList>(DistributionList.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }

        public override void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            base.Serialize(writer);
            writer.WriteCollectionOfObjectValues<DistributionList>("value", Value);
        }
    }
}
