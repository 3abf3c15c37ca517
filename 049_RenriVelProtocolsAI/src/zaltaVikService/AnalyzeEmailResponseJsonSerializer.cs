/*
 * Converts AnalyzeEmailResponse to and from JSON with the source-generated metadata in
 * AIJsonSourceGenerationContext, so both directions follow the same property names.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.AI.zaltaVikService;

public static class AnalyzeEmailResponseJsonSerializer {
    public static string Serialize(AnalyzeEmailResponse response) => JsonSerializer.Serialize(response, AIJsonSourceGenerationContext.Default.AnalyzeEmailResponse);

    public static AnalyzeEmailResponse Deserialize(string json) => JsonSerializer.Deserialize(json, AIJsonSourceGenerationContext.Default.AnalyzeEmailResponse)!;
}
