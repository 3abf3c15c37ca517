/*
 * Mutable transfer form of InstanceInfo: the constructor and ToInstanceInfo copy Node, Name and Id
 * across in each direction.
 */
namespace RenriVel.Push.Api.Contracts;

public class PeerDto
{
    public string Node { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Id { get; set; } = string.Empty;

    public PeerDto() { }
    public PeerDto(InstanceInfo ii)
    {
        Node = ii.Node;
        Name = ii.Name;
        Id = ii.Id;
    }

    public InstanceInfo ToInstanceInfo() =>
        new(Node, Name, Id);
}
