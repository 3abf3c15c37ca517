/*
 * Immutable positional record for a model entry; Order may be null.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public record Model(string ModelName, string DisplayName, double Multiplier, int? Order, bool ShowInAssistant);
