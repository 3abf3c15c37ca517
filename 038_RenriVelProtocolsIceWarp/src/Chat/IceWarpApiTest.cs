namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// Reply of the chat API's connection test: ok, or the error the server names.
/// </summary>
public class IceWarpApiTest
{
    public bool ok { get; set; }
    public string error { get; set; }
}
