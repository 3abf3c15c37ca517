namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The state of a Push service instance.
/// </summary>
public class ServiceInfoResponse : ResponseBase {
    public ServiceStatus Status { get; set; }

    public string Version { get; set; } = string.Empty;
}
