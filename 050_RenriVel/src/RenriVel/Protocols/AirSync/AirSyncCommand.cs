namespace RenriVel.Protocols.AirSync;

/// <summary>
/// Describes a command to perform against an AirSync server.
/// </summary>
internal class AirSyncCommand
{
    /// <summary>
    /// Gets or sets value determining what action to perform.
    /// </summary>
    public string? Action { get; set; }

    /// <summary>
    /// Gets or sets server ID of folder on which to perform action.
    /// </summary>
    public string? ServerId { get; set; }

    /// <summary>
    /// Gets or sets instance ID to use for sync operation.
    /// </summary>
    public string? InstanceId { get; set; }

    /// <summary>
    /// Gets or sets application data to use for operation.
    /// </summary>
    public object? ApplicationData { get; set; }
}
