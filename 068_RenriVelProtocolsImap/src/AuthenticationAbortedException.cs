namespace RenriVel.Accounts;

/// <summary>
/// Sign-in that did not complete: the user cancelled the authentication or the credentials were
/// refused. An AbortedException, so handlers of aborted operations see it too.
/// </summary>
public class AuthenticationAbortedException : AbortedException
{
    public AuthenticationAbortedException()
        : base("Authentication was aborted.")
    {
    }

    public AuthenticationAbortedException(Exception innerException)
        : base("Authentication was aborted.", innerException)
    {
    }
}
