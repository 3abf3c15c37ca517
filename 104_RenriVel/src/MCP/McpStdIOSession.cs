/*
 * Presents an McpServer and its transport as one IMcpSession: the session id and connection state
 * are read from the transport, and notifications are forwarded to the server.
 */
namespace RenriVel.MCP;

using ModelContextProtocol;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

internal sealed class McpStdIOSession : IMcpSession
{
    private readonly McpServer mcpServer;
    private readonly ITransport transport;

    public McpStdIOSession(McpServer server, ITransport transport, long connectionId)
    {
        this.mcpServer = server;
        this.transport = transport;
        ConnectionId = connectionId;
    }

    public long ConnectionId { get; }

    /// <summary>
    /// A transport with no session id yields an empty string, never null.
    /// </summary>
    public string Id => transport.SessionId ?? string.Empty;

    public McpServer Server => mcpServer;

    /// <summary>
    /// Only a TransportBase that reports itself connected counts as connected, so any other
    /// transport type always reads as disconnected.
    /// </summary>
    public bool IsConnected => transport is TransportBase { IsConnected: true };

    public Task SendNotificationAsync(string method, CancellationToken cancellationToken = default)
        => mcpServer.SendNotificationAsync(method, cancellationToken);

    public Task SendNotificationAsync<TParams>(string method, TParams @params, CancellationToken cancellationToken = default)
        => mcpServer.SendNotificationAsync(method, @params, cancellationToken: cancellationToken);
}
