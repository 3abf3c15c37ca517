namespace RenriVel.Sync;

/// <summary>
/// Result codes for Em-Sync authentication flows.
/// </summary>
public enum EmSyncAuthResultCode
{
    /// <summary>
    /// Authentication succeeded.
    /// </summary>
    Success,

    /// <summary>
    /// User cancelled the dialog.
    /// </summary>
    Cancelled,

    /// <summary>
    /// No credentials available (new user needs registration).
    /// </summary>
    MissingCredentials,

    /// <summary>
    /// Email address is invalid.
    /// </summary>
    InvalidEmail,

    /// <summary>
    /// Password is too weak (new registration).
    /// </summary>
    PasswordWeak,

    /// <summary>
    /// Invalid credentials (existing user, wrong password).
    /// </summary>
    InvalidCredentials,

    /// <summary>
    /// Server returned an error.
    /// </summary>
    ServerError
}
