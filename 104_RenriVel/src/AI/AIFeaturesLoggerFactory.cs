using Microsoft.Extensions.Logging;
using RenriVel.Logging;
using RenriVel.Settings;

namespace RenriVel.AI;

/// <summary>
/// Logger factory for AI mail-feature diagnostics.
/// Controlled by the <c>LogAIFeatures</c> setting.
/// </summary>
sealed class AIFeaturesLoggerFactory : AILoggerFactory
{
	/// <summary>
	/// The setting name must match the property read by the predicate, or changes are ignored.
	/// </summary>
	public AIFeaturesLoggerFactory(Settings.Settings settings) : base(settings, nameof(Settings.Settings.LogAIFeatures), s => s.LogAIFeatures, "AIFeatures", TraceSwitches.AIFeatures)
	{
	}
}
