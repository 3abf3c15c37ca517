namespace RenriVel.Utils;

/// <summary>
/// Outcome of a startup migration step of the packaged (MSIX) install: its status and a note on
/// what happened (null when there is nothing to tell).
/// </summary>
internal sealed class MsixStartupMigrationResult
{
	private MsixStartupMigrationResult(MsixStartupMigrationStatus status, string? message)
	{
		Status = status;
		Message = message;
	}

	public MsixStartupMigrationStatus Status { get; }

	public string? Message { get; }

	public static MsixStartupMigrationResult Completed(string? message) => new(MsixStartupMigrationStatus.Completed, message);

	public static MsixStartupMigrationResult RetryRequired(string? message) => new(MsixStartupMigrationStatus.RetryRequired, message);
}
