using Microsoft.Extensions.Logging;
using RenriVel.Logging;
using RenriVel.Settings;

namespace RenriVel.AI;

/// <summary>
/// Logger factory for AI chat diagnostics.
/// Controlled by the <c>LogAIAssistant</c> setting in <see cref="RenriVel.Settings.Settings"/>.
/// </summary>
sealed class AIChatLoggerFactory : AILoggerFactory
{
	/// <summary>
	/// The setting name must match the property read by the predicate, or changes are ignored.
	/// </summary>
	public AIChatLoggerFactory(Settings.Settings settings) : base(settings, nameof(Settings.Settings.LogAIAssistant), s => s.LogAIAssistant, "AIChat", TraceSwitches.AIChat)
	{
	}
}
