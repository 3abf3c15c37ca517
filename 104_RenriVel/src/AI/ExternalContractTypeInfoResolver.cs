/*
 * Resolves JSON type metadata for types from the Microsoft.Extensions.AI and Model Context
 * Protocol libraries by asking their own serializer contexts. The singleton gathers those contexts
 * once, and each lookup tries them in order and returns the first match.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.AI;
using ModelContextProtocol;

namespace RenriVel.AI;

internal sealed class ExternalContractTypeInfoResolver : IJsonTypeInfoResolver
{
    public static ExternalContractTypeInfoResolver Instance { get; } = new();

    private readonly IJsonTypeInfoResolver[] frameworkContexts;

    private ExternalContractTypeInfoResolver()
    {
        // Keeps only the JsonSerializerContext entries of both default resolver chains, without
        // duplicates, with the AI contexts ahead of the MCP ones.
        this.frameworkContexts = AIJsonUtilities.DefaultOptions.TypeInfoResolverChain
            .Concat(McpJsonUtilities.DefaultOptions.TypeInfoResolverChain)
            .OfType<System.Text.Json.Serialization.JsonSerializerContext>()
            .Distinct()
            .Cast<IJsonTypeInfoResolver>()
            .ToArray();
    }

    /// <summary>
    /// Returns null when no context knows the type, which tells an enclosing resolver chain to try
    /// its other resolvers.
    /// </summary>
    public JsonTypeInfo? GetTypeInfo(Type type, JsonSerializerOptions options)
    {
        foreach (var context in this.frameworkContexts)
        {
            if (context.GetTypeInfo(type, options) is { } typeInfo)
            {
                return typeInfo;
            }
        }

        return null;
    }
}
