/*
 * Runs a named-pipe MCP server that accepts local connections, checks a fixed-length secret
 * prelude and then serves the enabled email and attachment tools over each pipe. The constructor
 * starts a single listening loop. That loop waits until MCP is both switched on in settings and
 * allowed by licensing, and runs each accepted connection on its own task. When settings or
 * licensing change, the loop's cancellation source and enabled signal are swapped, which aborts
 * any pending wait and restarts it under the new state. Tool on/off settings are applied to live
 * sessions, which are tracked in a list guarded by a lock.
 */
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.ExceptionServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.Json;
using RenriVel.AI;
using RenriVel.AI.Tools;
using RenriVel.Licensing;
using RenriVel.Licensing.Restrictions;
using RenriVel.Storage.Data;
using RenriVel.Utils.Threading;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;

namespace RenriVel.MCP;

[McpServer]
internal class McpStdIOServer : IDisposable
{
	/// <summary>
	/// Shared fallback used by the tool-call filter when a tool has no exception identifier
	/// mappings.
	/// </summary>
	private static readonly IReadOnlyDictionary<string, string> EmptyIdentifierMappings =
		new Dictionary<string, string>();

	/// <summary>
	/// Number of bytes a client must send before any MCP traffic, and the required length of the
	/// decoded stored secret hash.
	/// </summary>
	private const int SecretLength = 20;
	private readonly string pipeName;
	private readonly Settings.Settings settings;
	private readonly LicensingManager licensingManager;
	private readonly IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> toolExceptionIdentifierMappings;
	/// <summary>
	/// Parent token for the server's whole lifetime; each disabledCTS is linked to it, so disposing
	/// cancels the current one too.
	/// </summary>
	private readonly CancellationTokenSource disposedCTS = new();
	/// <summary>
	/// Replaced on every settings or licensing reset; cancelling the old one aborts the listener's
	/// current waits and any sessions started with its token.
	/// </summary>
	private CancellationTokenSource disabledCTS;
	/// <summary>
	/// Completed only while IsEnabled is true; the listener awaits it before opening each pipe
	/// instance. Continuations run asynchronously so TrySetResult does not run listener code inline
	/// on the event thread.
	/// </summary>
	private TaskCompletionSource enabledTCS =
		new(TaskCreationOptions.RunContinuationsAsynchronously);
	private readonly ILoggerFactory loggerFactory = new McpLoggerFactory();
	private readonly ILogger logger;
	private readonly Lock sessionsLock = new();
	private readonly List<IMcpSession> sessions = [];
	/// <summary>
	/// Only changed through Interlocked.Increment, so concurrent connections get distinct ids
	/// starting at 1.
	/// </summary>
	private long nextConnectionId;

	public McpStdIOServer(Settings.Settings settings, LicensingManager licensingManager, string dbLocation)
	{
		this.settings = settings;
		this.licensingManager = licensingManager;

		var allTools = EmailTools.McpTools.Concat(McpAttachments.McpTools).ToArray();

		toolExceptionIdentifierMappings = SnakeCaseUtils.CreateToolExceptionIdentifierMappings(allTools);

		logger = loggerFactory.CreateLogger("McpStdIOServer");
		dbLocation = McpUtils.NormalizeDbLocation(dbLocation);
		pipeName = McpUtils.GetTransportAddress(dbLocation);
		disabledCTS = CancellationTokenSource.CreateLinkedTokenSource(disposedCTS.Token);

		// Without the AI feature the server never subscribes to changes and never listens, so
		// Dispose has only the loggers and tokens to release.
		if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.AI))
		{
			return;
		}

		if (IsEnabled())
		{
			enabledTCS.TrySetResult();
		}

		settings.ValueStored += Settings_ValueStored;
		licensingManager.Reset += LicensingManager_Reset;

		logger.LogInformation(
			"Configured stdio MCP listener on {PipeName}. Enabled={Enabled}.",
			pipeName,
			IsEnabled());

		// Fire-and-forget; the loop handles its own errors and stops only when disposedCTS is
		// cancelled.
		_ = ListenAsync();
	}

	private void LicensingManager_Reset(object sender, EventArgs e)
	{
		logger.LogInformation(
			"StdIO Licensing settings changed. Restarting listener state. Enabled={Enabled}.",
			settings.EnableMCP);

		// The signal is replaced before the old token is cancelled, so the listener's next
		// iteration waits on the fresh signal and not on one that was already completed.
		enabledTCS = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

		var oldDisabledCTS = disabledCTS;
		disabledCTS = CancellationTokenSource.CreateLinkedTokenSource(disposedCTS.Token);
		oldDisabledCTS.CancelSafelyAndDispose();

		if (IsEnabled())
		{
			enabledTCS.TrySetResult();
		}
	}

	/// <summary>
	/// Reacts to three kinds of keys: per-tool flags edit live sessions in place, while EnableMCP
	/// and MCPSecret reset the listener state.
	/// </summary>
	private void Settings_ValueStored(object sender, KeyValueStore.ValueStoredEventArgs e)
	{
		if (e.Key == "EnableMCP" || e.Key == "MCPSecret" ||
			(e.Key.StartsWith("mcpTool_") && e.Key.EndsWith("_enabled")))
		{
			if (e.Key.StartsWith("mcpTool_") && e.Key.EndsWith("_enabled"))
			{
				// Strips the fixed prefix and suffix. For example, "mcpTool_abc_enabled" has
				// length 19, so Substring(8, 19 - 8 - 8) gives "abc".
				string toolName = e.Key.Substring("mcpTool_".Length, e.Key.Length - "mcpTool_".Length - "_enabled".Length);

				lock (sessionsLock)
				{
					foreach (var session in sessions)
					{
						var stdIOSession = session as McpStdIOSession;
						if (stdIOSession == null)
						{
							continue;
						}

						// Only an explicit false removes the tool; any other value adds it, but
						// only if GetEnabledToolsInSnakeCase currently lists it and the session
						// does not already have it.
						if (e.Value is false)
						{
							var existingTool = stdIOSession.Server.ServerOptions.ToolCollection?.FirstOrDefault(
								t => t.ProtocolTool.Name == toolName);
							if (existingTool != null)
							{
								stdIOSession.Server.ServerOptions.ToolCollection?.Remove(existingTool);
								logger.LogInformation("StdIO MCP tool disabled ({ToolName}). Removed from session {SessionId}, client {ClientName} ({ClientTitle}).", toolName, stdIOSession.Id, stdIOSession.Server.ClientInfo?.Name, stdIOSession.Server.ClientInfo?.Title);
							}
						}
						else
						{
							var existingTool = stdIOSession.Server.ServerOptions.ToolCollection?.FirstOrDefault(
								t => t.ProtocolTool.Name == toolName);
							if (existingTool == null)
							{
								var allTools = EmailTools.McpTools.Concat(McpAttachments.McpTools).ToArray();
								var newTool = McpUtils.GetEnabledToolsInSnakeCase(settings, allTools).FirstOrDefault(
								t => t.ProtocolTool.Name == toolName);
								if (newTool != null)
								{
									stdIOSession.Server.ServerOptions.ToolCollection?.Add(newTool);
									logger.LogInformation("StdIO MCP tool enabled ({ToolName}). Added to session {SessionId}, client {ClientName} ({ClientTitle}).", toolName, stdIOSession.Id, stdIOSession.Server.ClientInfo?.Name, stdIOSession.Server.ClientInfo?.Title);
								}
							}
						}
					}
				}
			}
			else
			{
				logger.LogInformation(
					"StdIO MCP settings changed ({SettingKey}). Restarting listener state. Enabled={Enabled}.",
					e.Key,
					settings.EnableMCP);

				// Same reset sequence as LicensingManager_Reset: new signal, new linked token,
				// then cancel the old token.
				enabledTCS = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

				var oldDisabledCTS = disabledCTS;
				disabledCTS = CancellationTokenSource.CreateLinkedTokenSource(disposedCTS.Token);
				oldDisabledCTS.CancelSafelyAndDispose();

				if (IsEnabled())
				{
					enabledTCS.TrySetResult();
				}
			}
		}
	}

	/// <summary>
	/// Both conditions must hold: the EnableMCP setting is on and licensing does not restrict the
	/// MCP feature.
	/// </summary>
	private bool IsEnabled()
	{
		return settings.EnableMCP &&
			!licensingManager.IsFeatureRestricted(null, FeatureRestriction.RestrictedFeature.MCP, false);
	}

	public void Dispose()
	{
		logger.LogInformation("Disposing stdio MCP server.");
		licensingManager.Reset -= LicensingManager_Reset;
		settings.ValueStored -= Settings_ValueStored;
		loggerFactory.Dispose();
		// Cancelling disposedCTS also cancels the linked disabledCTS, which lets the listener
		// reach its return path.
		disposedCTS.CancelSafelyAndDispose();
		disabledCTS.Dispose();
	}

	/// <summary>
	/// Returns a copy taken under the lock, so callers can enumerate it while sessions are added or
	/// removed.
	/// </summary>
	internal IMcpSession[] GetSessions()
	{
		lock (sessionsLock)
		{
			return sessions.ToArray();
		}
	}

	private async Task ListenAsync()
	{
		// Caps concurrent sessions at 32, which matches the pipe's maximum instance count. A
		// permit is taken before each pipe is created and released when that session's task ends.
		using var serverInstanceSemaphore = new SemaphoreSlim(32);

		try
		{
			while (!disabledCTS.Token.IsCancellationRequested)
			{
				// Captured once per iteration so that all waits and the session task use the token
				// that was current when this pipe was created, even if the field is replaced
				// later.
				var token = disabledCTS.Token;
				Stream? requestStream = null;

				try
				{
					await enabledTCS.Task.WaitAsync(token).ConfigureAwait(false);
					await serverInstanceSemaphore.WaitAsync(token).ConfigureAwait(false);

					logger.LogInformation("Waiting for stdio MCP connection on {PipeName}.", pipeName);

					var pipeSecurity = new PipeSecurity();
					// Only the current user gets data and attribute access, and the network SID is
					// explicitly denied, so only local processes running as this user can connect.
					var userSid = WindowsIdentity.GetCurrent().User ?? throw new InvalidOperationException("Cannot determine the MCP pipe server identity.");
					pipeSecurity.AddAccessRule(
						new PipeAccessRule(
							userSid,
							PipeAccessRights.ReadData |
							PipeAccessRights.WriteData |
							PipeAccessRights.CreateNewInstance |
							PipeAccessRights.ReadExtendedAttributes |
							PipeAccessRights.WriteExtendedAttributes |
							PipeAccessRights.ReadAttributes |
							PipeAccessRights.WriteAttributes |
							PipeAccessRights.ReadPermissions,
							AccessControlType.Allow));
					pipeSecurity.AddAccessRule(
						new PipeAccessRule(
							new SecurityIdentifier(WellKnownSidType.NetworkSid, null),
							PipeAccessRights.ReadWrite,
							AccessControlType.Deny));

					var pipeStream = new NamedPipeServerStream(
						pipeName,
						PipeDirection.InOut,
						32,
						PipeTransmissionMode.Byte,
						PipeOptions.Asynchronous,
						inBufferSize: 0,
						outBufferSize: 0,
						pipeSecurity);

					requestStream = pipeStream;

					await pipeStream.WaitForConnectionAsync(token).ConfigureAwait(false);

					var connectionId = Interlocked.Increment(ref nextConnectionId);

					logger.LogInformation(
						"Accepted stdio MCP connection {ConnectionId} on {PipeName}.",
						connectionId,
						pipeName);

					// Ownership moves to the session task. Clearing requestStream stops the
					// finally block below from disposing a stream that is still in use.
					var finalRequestStream = requestStream;
					requestStream = null;

					_ = Task.Run(async () =>
					{
						Stream requestStream = finalRequestStream;
						using var loggerFactory = new McpPrefixedLoggerFactory(this.loggerFactory, $"conn {connectionId}");

						try
						{
							logger.LogInformation(
								"Starting stdio MCP session for connection {ConnectionId}.",
								connectionId);

							// A failed or timed-out prelude ends the session here; the finally
							// block still closes the stream and releases the semaphore.
							if (!await AuthenticateAsync(requestStream, connectionId, token).ConfigureAwait(false))
							{
								return;
							}

							// Each session gets its own service provider, which is disposed when
							// the session ends.
							var serviceCollection = new ServiceCollection();
							serviceCollection.AddSingleton(new ValidationUtils(mcp: true));
							using var serviceProvider = serviceCollection.BuildServiceProvider();

							var transport = new McpStreamServerTransport(requestStream, requestStream, pipeName, loggerFactory);
							await using var server = McpServer.Create(
								transport,
								CreateServerOptions(),
								loggerFactory,
								serviceProvider);

							var session = new McpStdIOSession(server, transport, connectionId);
							// The session is listed only while RunAsync runs, so per-tool setting
							// changes reach exactly the sessions that are currently running.
							AddSession(session);

							try
							{
								await server.RunAsync(token).ConfigureAwait(false);
							}
							catch (Exception ex)
							{
								logger.LogError(
								ex,
								"StdIO MCP session {SessionId} with client {ClientName} ({ClientTitle}) failed for connection {ConnectionId}.",
								session.Id,
								session.Server.ClientInfo?.Name,
								session.Server.ClientInfo?.Title,
								connectionId);
							}
							finally
							{
								logger.LogInformation(
								"StdIO MCP session {SessionId} with client {ClientName} ({ClientTitle}) ended on connection {ConnectionId}.",
								session.Id,
								session.Server.ClientInfo?.Name,
								session.Server.ClientInfo?.Title,
								connectionId);

								RemoveSession(session);
							}
						}
						catch (Exception ex)
						{
							logger.LogError(
								ex,
								"StdIO MCP session failed for connection {ConnectionId}.",
								connectionId);
						}
						finally
						{
							logger.LogInformation(
								"Closing stdio MCP session stream for connection {ConnectionId}.",
								connectionId);

							requestStream.Close();
							serverInstanceSemaphore.Release();
						}
					});
				}
				catch (OperationCanceledException) when (token.IsCancellationRequested)
				{
					logger.LogInformation("StdIO MCP listener cancellation requested.");

					if (disposedCTS.IsCancellationRequested)
					{
						return;
					}
				}
				finally
				{
					if (requestStream != null)
					{
						logger.LogInformation("Disposing pending stdio MCP server stream.");
						requestStream.Dispose();
					}
				}
			}
		}
		catch (Exception ex) when (!disposedCTS.IsCancellationRequested && !disabledCTS.IsCancellationRequested)
		{
			logger.LogError(ex, "StdIO MCP server failed.");
		}
		finally
		{
			logger.LogInformation("StdIO MCP server stopped.");
		}
	}

	private async Task<bool> AuthenticateAsync(
		Stream requestStream,
		long connectionId,
		CancellationToken cancellationToken)
	{
		logger.LogInformation(
			"Authenticating stdio MCP session for connection {ConnectionId}.",
			connectionId);

		// The 20-byte prelude is always read, even when no secret is configured, so every client
		// must send it before any JSON-RPC traffic.
		var requestSecret = await ReadPreludeSecretAsync(requestStream, cancellationToken)
			.ConfigureAwait(false);
		var securityKey = Program.MasterPasswordManager.Decrypt(Program.Settings.MCPSecret);
		if (string.IsNullOrEmpty(securityKey))
		{
			logger.LogInformation(
				"Accepted stdio MCP session without configured secret for connection {ConnectionId}.",
				connectionId);

			return true;
		}

		// The stored secret is hashed and Base64-decoded, and the result must be exactly
		// SecretLength bytes and equal the received prelude byte for byte.
		if (TryGetStoredSecretBytes(securityKey, out var storedSecret) &&
			requestSecret.AsSpan().SequenceEqual(storedSecret))
		{
			logger.LogInformation(
				"StdIO MCP session authenticated successfully for connection {ConnectionId}.",
				connectionId);

			return true;
		}

		logger.LogWarning(
			"Rejected stdio MCP session for connection {ConnectionId} because the secret was invalid.",
			connectionId);

		// The client receives a JSON-RPC error before the caller closes the stream.
		await WriteAuthenticationErrorAsync(requestStream, cancellationToken)
			.ConfigureAwait(false);

		return false;
	}

	private static async Task<byte[]> ReadPreludeSecretAsync(
		Stream stream,
		CancellationToken cancellationToken)
	{
		var buffer = new byte[SecretLength];

		// The read gives up after 5 seconds or on the caller's token. A stream that ends early
		// makes ReadExactlyAsync throw, which the session task catches and logs.
		using var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
		using var cts = CancellationTokenSource.CreateLinkedTokenSource(
			cancellationToken, timeoutCts.Token);

		await stream.ReadExactlyAsync(buffer.AsMemory(), cts.Token).ConfigureAwait(false);

		return buffer;
	}

	private static async Task WriteAuthenticationErrorAsync(
		Stream stream,
		CancellationToken cancellationToken)
	{
		// The id is null because no request has been read yet; the trailing newline ends the
		// message.
		const string responseJson =
			"{\"jsonrpc\":\"2.0\",\"id\":null,\"error\":{\"code\":-32001,\"message\":\"Invalid MCP secret.\"}}\n";
		var bytes = Encoding.UTF8.GetBytes(responseJson);
		await stream.WriteAsync(bytes.AsMemory(), cancellationToken).ConfigureAwait(false);
		await stream.FlushAsync(cancellationToken).ConfigureAwait(false);
	}

	private static bool TryGetStoredSecretBytes(
		string secret,
		out byte[]? secretBytes)
	{
		try
		{
			// A hash that is not valid Base64 is caught below and counts as a mismatch, not as an
			// error.
			secretBytes = Convert.FromBase64String(Settings.MasterPasswordProvider.GetPasswordHash(secret));
			return secretBytes.Length == SecretLength;
		}
		catch (FormatException)
		{
			secretBytes = null;
			return false;
		}
	}

	private McpServerOptions CreateServerOptions()
	{
		// Built fresh for each connection, so a new session starts with the tools enabled at
		// connect time.
		return new McpServerOptions
		{
			ToolCollection =
			[
				.. McpUtils.GetEnabledToolsInSnakeCase(
				settings,
				[.. EmailTools.McpTools, .. McpAttachments.McpTools]),
			],
			Filters = new McpServerFilters
			{
				Request = new McpRequestFilters
				{
					CallToolFilters =
					[
						next => async (context, cancellationToken) =>
						{
							try
							{
								return await next(context, cancellationToken).ConfigureAwait(false);
							}
							catch (Exception ex) when (McpUtils.IsExpectedToolException(ex))
							{
								var empty = EmptyIdentifierMappings;
								var identifierMappings =
									toolExceptionIdentifierMappings.TryGetValue(context.Params.Name, out var toolMappings)
										? toolMappings
										: empty;
								// Throw keeps the captured stack. The UnreachableException only
								// satisfies the compiler, because the lambda must return or throw
								// on every path.
								ExceptionDispatchInfo.Capture(McpUtils.CreateToolException(ex, identifierMappings)).Throw();
								throw new UnreachableException();
							}
						},
					],
				},
			},
		};
	}

	/// <summary>
	/// Guarded by sessionsLock because session tasks run in parallel with GetSessions and the
	/// settings handler.
	/// </summary>
	private void AddSession(IMcpSession session)
	{
		lock (sessionsLock)
		{
			sessions.Add(session);
		}
	}

	private void RemoveSession(IMcpSession session)
	{
		lock (sessionsLock)
		{
			sessions.Remove(session);
		}
	}
}
