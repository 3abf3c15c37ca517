namespace RenriVel.Protocols.Jabber;

/// <summary>
/// The XMPP server software, found from its software version answer when the account connects.
/// </summary>
public enum ServerType
{
    Other,
    ejabberd,
    IceWarp,
    IceWarpWithArchiveSupport,
    SmarterMail,
    xmppjp
}
