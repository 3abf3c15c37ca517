namespace RenriVel.UI.Mail;

/// <summary>
/// The style sheets of the mail views and editors; MailCssProvider gives the text of each, and the
/// composite ones (Send, SendWithColor, ComposeBase) expand to an internal and a send sheet.
/// </summary>
public enum MailCssType
{
    All,
    AllWithColor,
    ChatEditor,
    Common,
    Compose,
    ComposeBase,
    Composer,
    ComposerNote,
    Composing,
    EditorResponse,
    Email,
    Email2013,
    FileEmail,
    Full,
    Generic,
    GenericContentStyle,
    IM,
    Internal,
    InternalWithColor,
    NoSelect,
    Notes,
    PlainText,
    PrintWithBlockquote,
    RSS,
    RenriVel,
    Send,
    SendAppendWithSignature,
    SendBase,
    SendInternal,
    SendInternalWithColor,
    SendWithColor,
    SendWithSignature,
    SimpleReset,
    Snippets,
    Transparent,
}
