namespace RenriVel.Sync;

/// <summary>
/// Result of an incoming change for the '.settings' file.
/// </summary>
/// <param name="InvalidSettings">
/// Incident representing why the change made the '.settings' file invalid, 
/// if the change made the '.settings' file invalid.
/// </param>
/// <param name="Disposition">
/// The disposition for the '.settings' file update determined by the service.
/// </param>
public sealed record EmSyncSettingsUpdateResult(
	EmSyncInvalidSettingsIncident? InvalidSettings,
	EmSyncIncomingChangeDisposition Disposition = EmSyncIncomingChangeDisposition.Applied)
{
	/// <summary>
	/// Gets a value indicating that the the '.settings' file had been updated 
	/// successfully.
	/// </summary>
	public static EmSyncSettingsUpdateResult Applied { get; } = 
		new EmSyncSettingsUpdateResult(null);
}
