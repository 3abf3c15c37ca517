namespace RenriVel.Accounts;

/// <summary>
/// Why an account went offline.
/// </summary>
public enum OfflineReason
{
    User,
    NetworkAvailability,
    ApplicationShutdown,
    Restriction,
    ConfigurationChanged,
    BrokenConnection,
    LoginCanceled,
    Repair,
    // The server refused the credentials (or the sign-in token expired).
    AuthenticationError,
}
