/*
 * Carries an account's connection settings (host, port, account and auth type, credentials and
 * free-form options), checked by data-annotation validation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenriVel.Push.Api.Contracts.DataAnnotations;

namespace RenriVel.Push.Api.Contracts;

public class AccountWithNoStateDto : AccountDtoBase {
    /// <example>418b20496e4ddb156a28a6eb79656cd5</example>
    [Required, PushRegularExpression(@"^[0-9a-fA-F-]{1,64}")]
    public string Id { get; set; } = string.Empty;

    [Required, EmailAddressObject]
    public AccountId Email { get; set; } = AccountId.Empty;

    /// <summary>
    /// Accepts 1 to 256 characters with no whitespace anywhere, since both ends are anchored.
    /// </summary>
    [Required, PushRegularExpression(@"^[^\s]{1,256}$")]
    public string Host { get; set; } = string.Empty;

    /// <summary>
    /// Has no validation attribute, so an omitted port stays 0.
    /// </summary>
    public int Port { get; set; }

    [Required]
    public AccountType Type { get; set; }

    [Required]
    public AuthType AuthType { get; set; }

    public string? Password { get; set; }

    public OAuthDto? OAuth { get; set; }

    public OAuthDynamicDto? OAuthDynamic { get; set; }

    public Dictionary<string, object> Options  { get; set; } = [];

    public string UserName { get; set; } = string.Empty;
}
