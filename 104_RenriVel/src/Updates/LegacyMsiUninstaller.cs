/*
 * Contracts for finding an installed legacy MSI installation and uninstalling it asynchronously
 * with cancellation. The enum lists the six possible uninstall outcomes.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Updates;

internal interface ILegacyMsiInstallationDetector
{
	LegacyMsiInstallation FindInstalled();
}

internal interface ILegacyMsiUninstaller
{
	Task<LegacyMsiUninstallResult> UninstallAsync(LegacyMsiInstallation installation, CancellationToken cancellationToken);
}

internal enum LegacyMsiUninstallOutcome
{
	Removed,
	RemovedRestartRequired,
	AlreadyAbsent,
	Cancelled,
	Busy,
	Failed
}
