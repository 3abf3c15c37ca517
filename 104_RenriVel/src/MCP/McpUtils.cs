namespace RenriVel.MCP;

using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

using ModelContextProtocol;
using ModelContextProtocol.Server;

using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.AI;

internal static class McpUtils
{
    /// <summary>
    /// The prefix mixed into the hash in <see cref="GetTransportAddress"/>.
    /// </summary>
    public const string TransportAddressSalt = "zaltaVik MCP pipe";

    /// <summary>
    /// The pipe name for the MCP server, derived from the <paramref name="dbLocation"/>.
    /// </summary>
    /// <remarks>
    /// Separate pipe name for every database location, so that multiple instances
    /// can have MCP server running at once.
    /// </remarks>
    public static string GetTransportAddress(string? dbLocation)
    {
        dbLocation = NormalizeDbLocation(dbLocation);

        // The salt keeps these names apart from other MD5 hashes of the same path; a null or empty
        // location hashes the salt alone, giving one shared default name.
        var bytes = Encoding.UTF8.GetBytes(TransportAddressSalt + (dbLocation ?? string.Empty));
        // MD5 is used here only to make a short pipe name of fixed length, 32 hex characters.
        var hash = MD5.HashData(bytes);
        return Convert.ToHexString(hash);
    }

    /// <summary>
    /// Normalizes the <paramref name="dbLocation"/> to get consistent transport
    /// addresses.
    /// </summary>
    public static string? NormalizeDbLocation(string? dbLocation)
    {
        // Null and empty are returned unchanged, so both give the same address.
        if (string.IsNullOrEmpty(dbLocation))
            return dbLocation;

        // Only whitespace and case are normalized; paths that differ by separators or relative
        // segments still give different pipe names.
        dbLocation = dbLocation.Trim();

        // Makes the address independent of the spelling of the file name - Windows treats
        // pipe names case insensitively.
        dbLocation = dbLocation.ToLowerInvariant();

        return dbLocation;
    }

    /// <summary>
    /// Generates a random 16-byte secret as a hexadecimal string.
    /// </summary>
    public static string GenerateSecret()
    {
        // 16 bytes give a 32-character uppercase hex string.
        Span<byte> bytes = stackalloc byte[16];
        RandomNumberGenerator.Fill(bytes);
        return Convert.ToHexString(bytes);
    }

    /// <summary>
    /// Gets a value indicating whether the given <paramref name="exception"/> is one that a
    /// tool is expected to throw.
    /// </summary>
    public static bool IsExpectedToolException(Exception exception)
        => exception is McpException
            or OperationException
            or JsonException;

    /// <summary>
    /// Returns an <seealso cref="McpException"/> representing the given tool
    /// <paramref name="exception"/> with all known tool names converted to snake case.
    /// </summary>
    public static McpException CreateToolException(Exception exception, IReadOnlyList<string> pascalCaseToolNames)
    {
        ArgumentNullException.ThrowIfNull(exception);
        ArgumentNullException.ThrowIfNull(pascalCaseToolNames);

        return CreateToolException(exception, SnakeCaseUtils.CreateKnownIdentifierMappings(pascalCaseToolNames));
    }

    /// <summary>
    /// Returns an <seealso cref="McpException"/> representing the given tool
    /// <paramref name="exception"/> with the identifiers it mentions replaced with the
    /// snake case ones the client knows.
    /// </summary>
    /// <remarks>
    /// The original stack trace is preserved.
    /// </remarks>
    public static McpException CreateToolException(Exception exception, IReadOnlyDictionary<string, string> knownIdentifierMappings)
    {
        ArgumentNullException.ThrowIfNull(exception);
        ArgumentNullException.ThrowIfNull(knownIdentifierMappings);

        // Unexpected exceptions are rejected so their messages never reach the client as protocol
        // errors.
        if (!IsExpectedToolException(exception))
        {
            throw new ArgumentException("Only expected MCP tool exceptions can be converted.", nameof(exception), exception);
        }

        var message = SnakeCaseUtils.ReplaceKnownNames(exception.Message, knownIdentifierMappings);

        // A protocol exception keeps its error code; all others become plain McpExceptions.
        McpException result = exception is McpProtocolException protocolException
            ? new McpProtocolException(message, protocolException.ErrorCode)
            : new McpException(message);

        // An exception that was never thrown has no stack trace, so nothing is attached.
        if (exception.StackTrace is { } stackTrace)
            ExceptionDispatchInfo.SetRemoteStackTrace(result, stackTrace);

        return result;
    }

    /// <summary>
    /// Gets a value indicating whether the given <paramref name="tool"/> is enabled in
    /// <paramref name="settings"/>.
    /// </summary>
    public static bool IsToolEnabled(Settings settings, McpServerTool tool)
        => settings.GetMcpToolEnabled(SnakeCaseUtils.ConvertPascalCaseToSnakeCase(tool.ProtocolTool.Name), true);

    /// <summary>
    /// Returns the given <paramref name="tools"/> converted to snake case.
    /// </summary>
    public static IEnumerable<McpServerTool> ConvertToolsToSnakeCase(IEnumerable<McpServerTool> tools)
    {
        // Materialized once so that the names and the tools come from a single pass of the input.
        var toolsArray = tools.ToArray();

        var pascalCaseToolNames = toolsArray.Select(tool => tool.ProtocolTool.Name).ToList();

        return SnakeCaseUtils.ConvertToolsToSnakeCase(toolsArray, pascalCaseToolNames);
    }

    /// <summary>
    /// Converts all tools first, then filters, so the enabled check sees the names exactly as the
    /// client will.
    /// </summary>
    public static IEnumerable<McpServerTool> GetEnabledToolsInSnakeCase(Settings settings, IEnumerable<McpServerTool> tools)
    {
        var toolsInRawCase = tools.ToArray();

        var pascalCaseToolNames = toolsInRawCase.Select(tool => tool.ProtocolTool.Name).ToList();

        var toolsInSnakeCase = SnakeCaseUtils.ConvertToolsToSnakeCase(toolsInRawCase, pascalCaseToolNames).ToArray();

        return GetEnabledTools(settings, toolsInSnakeCase);
    }

    /// <summary>
    /// Returns the enabled subset of the given <paramref name="tools"/>.
    /// </summary>
    public static IEnumerable<McpServerTool> GetEnabledTools(Settings settings, IEnumerable<McpServerTool> tools)
    {
        // Lazy: settings are read as the result is enumerated, not when the method is called.
        foreach (var tool in tools)
        {
            if (IsToolEnabled(settings, tool))
                yield return tool;
        }
    }
}
