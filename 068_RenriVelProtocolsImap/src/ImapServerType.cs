using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// JSON reads and writes go through ServerTypeConverter rather than default enum handling.
/// </summary>
[JsonConverter(typeof(ServerTypeConverter))]
public enum ImapServerType
{
    /// <summary>
    /// Unknown is 0, so a freshly created or unset value reads as Unknown.
    /// </summary>
    Unknown,
    /// <summary>
    /// https://kb.kerio.com/
    /// </summary>
    Kerio,
    /// <summary>
    /// http://gmail.com/
    /// </summary>
    Gmail,
    Ken4,
    ArGoSoftPro,
    GoDaddy,
    Yahoo,
    /// <summary>
    /// http://seznam.cz/
    /// </summary>
    Seznam,
    /// <summary>
    /// http://gmx.com/
    /// </summary>
    Gmx,
    Zoho,
    Beehive,
    Virgin,
    IceWarp,
    /// <summary>
    /// http://wiki.yandex.ru/mail/rpop/universaladvice/#kakoiservervydajaetsyanapochtovyeadresayandekmailru
    /// </summary>
    Yandex,
    /// <summary>
    /// http://www-10.lotus.com/ldd/dominowiki.nsf?OpenDatabase
    /// </summary>
    Domino,
    Courier,
    Outlook,
    ProtonMail,
    iCloud,
    /// <summary>
    /// http://mail.ru/
    /// </summary>
    MailRu,
    Dovecot,
    WinGate,
    Cyrus,
    ModusMail,
    SmarterMail,
    SurgeMail,
    Oracle,
    MDaemon,
    Axigen,
    /// <summary>
    /// Values before Other are positional; add new kinds here so existing numbers stay unchanged,
    /// while Other stays fixed at 65535.
    /// </summary>
    Idea,
    QQ,
    // ReSharper disable once InconsistentNaming
    Other = 0xFFFF
}
