using System;

namespace RenriVel.Updates;

/// <summary>
/// A per-machine MSI product registered under an upgrade code (see <see cref="IMsiProductInventory"/>).
/// </summary>
internal sealed record MsiProductRegistration(Guid ProductCode);

/// <summary>
/// The old MSI installation found for removal (see <see cref="ILegacyMsiInstallationDetector"/>).
/// </summary>
internal sealed record LegacyMsiInstallation(Guid ProductCode);

/// <summary>
/// What removing the old MSI installation came to (see <see cref="ILegacyMsiUninstaller"/>).
/// </summary>
internal sealed record LegacyMsiUninstallResult(LegacyMsiUninstallOutcome Outcome);
