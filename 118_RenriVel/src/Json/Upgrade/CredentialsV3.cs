namespace RenriVel.Json.Upgrade;

/// <summary>
/// The credentials of an account as the settings of version 3 stored them: user name, password and
/// whether the password is saved; the strings default to empty.
/// </summary>
public class CredentialsV3
{
    public string Username { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public bool PasswordIsSet { get; set; }
}
