/*
 * Represents the "authenticatesso" request, which carries only its command name and no parameters.
 */
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class AuthenticateSSOCommand : IceWarpAPICommand
{
    public AuthenticateSSOCommand() : base("authenticatesso")
    {
    }
}
