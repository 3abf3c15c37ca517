using System.Text.Json.Serialization;

namespace RenriVel.Protocols.CloudStorage.IceWarp.Objects;

/// <summary>
/// Login to the IceWarp TeamChat API (iwauthentication.login.plain).
/// </summary>
internal class AuthenticationRequest
{
    public AuthenticationRequest(string? username, string? password)
    {
        Username = username;
        Password = password;
    }

    public string? Username { get; set; }

    public string? Password { get; set; }
}

/// <summary>
/// Reply to a login; Token is the session token of the later requests.
/// </summary>
internal class AuthenticationResponse
{
    public bool Ok { get; set; }

    public string? Error { get; set; }

    public string? Token { get; set; }
}

/// <summary>
/// Ends the session of a token (iwauthentication.logout).
/// </summary>
internal class LogoutRequest
{
    public LogoutRequest(string? token)
    {
        Token = token;
    }

    public string? Token { get; set; }
}

/// <summary>
/// Asks for a public invite link to a shared file (files.invite), optionally password protected.
/// </summary>
internal class FilesInviteRequest
{
    public string? Token { get; set; }

    [JsonPropertyName("device_id")]
    public string? DeviceId { get; set; }

    public string? Id { get; set; }

    public string? Password { get; set; }
}

/// <summary>
/// Reply to files.invite; InviteTicket is the public link.
/// </summary>
internal class FilesInviteResponse
{
    public bool Ok { get; set; }

    [JsonPropertyName("invite_ticket")]
    public string? InviteTicket { get; set; }
}
