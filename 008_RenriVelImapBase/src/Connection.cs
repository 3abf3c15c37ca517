using System.Buffers;
using System.Globalization;
using System.IO;
using System.IO.Pipelines;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using RenriVel.Authentication;
using RenriVel.Imap.Base.Notifications;
using RenriVel.Logging;

namespace RenriVel.Imap.Base;

/// <summary>
/// The connection to an IMAP server (RFC 3501 / RFC 9051) over System.IO.Pipelines.
/// Commands go one at a time: each gets a tag ("A1", "A2", ...), is written with its arguments
/// (literals wait for the server's "+" go-ahead unless LITERAL+/LITERAL- allow otherwise), and the
/// responses are read until its tagged completion. Untagged responses on the way are parsed into
/// notifications and offered first to the running command's handler, then to the
/// <see cref="NotificationSource"/> listeners. IDLE (RFC 2177) keeps reading until DONE.
/// </summary>
public partial class Connection : ILiteralCompletion, IDisposable
{
    /// <summary>
    /// Takes over reading the data of a literal of the given size that arrived inside a response
    /// (a FETCH body, say), straight from the connection. Returns null to leave the literal to the
    /// default handling.
    /// </summary>
    public delegate Task<IImapLiteral?> LiteralParameterHandlerDelegate(PipeReader reader, NotificationContext context, int size, CancellationToken cancellationToken);

    /// <summary>Longest server line written to the log whole when binary logging is off.</summary>
    private const int LogLineLimit = 1000;

    private readonly ILogger? logger;
    private readonly bool binaryLogger;
    private readonly bool closeEventsLogger;
    private readonly bool enableAuthLog;
    private readonly SemaphoreSlim commandLock = new(1, 1);
    private readonly SemaphoreSlim writeLock = new(1, 1);
    private readonly TaskCompletionSource<bool> completion = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly ResponseTimer timer;
    private readonly object idleSync = new();

    private TcpClient? tcpClient;
    private string host = string.Empty;
    private Stream? stream;
    private SslStream? sslStream;
    private ConnectionReader? reader;
    private PipeWriter? writer;
    private uint lastTag;
    private CommandAwaiter? currentCommand;
    private Func<Notification, string, CancellationToken, Task<bool>>? currentHandler;
    private BasicResponse? currentResponse;
    private LiteralParameterHandlerDelegate? literalParameterHandler;
    private string continuationText = string.Empty;
    private long totalBytesReceived;
    private long lastServerActivityTicks = DateTime.UtcNow.Ticks;
    private long longestServerInactivityTicks;

    // IDLE state: the running IDLE, whether the server's go-ahead came, and whether DONE is due.
    private TaskCompletionSource<BasicResponse>? idleCompletion;
    private bool idleContinued;
    private bool idleDoneRequested;
    private bool idleDoneSent;
    // Commands waiting for the connection: an IDLE that takes it before them ends at its go-ahead.
    private int commandsWaiting;

    public Connection(int id, TimeSpan timeout, ILogger? logger, bool binaryLogger = false, bool closeEventsLogger = false, bool enableAuthLog = false)
    {
        Id = id;
        this.logger = logger;
        this.binaryLogger = binaryLogger;
        this.closeEventsLogger = closeEventsLogger;
        this.enableAuthLog = enableAuthLog;
        timer = new ResponseTimer(timeout);
        NotificationSource = new NotificationSource();
    }

    public int Id { get; }

    /// <summary>How long the server may stay silent while an answer is awaited (not while idling).</summary>
    public TimeSpan TimeOut
    {
        get => timer.Timeout;
        set => timer.Timeout = value;
    }

    /// <summary>Listeners for the notifications no running command took.</summary>
    public NotificationSource NotificationSource { get; }

    /// <summary>Ends when the connection is closed; true when it was closed on purpose, false when lost.</summary>
    public Task<bool> Completion => completion.Task;

    public bool Closing { get; private set; }

    public bool IsConnected => stream is not null && !Closing;

    public ConnectionState ConnectionState { get; private set; } = ConnectionState.Uninitialized;

    public AuthenticationState AuthenticationState { get; private set; } = AuthenticationState.Unknown;

    public bool CanLiteralPlus { get; set; }

    public bool CanLiteralMinus { get; set; }

    /// <summary>The TLS channel's context (for channel binding), null without TLS.</summary>
    public TransportContext? TransportContext => sslStream?.TransportContext;

    public long TotalBytesReceived => Interlocked.Read(ref totalBytesReceived);

    /// <summary>Logs whole server lines (message data included) for a while, as binary logging does all the time.</summary>
    public bool LogBinaryDataTemporarilyEnabled { get; set; }

    public DateTime LastServerActivity => new DateTime(Interlocked.Read(ref lastServerActivityTicks), DateTimeKind.Utc);

    /// <summary>The longest time the server stayed silent so far.</summary>
    public TimeSpan LongestServerInactivity => new TimeSpan(Interlocked.Read(ref longestServerInactivityTicks));

    ResponseTimer ILiteralCompletion.Timer => timer;

    string ILiteralCompletion.ContinuationText => continuationText;

    Task ILiteralCompletion.AwaitAndResetAsync(CancellationToken cancellationToken) => AwaitContinuationAsync(cancellationToken);

    /// <summary>
    /// Lets the handler read the literals of the FETCH responses that follow; disposing the
    /// result hands them back to the default handling.
    /// </summary>
    public IDisposable RegisterLiteralParameterHandler(LiteralParameterHandlerDelegate handler)
    {
        literalParameterHandler = handler;
        return new Registration(() =>
        {
            if (literalParameterHandler == handler)
                literalParameterHandler = null;
        });
    }

    #region Connecting

    public async Task<(string?, IImapCapabilities?)> ConnectAsync(string host, int port, bool useTls, RemoteCertificateValidationCallback certificateValidationCallback, CancellationToken cancellationToken)
    {
        ConnectionState = ConnectionState.Connecting;
        Log($"Connecting to {host}:{port}{(useTls ? " (TLS)" : string.Empty)}");
        this.host = host;
        tcpClient = new TcpClient();
        using (cancellationToken.Register(() => tcpClient.Close()))
        {
            try
            {
                await tcpClient.ConnectAsync(host, port).ConfigureAwait(false);
            }
            catch (ObjectDisposedException) when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        Stream networkStream = tcpClient.GetStream();
        if (useTls)
        {
            sslStream = new SslStream(networkStream, false, certificateValidationCallback);
            await sslStream.AuthenticateAsClientAsync(host, null, SslProtocols.None, false).ConfigureAwait(false);
            networkStream = sslStream;
        }

        return await StartAsync(networkStream, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>Connects over a stream the callback opens (a test host).</summary>
    public async Task<(string?, IImapCapabilities?)> ConnectAsync(Func<CancellationToken, Task<Stream>> streamCallback, CancellationToken cancellationToken)
    {
        ConnectionState = ConnectionState.Connecting;
        var networkStream = await streamCallback(cancellationToken).ConfigureAwait(false);
        return await StartAsync(networkStream, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>Reads the server greeting: OK (maybe with capabilities), PREAUTH, or BYE.</summary>
    private async Task<(string?, IImapCapabilities?)> StartAsync(Stream networkStream, CancellationToken cancellationToken)
    {
        AttachStream(networkStream);
        ConnectionState = ConnectionState.ConnectionEstablished;

        var line = await ReadLineAsync(true, cancellationToken).ConfigureAwait(false);
        try
        {
            var text = line.GetUtf8String();
            LogServer(text);
            if (text.StartsWith("* BYE", StringComparison.OrdinalIgnoreCase))
                throw new ByeException(text.Length > 6 ? text.Substring(6) : Properties.Resources.ConnectionWasClosed);

            if (text.StartsWith("* PREAUTH", StringComparison.OrdinalIgnoreCase))
            {
                AuthenticationState = AuthenticationState.Authenticated;
                var ok = new OkNotification(line.Slice(Math.Min(line.Length, 10)).Sequence);
                return (ok.MessageText, (ok.ResponseCode as CapabilityResponseCode)?.Capabilities);
            }

            if (text.StartsWith("* OK", StringComparison.OrdinalIgnoreCase))
            {
                AuthenticationState = AuthenticationState.NonAuthenticated;
                var ok = new OkNotification(line.Slice(Math.Min(line.Length, 5)).Sequence);
                return (ok.MessageText, (ok.ResponseCode as CapabilityResponseCode)?.Capabilities);
            }

            throw new ImapFormatException(Properties.Resources.NoServerGreeting, line);
        }
        finally
        {
            reader!.AdvanceTo(line);
        }
    }

    private void AttachStream(Stream networkStream)
    {
        stream = networkStream;
        reader = new ConnectionReader(this, PipeReader.Create(networkStream, new StreamPipeReaderOptions(leaveOpen: true)));
        writer = PipeWriter.Create(networkStream, new StreamPipeWriterOptions(leaveOpen: true));
    }

    /// <summary>
    /// STARTTLS (RFC 3501 6.2.1): on OK the connection goes on over TLS. The server's earlier
    /// capabilities no longer hold; the caller asks again.
    /// </summary>
    public async Task<BasicResponse> StartTlsAsync(string host, RemoteCertificateValidationCallback certificateValidationCallback)
    {
        var response = await RunCommandAsync(new Command("STARTTLS")).ConfigureAwait(false);
        if (!response)
            return response;

        await commandLock.WaitAsync().ConfigureAwait(false);
        try
        {
            var plain = stream!;
            reader!.Complete();
            await writer!.CompleteAsync().ConfigureAwait(false);
            sslStream = new SslStream(plain, false, certificateValidationCallback);
            await sslStream.AuthenticateAsClientAsync(host, null, SslProtocols.None, false).ConfigureAwait(false);
            AttachStream(sslStream);
        }
        finally
        {
            commandLock.Release();
        }

        return response;
    }

    #endregion

    #region Authentication

    /// <summary>
    /// AUTHENTICATE with the SASL mechanism (RFC 4959 initial response when the server takes it).
    /// Returns the completion and the capabilities the server sent with it, if any.
    /// </summary>
    public async Task<(BasicResponse, IImapCapabilities?)> AuthenticateAsync(SaslMechanism mechanism, ClientCredential credential, bool useInitialResponse)
    {
        using var parameter = new AuthenticateParameter(mechanism, credential, useInitialResponse, host, TransportContext!);
        var response = await RunCommandAsync(new Command("AUTHENTICATE", parameter)).ConfigureAwait(false);
        if (response)
            AuthenticationState = AuthenticationState.Authenticated;
        return (response, (response.ResponseCode as CapabilityResponseCode)?.Capabilities);
    }

    /// <summary>LOGIN with user name and password as quoted strings (or literals when they must be).</summary>
    public async Task<(BasicResponse, IImapCapabilities?)> LoginAsync(string userName, string password)
    {
        var response = await RunCommandAsync(new Command("LOGIN", new QuotedParameter(userName), new QuotedParameter(password))).ConfigureAwait(false);
        if (response)
            AuthenticationState = AuthenticationState.Authenticated;
        return (response, (response.ResponseCode as CapabilityResponseCode)?.Capabilities);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Runs the command; the handler sees each untagged notification first and tells whether it
    /// took it (the others go to the <see cref="NotificationSource"/> listeners).
    /// </summary>
    public Task<BasicResponse> RunCommandAsync(Command command, Func<Notification, CancellationToken, Task<bool>>? notificationHandler = null)
        => RunCommandAsync(command, notificationHandler is null ? null : (n, _, ct) => notificationHandler(n, ct), CancellationToken.None);

    /// <summary>As above, the handler also told the command's tag (to match ESEARCH answers).</summary>
    public async Task<BasicResponse> RunCommandAsync(Command command, Func<Notification, string, CancellationToken, Task<bool>>? notificationHandler, CancellationToken cancellationToken = default)
    {
        lock (idleSync)
            commandsWaiting++;
        try
        {
            await TerminateIdleAsync().ConfigureAwait(false);
            await commandLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            lock (idleSync)
                commandsWaiting--;
        }
        try
        {
            if (Closing || writer is null)
                throw new ByeException(Properties.Resources.ConnectionWasClosed);

            return await ExecuteAsync(command, notificationHandler, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            commandLock.Release();
        }
    }

    private async Task<BasicResponse> ExecuteAsync(Command command, Func<Notification, string, CancellationToken, Task<bool>>? notificationHandler, CancellationToken cancellationToken)
    {
        var tag = ++lastTag;
        var awaiter = new CommandAwaiter(tag, command);
        var tagText = TagText(tag);
        currentCommand = awaiter;
        currentHandler = notificationHandler;
        currentResponse = null;
        try
        {
            LogCommand(tagText, command);
            if (await SendAsync(tagText, command, cancellationToken).ConfigureAwait(false))
            {
                while (currentResponse is null)
                    await ReadResponseAsync(true, cancellationToken).ConfigureAwait(false);
            }

            awaiter.TrySetResult(currentResponse!);
            return currentResponse!;
        }
        catch (Exception ex) when (ex is IOException or ObjectDisposedException or TimeoutException || ex is InvalidOperationException && Closing)
        {
            awaiter.TrySetException(ex);
            await LoseAsync(ex).ConfigureAwait(false);
            throw Closing && ex is not TimeoutException ? new ConnectionLostException() : ex;
        }
        finally
        {
            currentCommand = null;
            currentHandler = null;
        }
    }

    private static string TagText(uint tag) => "A" + tag.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Writes "tag name args CRLF". Returns false when the server completed the command while
    /// it was still being sent (a refused literal).
    /// </summary>
    private async Task<bool> SendAsync(string tagText, Command command, CancellationToken cancellationToken)
    {
        await writeLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            writer!.WriteAscii(tagText);
            writer.WriteAsciiChar(' ');
            writer.Write(Encoding.UTF8.GetBytes(command.Name));
            bool lineEnded = false;
            foreach (var parameter in command.Parameters)
            {
                writer.WriteAsciiChar(' ');
                await writer.WriteObjectAsync(parameter, cancellationToken, this).ConfigureAwait(false);
                // These two end their own lines and carry on the exchange themselves.
                lineEnded = parameter is AuthenticateParameter or IdleParameter;
            }

            if (!lineEnded)
                writer.WriteNewLine();
            await writer.FlushAsync(cancellationToken).ConfigureAwait(false);
            return true;
        }
        catch (CommandCompletedException)
        {
            return false;
        }
        finally
        {
            writeLock.Release();
        }
    }

    /// <summary>
    /// Reads responses until the server's continuation request; untagged ones are handled on the
    /// way. A tagged completion of the command ends the wait with <see cref="CommandCompletedException"/>.
    /// </summary>
    private async Task AwaitContinuationAsync(CancellationToken cancellationToken)
    {
        timer.Start();
        while (true)
        {
            if (currentResponse is not null)
                throw new CommandCompletedException();
            if (await ReadResponseAsync(true, cancellationToken).ConfigureAwait(false))
                return;
        }
    }

    /// <summary>
    /// Reads one response. Returns true for a continuation request ("+ text"); a tagged
    /// completion of the running command is kept in currentResponse; an untagged one is
    /// dispatched.
    /// </summary>
    private async Task<bool> ReadResponseAsync(bool timed, CancellationToken cancellationToken)
    {
        var line = await ReadLineAsync(timed, cancellationToken).ConfigureAwait(false);
        var first = line.IsEmpty ? '\0' : line.FirstAsciiChar;

        if (first == '+')
        {
            var text = line.Length > 2 ? line.Slice(2).GetUtf8String() : string.Empty;
            LogServer(line.GetUtf8String(), true);
            reader!.AdvanceTo(line);
            continuationText = text;
            return true;
        }

        if (first == '*')
        {
            var notification = await ParseNotificationAsync(line, cancellationToken).ConfigureAwait(false);
            if (notification is not null)
                await DispatchAsync(notification, cancellationToken).ConfigureAwait(false);
            return false;
        }

        // Tagged: "tag OK|NO|BAD [code] text".
        var all = line.GetUtf8String();
        LogServer(all);
        var response = ParseTagged(line, out var tagText);
        reader!.AdvanceTo(line);
        if (currentCommand is not null && tagText == TagText(currentCommand.tag))
            currentResponse = response;
        else if (idleCompletion is not null && tagText == TagText(lastTag))
            idleCompletion.TrySetResult(response);
        return false;
    }

    private static BasicResponse ParseTagged(LineSequence line, out string tagText)
    {
        var sequence = line.Sequence;
        var space = sequence.PositionOf((byte)' ');
        if (space is null)
        {
            tagText = sequence.GetUtf8String();
            return new BasicResponse("BAD", string.Empty);
        }

        tagText = sequence.Slice(0, space.Value).GetUtf8String();
        var rest = sequence.Slice(sequence.GetPosition(1, space.Value));
        var statusEnd = rest.PositionOf((byte)' ');
        var status = (statusEnd is null ? rest : rest.Slice(0, statusEnd.Value)).GetUtf8String().ToUpperInvariant();
        var tail = statusEnd is null ? ReadOnlySequence<byte>.Empty : rest.Slice(rest.GetPosition(1, statusEnd.Value));
        var parsed = new OkNotification(tail);
        return new BasicResponse(status, parsed.ResponseCode, parsed.MessageText);
    }

    /// <summary>
    /// Offers the notification to the running command's handler, then to the listeners, until
    /// one takes it.
    /// </summary>
    private async Task DispatchAsync(Notification notification, CancellationToken cancellationToken)
    {
        var handler = currentHandler;
        var command = currentCommand;
        if (handler is not null && command is not null
            && await handler(notification, TagText(command.tag), cancellationToken).ConfigureAwait(false))
            return;

        await NotificationSource.InvokeAsync(notification, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Parses "* ..." into its notification; responses no caller listens for (FLAGS, ...) give
    /// null. A response that does not parse gives an <see cref="InvalidNotification"/>.
    /// </summary>
    private async Task<Notification?> ParseNotificationAsync(LineSequence line, CancellationToken cancellationToken)
    {
        LogServer(line.GetUtf8String());
        var rest = line.Slice(Math.Min(line.Length, 2));
        var keywordEnd = rest.Sequence.PositionOf((byte)' ');
        var keyword = (keywordEnd is null ? rest.Sequence : rest.Sequence.Slice(0, keywordEnd.Value)).GetUtf8String().ToUpperInvariant();
        var data = keywordEnd is null ? rest.Slice(rest.Sequence.End) : rest.Slice(rest.Sequence.GetPosition(1, keywordEnd.Value));
        Notification? notification = null;
        try
        {
            if (keyword.Length > 0 && char.IsDigit(keyword[0]) && uint.TryParse(keyword, NumberStyles.None, CultureInfo.InvariantCulture, out var number))
            {
                var nameEnd = data.Sequence.PositionOf((byte)' ');
                var name = (nameEnd is null ? data.Sequence : data.Sequence.Slice(0, nameEnd.Value)).GetUtf8String().ToUpperInvariant();
                var after = nameEnd is null ? data.Slice(data.Sequence.End) : data.Slice(data.Sequence.GetPosition(1, nameEnd.Value));
                notification = name switch
                {
                    "EXISTS" or "RECENT" or "EXPUNGE" => new MessageNumberNotification(number, name),
                    "FETCH" or "UIDFETCH" => await FetchNotification.ParseFromInputAsync(number, name, after, reader!, literalParameterHandler, cancellationToken).ConfigureAwait(false),
                    _ => null,
                };
            }
            else
            {
                switch (keyword)
                {
                    case "OK":
                        var ok = new OkNotification(data.Sequence);
                        // "* OK [ALERT] text": the text is for the user to see.
                        notification = ok.ResponseCode switch
                        {
                            AlertResponseCode alert => new AlertNotification(string.IsNullOrEmpty(alert.AlertMessage) ? ok.MessageText : alert.AlertMessage),
                            UnknownResponseCode { ResponseText: var code } when code.Equals("ALERT", StringComparison.OrdinalIgnoreCase) => new AlertNotification(ok.MessageText),
                            _ => ok,
                        };
                        break;
                    case "NO": notification = new NoNotification(data.Sequence); break;
                    case "BAD": Log("Server reported an error: " + data.GetUtf8String()); break;
                    case "BYE":
                        // The server is closing the connection; what follows is the end of the stream.
                        Closing = true;
                        break;
                    case "CAPABILITY": notification = new CapabilityNotification(data.Sequence); break;
                    case "LIST":
                    case "LSUB":
                    case "XLIST":
                        notification = await ListNotification.ParseFromInputAsync(keyword, data, reader!, cancellationToken).ConfigureAwait(false);
                        break;
                    case "STATUS": notification = await StatusNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "SEARCH": notification = new SearchNotification(data.Sequence); break;
                    case "ESEARCH": notification = new ExtendedSearchNotification(data.Sequence); break;
                    case "VANISHED": notification = new VanishedNotification(data.Sequence); break;
                    case "ENABLED": notification = new EnabledNotification(data.Sequence); break;
                    case "ID": notification = await IdNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "NAMESPACE": notification = await NamespaceNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "ACL": notification = await AclNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "MYRIGHTS": notification = await MyRightsNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "LISTRIGHTS": notification = await ListRightsNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "QUOTA": notification = await QuotaNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "QUOTAROOT": notification = await QuotaRootNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "METADATA": notification = await MetadataNotification.ParseFromInputAsync(data, reader!, cancellationToken).ConfigureAwait(false); break;
                    case "GENURLAUTH": notification = new UrlAuthNotification(data.GetUtf8String().Trim().Trim('"')); break;
                }
            }
        }
        catch (Exception ex) when (ex is ImapFormatException or FormatException)
        {
            notification = new InvalidNotification(ex);
        }

        reader!.FinishLine();
        return notification;
    }

    private async Task<LineSequence> ReadLineAsync(bool timed, CancellationToken cancellationToken)
    {
        reader!.Timed = timed;
        return await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
    }

    #endregion

    #region IDLE

    /// <summary>
    /// IDLE (RFC 2177): after the server's go-ahead, the notifications it sends go to the
    /// listeners until <see cref="TerminateIdleAsync"/> sends DONE (or any command is run).
    /// </summary>
    public async Task<BasicResponse> RunIdleCommandAsync()
    {
        await commandLock.WaitAsync().ConfigureAwait(false);
        var done = new TaskCompletionSource<BasicResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
        try
        {
            if (Closing || writer is null)
                throw new ByeException(Properties.Resources.ConnectionWasClosed);

            lock (idleSync)
            {
                idleCompletion = done;
                idleContinued = idleDoneSent = false;
                idleDoneRequested = commandsWaiting > 0;
            }

            var tagText = TagText(++lastTag);
            LogCommand(tagText, new Command("IDLE"));
            await writeLock.WaitAsync().ConfigureAwait(false);
            try
            {
                writer.WriteAscii(tagText + " IDLE");
                writer.WriteNewLine();
                await writer.FlushAsync().ConfigureAwait(false);
            }
            finally
            {
                writeLock.Release();
            }

            while (!done.Task.IsCompleted)
            {
                // Only the wait for the go-ahead is timed; an idling server may stay silent.
                if (await ReadResponseAsync(!idleContinued, CancellationToken.None).ConfigureAwait(false))
                {
                    bool sendDone;
                    lock (idleSync)
                    {
                        idleContinued = true;
                        sendDone = idleDoneRequested && !idleDoneSent;
                    }

                    if (sendDone)
                        await SendDoneAsync().ConfigureAwait(false);
                }
            }

            return done.Task.Result;
        }
        catch (Exception ex) when (ex is IOException or ObjectDisposedException or TimeoutException || ex is InvalidOperationException && Closing)
        {
            done.TrySetException(ex);
            await LoseAsync(ex).ConfigureAwait(false);
            throw new ConnectionLostException();
        }
        finally
        {
            lock (idleSync)
                idleCompletion = null;
            done.TrySetCanceled();
            commandLock.Release();
        }
    }

    /// <summary>Ends a running IDLE with DONE and waits for its completion; does nothing when not idling.</summary>
    public async Task TerminateIdleAsync()
    {
        TaskCompletionSource<BasicResponse>? idle;
        bool sendNow;
        lock (idleSync)
        {
            idle = idleCompletion;
            if (idle is null)
                return;
            sendNow = idleContinued && !idleDoneSent;
            idleDoneRequested = true;
        }

        if (sendNow)
            await SendDoneAsync().ConfigureAwait(false);

        try
        {
            await idle.Task.ConfigureAwait(false);
        }
        catch (Exception) when (Closing || idle.Task.IsCanceled)
        {
            // The connection went away while idling; the caller finds it closed.
        }
    }

    private async Task SendDoneAsync()
    {
        lock (idleSync)
        {
            if (idleDoneSent)
                return;
            idleDoneSent = true;
        }

        Log("C: DONE");
        await writeLock.WaitAsync().ConfigureAwait(false);
        try
        {
            writer!.WriteAscii("DONE");
            writer.WriteNewLine();
            await writer.FlushAsync().ConfigureAwait(false);
        }
        finally
        {
            writeLock.Release();
        }
    }

    #endregion

    #region Closing

    /// <summary>
    /// Closes the connection on purpose: with LOGOUT first unless immediately is set.
    /// </summary>
    public async Task CloseAsync(bool immediately = false, CancellationToken cancellationToken = default)
    {
        if (Closing)
        {
            Shutdown(true);
            return;
        }

        if (closeEventsLogger)
            Log($"Closing connection{(immediately ? " immediately" : string.Empty)}: {Environment.StackTrace}");

        if (!immediately && stream is not null)
        {
            try
            {
                await RunCommandAsync(new Command("LOGOUT"), null, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                Log("LOGOUT failed: " + ex.Message);
            }
        }

        Closing = true;
        Shutdown(true);
    }

    public ValueTask DisposeAsync() => new(CloseAsync(true));

    public void Dispose()
    {
        Closing = true;
        Shutdown(true);
    }

    private Task LoseAsync(Exception reason)
    {
        if (closeEventsLogger || !Closing)
            Log("Connection lost: " + reason.Message);
        Closing = true;
        Shutdown(false);
        return Task.CompletedTask;
    }

    private void Shutdown(bool deliberate)
    {
        Closing = true;
        ConnectionState = ConnectionState.Disposed;
        var s = Interlocked.Exchange(ref stream, null);
        if (s is not null)
        {
            try
            {
                reader?.Complete();
                writer?.Complete();
            }
            catch (InvalidOperationException)
            {
                // A read or write in progress ends with the stream below.
            }

            s.Dispose();
            sslStream?.Dispose();
            tcpClient?.Close();
        }

        idleCompletion?.TrySetCanceled();
        completion.TrySetResult(deliberate);
    }

    #endregion

    #region Logging

    private void Log(string message) => logger?.EnqueueMessage($"{Id:00}: {message}");

    private void LogCommand(string tagText, Command command)
    {
        if (logger is null)
            return;

        // Credentials stay out of the log unless authentication logging is on.
        if (!enableAuthLog && (command.Name == "LOGIN" || command.Name == "AUTHENTICATE"))
            Log($"C: {tagText} {command.Name} ***");
        else
            Log($"C: {tagText} {command}");
    }

    private void LogServer(string line, bool continuation = false)
    {
        if (logger is null)
            return;
        if (continuation && !enableAuthLog && currentCommand?.command.Name == "AUTHENTICATE")
            line = "+ ***";
        if (!binaryLogger && !LogBinaryDataTemporarilyEnabled && line.Length > LogLineLimit)
            line = line.Substring(0, LogLineLimit) + "...";
        Log("S: " + line);
    }

    #endregion

    /// <summary>Data came from the server: counts it and keeps the activity times.</summary>
    private void OnServerData()
    {
        var now = DateTime.UtcNow.Ticks;
        var last = Interlocked.Exchange(ref lastServerActivityTicks, now);
        var gap = now - last;
        if (gap > Interlocked.Read(ref longestServerInactivityTicks))
            Interlocked.Exchange(ref longestServerInactivityTicks, gap);
    }

    /// <summary>The server completed the command while it was being sent.</summary>
    private sealed class CommandCompletedException : Exception
    {
    }

    private sealed class Registration : IDisposable
    {
        private Action? dispose;

        public Registration(Action dispose) => this.dispose = dispose;

        public void Dispose() => Interlocked.Exchange(ref dispose, null)?.Invoke();
    }

    /// <summary>
    /// The reader the parsers read through: keeps the buffer of the read in progress (so the rest
    /// of a response's last line can be consumed after its parser), counts the bytes consumed,
    /// and gives up when the server stays silent longer than the time-out.
    /// </summary>
    private sealed class ConnectionReader : PipeReader
    {
        private readonly Connection owner;
        private readonly PipeReader inner;
        private ReadOnlySequence<byte> pending;
        private bool reading;

        public ConnectionReader(Connection owner, PipeReader inner)
        {
            this.owner = owner;
            this.inner = inner;
        }

        public bool Timed { get; set; }

        public override async ValueTask<ReadResult> ReadAsync(CancellationToken cancellationToken = default)
        {
            var timeout = owner.TimeOut;
            ReadResult result;
            var read = inner.ReadAsync(cancellationToken);
            if (Timed && timeout > TimeSpan.Zero && !read.IsCompleted)
            {
                // A network stream's read does not end on cancellation here, so the wait is
                // raced with the time-out; the connection is then closed, which ends the read.
                var readTask = read.AsTask();
                using var delayCancellation = new CancellationTokenSource();
                if (await Task.WhenAny(readTask, Task.Delay(timeout, delayCancellation.Token)).ConfigureAwait(false) != readTask)
                {
                    _ = readTask.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                    throw new TimeoutException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.NoServerResponseWithin, timeout));
                }

                delayCancellation.Cancel();
                result = await readTask.ConfigureAwait(false);
            }
            else
            {
                result = await read.ConfigureAwait(false);
            }

            owner.OnServerData();
            if (result.IsCompleted && result.Buffer.IsEmpty)
                throw new EndOfStreamException(Properties.Resources.LostConnectionWithServer);
            reading = true;
            pending = result.Buffer;
            return result;
        }

        public override bool TryRead(out ReadResult result)
        {
            if (!inner.TryRead(out result))
                return false;
            reading = true;
            pending = result.Buffer;
            return true;
        }

        public override void AdvanceTo(SequencePosition consumed) => AdvanceTo(consumed, consumed);

        public override void AdvanceTo(SequencePosition consumed, SequencePosition examined)
        {
            if (reading)
                Interlocked.Add(ref owner.totalBytesReceived, pending.Slice(pending.Start, consumed).Length);
            reading = false;
            inner.AdvanceTo(consumed, examined);
        }

        /// <summary>Consumes what is left of the line being read, its CRLF included.</summary>
        public void FinishLine()
        {
            if (!reading)
                return;
            var lf = pending.PositionOf((byte)'\n');
            AdvanceTo(lf is null ? pending.End : pending.GetPosition(1, lf.Value));
        }

        public override void CancelPendingRead() => inner.CancelPendingRead();

        public override void Complete(Exception? exception = null) => inner.Complete(exception);
    }
}

/// <summary>
/// The listeners for notifications that no running command took; each says whether it took it,
/// and the first that does ends the round.
/// </summary>
public sealed class NotificationSource
{
    private readonly object sync = new();
    private Func<Notification, CancellationToken, Task<bool>>[] handlers = [];

    public IDisposable Register(Func<Notification, CancellationToken, Task<bool>> handler)
    {
        lock (sync)
            handlers = [.. handlers, handler];
        return new Unregistration(this, handler);
    }

    internal async Task InvokeAsync(Notification notification, CancellationToken cancellationToken)
    {
        foreach (var handler in handlers)
        {
            if (await handler(notification, cancellationToken).ConfigureAwait(false))
                return;
        }
    }

    private sealed class Unregistration(NotificationSource source, Func<Notification, CancellationToken, Task<bool>> handler) : IDisposable
    {
        public void Dispose()
        {
            lock (source.sync)
                source.handlers = source.handlers.Where(h => h != handler).ToArray();
        }
    }
}
