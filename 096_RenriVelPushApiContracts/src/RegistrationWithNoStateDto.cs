/*
 * Describes one device registration for the Push service: its token, platform, device, app ids,
 * options and watched accounts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenriVel.Push.Api.Contracts.DataAnnotations;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// A device registration with the accounts it watches.
/// </summary>
public class RegistrationWithNoStateDto {
    /// <summary>
    /// The pattern accepts 1 to 512 characters, none of them whitespace.
    /// </summary>
    [Required, PushRegularExpression(@"^[^\s]{1,512}$")]
    public RegistrationId FirebaseToken { get; set; } = RegistrationId.Empty;

    [Required]
    public Platform Platform { get; set; } = new(PlatformId.Unknown, new System.Version());

    public Device Device { get; set; } = new();

    public string BundleId { get; set; } = string.Empty;

    public string ApplicationId { get; set; } = string.Empty;

    /// <summary>
    /// The sync request reads its StickData entry from here.
    /// </summary>
    public Dictionary<string, object> Options { get; set; } = [];

    [Required]
    public IList<AccountWithNoStateDto> Accounts { get; set; } = [];
}
