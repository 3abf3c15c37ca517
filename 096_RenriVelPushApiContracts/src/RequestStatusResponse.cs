using System.Collections.Generic;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// Whether the service accepted a request, with its messages.
/// </summary>
public class RequestStatusResponse : ResponseBase {
    public StatusResponseCode Code { get; set; }

    public List<string> Messages { get; set; } = [];
}
