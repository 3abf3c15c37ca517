using System.Collections.Generic;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The state of a registration and of each of its accounts.
/// </summary>
public class RegistrationStatusResponse : ResponseBase {
    public StatusResponseCode Code { get; set; }

    public List<string> Messages { get; set; } = [];

    public List<AccountStatusDto> Accounts { get; set; } = [];
}
