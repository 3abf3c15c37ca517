using System;
using System.Collections.Generic;
using Microsoft.Graph.Beta.Models;
using Microsoft.Kiota.Abstractions.Serialization;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// Body of the distribution-list addMembers and deleteMembers requests: only the "members" array, each member
    /// with its display name, key, member id and type, and nothing else.
    /// </summary>
    internal sealed class MSGraphDistributionListMembersRequestBody : IParsable
    {
        public List<Member>? Members { get; set; }

        public IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "members", n => { Members = n.GetCollectionOfObjectValues<Member>(Member.CreateFromDiscriminatorValue) is { } members ? new List<Member>(members) : null; } },
            };
        }

        public void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<Member>("members", Members);
        }
    }
}
