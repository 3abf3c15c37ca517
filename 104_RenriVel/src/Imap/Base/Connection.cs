/*
 * Runs one IMAP client session over a stream. Connect wraps the stream in a reader and writer,
 * starts the "IMAP Receiver" thread and waits up to 30 seconds for the greeting. RunCommandAsync,
 * under sendLock, tags each command A0, A1 and so on, records it in queuedCommands and writes it,
 * and RunCommand then blocks on its completion event. The receive thread passes each line to
 * ParseReply: the greeting sets the authentication state, untagged lines raise Notification,
 * continuation lines go to the parameter being sent, and tagged lines finish the queued command.
 * DisconnectCleanup finishes all pending commands with BYE and raises Disconnected.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Net.Sockets;
using System.Net.Security;
using RenriVel.Resources.Protocols.Imap;
using static RenriVel.Utils.Tracing;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
    public class Connection : IDisposable
    {
        #region Private variables
        
        /// <summary>
        /// Commands sent but not yet answered, keyed by tag; the dictionary itself is the lock for
        /// every access, since both sending threads and the receive thread change it.
        /// </summary>
        private readonly Dictionary<string, Command> queuedCommands;
        
        // Held while a command is sent or the idle state is switched.
        private readonly object sendLock;
        
        /// <summary>
        /// Serializes Connect with the teardown part of Close.
        /// </summary>
        private readonly object connectLock;
        /// <summary>
        /// The parameter whose Output is running inside RunCommandAsync; ParseLiteral hands server
        /// continuation lines to it and drops them while it is null.
        /// </summary>
        private SpecialParameter literalParameter;
        /// <summary>
        /// True after Idle has sent IDLE; the next RunCommandAsync first writes DONE and clears it.
        /// </summary>
        private volatile bool idling;
        private Command idleCommand;
        private Thread receiveThread;    
        private Stream netStream;
        private Stream netReadStream;
        private StreamWriter streamWriter;
        private UnbufferedTextReader streamReader;
        /// <summary>
        /// Counter behind the tags; Connect resets it to 0, so the first command of a session is
        /// tagged A0.
        /// </summary>
        private int sessionId;

        /// <summary>
        /// Holds a ConnectionState as an int so that Interlocked and Thread.VolatileRead can work
        /// on it.
        /// </summary>
        private int connectionState;
        private AuthenticationState authenticationState;
        
        /// <summary>
        /// Set by the greeting in ParseReply, by DisconnectCleanup and by Close; Connect waits on
        /// it.
        /// </summary>
        private ManualResetEvent greetingsEvent;
        private string greetingsLine;

        #endregion

        public event EventHandler<NotificationEventArgs> Notification;
        public event EventHandler<DisconnectEventArgs> Disconnected;

        public ConnectionState ConnectionState
        {
            get 
            { 
                return (ConnectionState)Thread.VolatileRead(ref connectionState); 
            }
        }

        public AuthenticationState AuthenticationState
        {
            get { return authenticationState; }
        }

        public string GreetingsLine
        {
            get { return greetingsLine; }
        }
        
        public Connection()
        {
            queuedCommands = new Dictionary<string, Command>();
            connectLock = new object();
            sendLock = new object();
            this.connectionState = (int)ConnectionState.Disconnected;
        }
        
        /// <summary>
        /// Close calls GC.SuppressFinalize, so after an explicit Close or Dispose this finalizer
        /// does not run.
        /// </summary>
        ~Connection()
        {
            Dispose();
        }

        public void Connect(Stream stream)
        {
            ConnectionState oldState;
            
            lock (connectLock)
            {
                // Claims only a Disconnected connection by moving its state to 0; a Disposed one
                // throws ObjectDisposedException and any other state throws
                // InvalidOperationException.
                oldState = (ConnectionState) Interlocked.CompareExchange(ref connectionState,
                    0, (int) ConnectionState.Disconnected);
                if (oldState != ConnectionState.Disconnected)
                {
                    if (oldState == ConnectionState.Disposed)
                        throw new ObjectDisposedException("Connection");
                    else
                        throw new InvalidOperationException("Already connected to the server.");
                }
                // Resetting idling and the tag counter lets a Disconnected connection be connected
                // again with fresh tags.
                this.idling = false;
                this.sessionId = 0;

                this.netStream = stream;
                // Reads go through a 4096-byte buffer while writes go straight to the stream;
                // UTF8Encoding(false) writes no byte order mark ahead of the first command.
                this.netReadStream = new BufferedStream(stream, 4096);
                this.streamWriter = new StreamWriter(this.netStream, new UTF8Encoding(false));
                this.streamReader = new UnbufferedTextReader(this.netReadStream);

                // Close swaps the state before it takes connectLock, so it may already have
                // changed it; in that case Connect returns without starting the receive thread.
                oldState = (ConnectionState)Interlocked.CompareExchange(ref connectionState,
                    (int)ConnectionState.ConnectionEstablished, (int)ConnectionState.Connecting);
                if (oldState != ConnectionState.Connecting)
                    return;

                greetingsEvent = new ManualResetEvent(false);
                receiveThread = new Thread(ReceiveWorker);
                receiveThread.Name = "IMAP Receiver";
                receiveThread.Start();
            }
            
            // The wait runs outside connectLock so Close can take that lock; DisconnectCleanup
            // also sets the event, so a dropped connection ends the wait without the timeout
            // exception.
            if (!greetingsEvent.WaitOne(30000, false))
            {
                Close();
                throw new IOException(Resources.Protocols.Imap.Base_base.NoServerResponseWithin);
            }
        }

        public void Connect(string receiveHost, int receivePort, bool explicitSsl)
        {
            TcpClient client = new TcpClient(receiveHost, receivePort);
            
            // Without explicitSsl the plain TCP stream is used. Otherwise the TLS handshake runs
            // right after the TCP connect and before any IMAP line is read, offering TLS 1.0 to
            // 1.2 without a revocation check.
            if (!explicitSsl)
            {
                Connect(client.GetStream());
                return;
            }
            
            SslStream sslStream = new SslStream(client.GetStream(), false, CertificateValidationCallback);
            sslStream.AuthenticateAsClient(receiveHost, null, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
            Connect(sslStream);
        }
        
        public void Close()
        {
            // Swapping in Disposing first makes the receive loop and RunCommandAsync see the close
            // at once; the old state picks the teardown path, and a second call finds Disposing
            // and only suppresses finalization.
            ConnectionState oldState = (ConnectionState)Interlocked.Exchange(ref this.connectionState,
                (int)ConnectionState.Disposing);

            if (oldState == ConnectionState.ConnectionEstablished || oldState == ConnectionState.Connecting)
            {
                Command command;
                // connectLock is held so that the LOGOUT is fully sent before
                // the greeting wait can cause a dispose.
                lock (connectLock)
                {
                    command = null;   
                    // TryEnter waits at most 200 ms for sendLock, so a send in progress on another
                    // thread delays Close only that long before LOGOUT is skipped; the lock is
                    // reentrant, so RunCommandAsync can take it again.
                    if (oldState == ConnectionState.ConnectionEstablished && Monitor.TryEnter(sendLock, 200))
                    {
                        command = new Command("LOGOUT");
                        RunCommandAsync(command);
                        Monitor.Exit(sendLock);
                    }
                    
                    // After the stream is closed the receive loop stops at its next failed read or
                    // state check, and the Join below waits until its DisconnectCleanup has
                    // finished every queued command.
                    netStream.Close();
                    // Only if connection was fully established.
                    // If we don't wait on this thread we risk closing the connection
                    // before the highest stack is done raising exceptions (pretty common).
                    if (oldState == ConnectionState.ConnectionEstablished)
                    {
                        receiveThread.Join();
                        greetingsEvent.Set();
                        greetingsEvent.Close();
                    }
                    
                    if (command != null)
                        command.Dispose();
                        
                    if (idleCommand != null)
	                {
	                    idleCommand.Dispose();
	                    idleCommand = null;
	                }	
	            }
            }
            else if (oldState == ConnectionState.Disconnected)
            {
                // A Disconnected state is either the initial one or was set by DisconnectCleanup,
                // so only leftovers are released here: the ended receive thread, the greeting
                // event and any idle command.
                lock (connectLock)
                {
                    if (receiveThread != null)
                    {
                        receiveThread.Join();
                        receiveThread = null;
                    }
                }
                
                if (greetingsEvent != null)
                {
                    greetingsEvent.Set();
                    greetingsEvent.Close();
                    greetingsEvent = null;
                }

                if (idleCommand != null) 
                {
                    idleCommand.Dispose();
                    idleCommand = null;
                }   
            }

            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Completion callback for STARTTLS: on OK it throws OperationCanceledException, which
        /// ReceiveWorker's outer catch swallows without DisconnectCleanup, so the receive thread
        /// stops reading plain text while the connection stays established.
        /// </summary>
        private static void StartTlsWorker(Command command)
        {
            if (command.Response.Status == "OK")
                throw new OperationCanceledException();
        }

        public BasicResponse StartTls(string targetHost)
        {
            BasicResponse response;
            using (Command command = new Command("STARTTLS", StartTlsWorker))
            {
                response = RunCommand(command);
                // Waits for the old receive thread to exit so that no thread reads the raw stream
                // while the TLS handshake runs over it.
                receiveThread.Join();
            }
            
            if (response.Status == "OK")
            {
                // Replaces the stream, reader and writer with ones layered on the SslStream and
                // starts a fresh receive thread on them; the connection state is left as it was.
                SslStream sslStream = new SslStream(netStream, false, CertificateValidationCallback);
                sslStream.AuthenticateAsClient(targetHost, null, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                netStream = sslStream;
                netReadStream = new BufferedStream(netStream, 4096);
                streamWriter = new StreamWriter(netStream, new UTF8Encoding(false));
                streamReader = new UnbufferedTextReader(netReadStream);
                receiveThread = new Thread(ReceiveWorker);
                receiveThread.Name = "IMAP Receiver";
                receiveThread.Start();
            }
            else
            {
                // A refused STARTTLS closes the whole connection, and the response is still
                // returned.
                Close();
            }
            
            return response;
        }

        public BasicResponse Authenticate(Sasl.SaslMechanism scheme, Sasl.IClientCredential credential)
        {
            return Authenticate(scheme, credential, false);
        }

        /// <summary>
        /// On OK the state becomes Authenticated, and any [CAPABILITY ...] response code in the
        /// tagged reply text is raised as a CapabilityNotification.
        /// </summary>
        public BasicResponse Authenticate(Sasl.SaslMechanism scheme, Sasl.IClientCredential credential, bool useInitialResponse)
        {
            BasicResponse response;
            
            Command command = new Command("AUTHENTICATE", new AuthenticateParameter(scheme, credential, useInitialResponse));
            try
            {
                response = RunCommand(command);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }

            if (response.Status == "OK")
            {
                this.authenticationState = AuthenticationState.Authenticated;
                CheckCapabilityResponse(response.Message);
            }

            return response;
        }

        public BasicResponse Login(string name, string password)
        {
            BasicResponse response;
            
            // Both values go out through QuotedParameter.Output, which quotes them and escapes '"'
            // and '\'.
            Command command = new Command("LOGIN", new QuotedParameter(name), new QuotedParameter(password));
            try
            {
                response = RunCommand(command);
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }

            if (response.Status == "OK")
            {
                this.authenticationState = AuthenticationState.Authenticated;
                CheckCapabilityResponse(response.Message);
            }

            return response;
        }

        /// <summary>
        /// Runs on the receive thread when the connection ends. The CAS moves only an established
        /// connection to Disconnected, and the flag passed to Disconnected is true only if the
        /// state was Disposed.
        /// </summary>
        private void DisconnectCleanup()
        {
            ConnectionState oldState = (ConnectionState)Interlocked.CompareExchange(ref connectionState,
                (int)ConnectionState.Disconnected, (int)ConnectionState.ConnectionEstablished);

            bool dispose = (oldState == ConnectionState.Disposed);

            // This first pass runs without sendLock, so it also releases a sender that holds
            // sendLock while it waits for the IDLE command to complete.
            lock (queuedCommands)
            {
                foreach (KeyValuePair<string, Command> item in queuedCommands)
                {
                    item.Value.Finish(new BasicResponse("BYE", "Connection terminated"));
                }
                queuedCommands.Clear();
            }
            
            // The second pass holds sendLock and catches commands that a sender queued after the
            // first pass; later senders that see Disconnected or Disposing are finished with BYE
            // without being queued.
            lock (sendLock)
            {
                lock (queuedCommands)
                {
                    foreach (KeyValuePair<string, Command> item in queuedCommands)
                    {
                        item.Value.Finish(new BasicResponse("BYE", "Connection terminated"));
                    }
                    queuedCommands.Clear();
                }

                // In case we disconnect during connection phase.
                try
                {
                    streamReader.Close();
                    streamWriter.Close();
                }
                catch { }
                
                // Releases Connect if it is still waiting for the greeting.
                greetingsEvent.Set();
            }

            if (Disconnected != null)
                Disconnected(this, new DisconnectEventArgs(dispose));
        }

        /// <summary>
        /// Reads and handles lines until the state leaves ConnectionEstablished or the reader
        /// returns null; the listed I/O, disposal, state and format exceptions also end the loop
        /// and lead to DisconnectCleanup.
        /// </summary>
        private void ReceiveWorker()
        {
            // OperationCanceledException comes from a BYE or from the STARTTLS callback and skips
            // DisconnectCleanup: the BYE path has already run it, and STARTTLS keeps the
            // connection.
            try
            {
                try
                {
                    while (Thread.VolatileRead(ref connectionState) == (int)ConnectionState.ConnectionEstablished)
                    {
                        string line = streamReader.ReadLine();
                        
                        if (line == null)
                            break;	// disconnected

                        ParseReply(line);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (FormatException)
                {
                }

                DisconnectCleanup();
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Looks for a response code whose first word is CAPABILITY. For example, "[CAPABILITY
        /// IMAP4rev1 IDLE] Logged in" gives s1 = 0, s3 = 11 and the capabilities "IMAP4rev1 IDLE".
        /// Text without brackets is ignored, and so is a code with no space inside, since
        /// "[READ-WRITE] x" yields "READ-WRITE]".
        /// </summary>
        private void CheckCapabilityResponse(string line)
        {
            // 1 OK [CAPABILITY <capabilities>] All done
            
            int s1, s2, s3;
            s1 = line.IndexOf('[');
            s2 = line.IndexOf(']', s1 + 1);

            if (s1 == -1 || s2 == -1)
                return;

            s3 = line.IndexOf(' ', s1 + 1);

            if (s3 == -1)
                return;

            string responseCode = line.Substring(s1 + 1, s3 - s1 - 1);

            if (responseCode == "CAPABILITY")
            {
                string capabilities = line.Substring(s3 + 1, s2 - s3 - 1);

                if (Notification != null)
                    Notification(this, new NotificationEventArgs(new CapabilityNotification(capabilities)));
            }
        }

        /// <summary>
        /// A "* BYE" line runs the cleanup here and throws OperationCanceledException, so
        /// ReceiveWorker exits without a second cleanup. Other lines go to
        /// Notification.FromUntaggedResponse, which also gets the reader and so can consume further
        /// lines; a null result raises no event.
        /// </summary>
        private void ParseUntagged(string line)
        {
            if (line.StartsWith("* BYE", StringComparison.InvariantCulture))
            {
                DisconnectCleanup();

                throw new OperationCanceledException();
            }

            Notification notification;
            
            notification = RenriVel.Imap.Base.Notification.FromUntaggedResponse(line, streamReader);

            if (notification != null)
            {       
                if (Notification != null)
                    Notification(this, new NotificationEventArgs(notification));
            }
        }

        /// <summary>
        /// Strips the leading "+ " of a continuation line, so "+ Ready" passes "Ready" and a bare
        /// "+" passes an empty string, and hands the rest to the parameter being sent.
        /// </summary>
        private void ParseLiteral(string line)
        {
            if (line.Length >= 2)
                line = line.Substring(2);
            else
                line = String.Empty;
            
            if (literalParameter != null)
                literalParameter.Literal(streamWriter, line);
        }

        /// <summary>
        /// Splits a tagged reply at its first two spaces, so "A3 OK done" gives tag A3, status OK
        /// and message "done". A reply with fewer than two spaces throws FormatException, which
        /// ends the connection; unknown tags and commands that already have a response are ignored.
        /// </summary>
        private void ParseNormal(string line)
        {
            int s1 = line.IndexOf(' ');
            int s2 = line.IndexOf(' ', s1 + 1);
            
            if (s1 == -1 || s2 == -1)
                throw new FormatException(Resources.Protocols.Imap.Base_base.ParseError);
            
            Command command;
            string tag;
            string status, message;
            
            tag = line.Substring(0, s1);
            
            lock (queuedCommands)
            {
                if (queuedCommands.TryGetValue(tag, out command) && command.Response == null)
                {
                    status = line.Substring(s1 + 1, s2 - s1 - 1);
                    message = line.Substring(s2 + 1);
                    queuedCommands.Remove(tag);
                    command.Finish(new BasicResponse(status, message));
                }
            }
        }

        /// <summary>
        /// Until the greeting is seen, every line is taken as the greeting: "* PREAUTH" gives
        /// Authenticated, "* OK" gives NonAuthenticated, and anything else throws. Even when it
        /// throws, the finally block still stores the line and releases Connect.
        /// </summary>
        private void ParseReply(string line)
        {
            Trace.WriteLineIf(ImapTrace.TraceVerbose, "S: " + line);

            if (this.authenticationState == AuthenticationState.Initial)
            {
                try
                {
                    if (line.StartsWith("* PREAUTH", StringComparison.InvariantCulture))
                    {
                        this.authenticationState = AuthenticationState.Authenticated;
                    }
                    else if (line.StartsWith("* OK", StringComparison.InvariantCulture))
                    {
                        this.authenticationState = AuthenticationState.NonAuthenticated;
                    }
                    else
                    {
                        throw new FormatException("Protocol violation");
                    }
                }
                finally
                {
                    this.greetingsLine = line;
                    // Notify the connection that establishment is done.
                    greetingsEvent.Set();
                }

                return;
            }

            if (line.Length == 0)
            {
                // Ignore empty lines which could be received from buggy implementations.
                return;
            }

            try
            {
                switch (line[0])
                {
                    case '*':
                        ParseUntagged(line);
                        break;
                    
                    case '+':
                        ParseLiteral(line);
                        break;
                    
                    default:
                        // Only tags that start with A, the form GetSessionId produces, count as
                        // tagged replies; any other first character throws FormatException.
                        if (line[0] == 'A')
                        {
                            ParseNormal(line);
                        }
                        else
                        {
                            throw new FormatException("Protocol violation");
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                // Attaches the offending line to the exception before it travels on to
                // ReceiveWorker.
                exception.Data.Add("Line", line);
                throw;
            }
        }

        /// <summary>
        /// Sends the command and then waits on its completion event, which the receive thread
        /// triggers through ParseNormal or DisconnectCleanup.
        /// </summary>
        public BasicResponse RunCommand(Command command)
        {
            RunCommandAsync(command);
            command.CompletionEvent.WaitOne();
            
            return command.Response;
        }

        public void RunCommandAsync(Command command)
        {
            // Due to command pipelining this becomes really tricky.
            // Since a close can occur at any time the server may never answer
            // queued commands, we would then wait forever on them. What we instead do
            // is to ignore commands sent on a closed line and if everything started by us
            // exits properly we should have a consistent state.
            
            string tag, line;
            SpecialParameter specialParameter;
            
            lock (sendLock)
            {
                // The tag is taken before the state check, so a refused command still uses up a
                // number.
                tag = GetSessionId();
                Thread.VolatileRead(ref connectionState);
                
                // A closed or closing connection finishes the command with BYE and writes nothing.
                if (connectionState == (int)ConnectionState.Disconnected ||
                    connectionState == (int)ConnectionState.Disposing)
                {
                    command.Finish(new BasicResponse("BYE", ""));
                    return;
                }
                
                try
                {
                    // IMAP requires IDLE to be ended with DONE before any other command, so the
                    // sender waits here, still holding sendLock, until the tagged reply completes
                    // the IDLE command.
                    if (idling)
                    {
                        Trace.WriteLineIf(ImapTrace.TraceVerbose, "C: DONE");
                        streamWriter.WriteLine("DONE");
                        streamWriter.Flush();
                        if (idleCommand != null)
                        {
                            idleCommand.CompletionEvent.WaitOne();
                            idleCommand.Dispose();
                            idleCommand = null;
                        }
                        idling = false;
                    }
                }
                catch
                {
                    command.Finish(new BasicResponse("BYE", "I/O error"));
                    return;
                }
                 
                try
                {
                    // The command is queued before the first byte is written, so the receive
                    // thread can match the tagged reply even if it arrives before this method
                    // returns.
                    lock (queuedCommands) queuedCommands.Add(tag, command);

                    // Send the tag, the command name and its parameters.
                    line = tag + " " + command.Name;
                    Trace.WriteIf(ImapTrace.TraceVerbose, "C: " + line);
                    streamWriter.Write(line);

                    foreach (object parameter in command.Parameters)
                    {
                        // Each parameter except IdleParameter is preceded by one space.
                        if (!(parameter is IdleParameter))
                        {
                            streamWriter.Write(" ");
                            Trace.WriteIf(ImapTrace.TraceVerbose, " ");
                        }

                        specialParameter = parameter as SpecialParameter;
                        if (specialParameter != null)
                        {
                            // Flushes the text written so far and publishes the parameter so that
                            // ParseLiteral can route continuation lines to it while Output runs.
                            // If Output returns false the method returns at once: no line end is
                            // written and the command stays queued for its tagged reply.
                            streamWriter.Flush();
                            literalParameter = specialParameter;
                            if (!literalParameter.Output(streamWriter, command))
                            {
                                literalParameter = null;
                                return;
                            }
                            literalParameter = null;
                        }
                        else
                        {
                            line = parameter.ToString();
                            Trace.WriteLineIf(ImapTrace.TraceVerbose, line);
                            streamWriter.Write(line);
                        }
                    }
                    Trace.WriteIf(ImapTrace.TraceVerbose, "");
                    streamWriter.WriteLine();
                    streamWriter.Flush();
                }
                catch
                {
                    // Finish runs only if the tag was still queued, so a command the receive
                    // thread has already finished is not finished a second time.
                    bool shouldFinish;
                    lock (queuedCommands) shouldFinish = queuedCommands.Remove(tag);
                    // If the receive thread is changing state somewhere at the same time, this could be a race,
                    // but in reality we will have died a bloody death if it is.
                    if (shouldFinish)
                        command.Finish(new BasicResponse("BYE", "I/O error (stream disposed)"));
                }
            }
        }

        /// <summary>
        /// Sends IDLE and marks the connection as idling; a call while already idling, or on a
        /// closed or closing connection, does nothing. The next RunCommandAsync ends the idle
        /// state.
        /// </summary>
        public void Idle()
        {
            lock (sendLock)
            {
                if (idling)
                {
                    return;
                }
                
                if (connectionState == (int)ConnectionState.Disconnected ||
                    connectionState == (int)ConnectionState.Disposing)
                {
                    return;
                }

                idleCommand = new Command("IDLE", new IdleParameter());
                RunCommandAsync(idleCommand);
                idling = true;
            }
        }

        /// <summary>
        /// Accepts the server certificate only when SslStream reports no policy errors.
        /// </summary>
        private static bool CertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Called only from RunCommandAsync while sendLock is held, so the increment does not race;
        /// successive calls give A0, A1, A2.
        /// </summary>
        private string GetSessionId()
        {
            return "A" + sessionId++;
        }
	}
}
