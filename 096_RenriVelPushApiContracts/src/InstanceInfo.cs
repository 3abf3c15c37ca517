/*
 * Identifies a push-service instance by node, name and id, which it reads from three response
 * headers, and compares and hashes them ignoring case.
 */
using System;
using System.Net.Http;

namespace RenriVel.Push.Api.Contracts;

public readonly struct InstanceInfo : IEquatable<InstanceInfo> {
    public const string HdrPushServiceInstanceId = "X-Push-Service-Instance-Id";
    public const string HdrPushServiceInstanceName = "X-Push-Service-Instance-Name";
    public const string HdrPushServiceInstanceNode = "X-Push-Service-Instance-Node";

    public InstanceInfo(string node, string name, string id) {
        Node = node;
        Name = name;
        Id = id;
    }
    public string Node {get;} 
    public string Name { get; }
    public string Id { get; }

    /// <summary>
    /// True only when all three parts are null or empty.
    /// </summary>
    public bool IsEmpty() => string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(Node);

    /// <summary>
    /// Each lookup's return value is ignored, so a missing header becomes an empty string; with
    /// none present the result is IsEmpty and prints as "&lt;unknown&gt;".
    /// </summary>
    public static InstanceInfo From(HttpResponseMessage response) {
        response    .TryGetInstanceNode(out var node);
        response    .TryGetInstanceName(out var name);
        response    .TryGetInstanceId(out var id);
        return new InstanceInfo(node, name, id);
    }

    /// <summary>
    /// For example, node "n1", name "api" and id "7" give "n1/api/7".
    /// </summary>
    public override string ToString() => IsEmpty() ? "<unknown>" : $"{Node}/{Name}/{Id}";
    public PeerDto ToPeerDto() => new (this);

    public bool Equals(InstanceInfo other) =>
        Node.Equals(other.Node, StringComparison.OrdinalIgnoreCase) &&
        Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase) &&
        Id  .Equals(other.Id,   StringComparison.OrdinalIgnoreCase)
        ;

    public override bool Equals(object? obj) => obj is InstanceInfo info && Equals(info);

    /// <summary>
    /// Lowercases each part before combining, so instances that differ only in case get the same
    /// hash.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Node.ToLower(), Name.ToLower(), Id.ToLower());

    public static bool operator == (InstanceInfo lhs, InstanceInfo rhs) => lhs.Equals(rhs);
    public static bool operator != (InstanceInfo lhs, InstanceInfo rhs) => !(lhs == rhs);
}
