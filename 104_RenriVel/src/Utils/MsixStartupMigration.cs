/*
 * Enums for the scope of MSIX startup migration, the legacy MSI migration phase, and a run's
 * status.
 */
namespace RenriVel.Utils;

internal enum MsixStartupMigrationScope
{
	PendingSteps,
	AllSteps,
	CoexistenceSteps
}

internal enum MsixLegacyMsiMigrationPhase
{
	None,
	RepairRequired,
	CoexistenceReconciled
}

internal enum MsixStartupMigrationStatus
{
	Skipped,
	Completed,
	RetryRequired
}
