namespace RenriVel.UI.Mail.Composing;

/// <summary>
/// Tells the style of the default font of new mails, which a reply or forward takes over.
/// </summary>
public interface IDefaultFontStyleProvider
{
    void GetDefaultFontStyle(out bool bold, out bool italic, out bool underline);
}
