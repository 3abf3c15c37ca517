/*
 * Builds the "authenticate" request by putting an email and password into commandparams. Unlike
 * most commands here, its constructor sets no SessionId and leaves the base default in place.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class AuthenticateCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public AuthenticateCommandParams CommandParams { get; set; } = null!;

    public AuthenticateCommand() : base("authenticate")
    {
    }

    public AuthenticateCommand(String email, String password) : this()
    {
        CommandParams = new AuthenticateCommandParams
        {
            Email    = email,
            Password = password
        };
    }
}
