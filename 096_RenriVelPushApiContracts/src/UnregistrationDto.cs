using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RenriVel.Push.Api.Contracts.DataAnnotations;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The accounts to take off a device registration; no accounts means all of them.
/// </summary>
public class UnregistrationDto {
    [Required, PushRegularExpression(@"^[^\s]{1,512}$")]
    public RegistrationId FirebaseToken { get; set; } = RegistrationId.Empty;

    [Required]
    public Platform Platform { get; set; } = new(PlatformId.Unknown, new System.Version());

    public Device Device { get; set; } = new();

    public string BundleId { get; set; } = string.Empty;

    public string ApplicationId { get; set; } = string.Empty;

    public IList<AccountId> Accounts { get; set; } = [];

    public Dictionary<string, object> Options { get; set; } = [];
}
