/*
 * Builds the "logout" request, which carries just the command name; the session is kept on the
 * object.
 */
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class LogoutCommand : IceWarpAPICommand
{
    public LogoutCommand(string sessionId) : this()
    {
        SessionId = sessionId;
    }

    public LogoutCommand() : base("logout")
    {
    }
}
