/*
 * Holds the authentication type, email and password, which XmlSerializer writes as authtype, email
 * and password elements for an authenticate command.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class AuthenticateCommandParams
{
    [XmlElement(ElementName = "authtype")]
    public int AuthenticationType { get; set; }

    [XmlElement(ElementName = "email")]
    public string Email { [return: NotNull] get; set; }

    [XmlElement(ElementName = "password")]
    public string Password { get; set; }
}
