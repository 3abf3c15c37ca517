namespace RenriVel.UI.MailDetail;

/// <summary>
/// Placeholder URI prefixes for the message view; the Empty and Main read forms extend DummyRead,
/// so keep them in step.
/// </summary>
public static class CommonMsgProtocol
{
    public const string DummyRead = "msg://dummy_read/";
    public const string DummyReadEmpty = "msg://dummy_read/empty/";
    public const string DummyReadMain = "msg://dummy_read/main/";
    
    public const string DummyCompose = "msg://dummy_compose/";
    
    public const string DUMMY = "dummy";
    
    public const string DummyBase = "msg://dummy/";
}
