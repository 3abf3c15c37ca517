namespace RenriVel.UI.Web;

/// <summary>
/// The web browser control that shows mails and the mail editor, to which MailCss's handler adds
/// its style sheets.
/// </summary>
public interface IWebBrowserEx
{
}
