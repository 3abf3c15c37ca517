/*
 * Base class for a channel to the Skype API: a platform subclass connects, sends raw command
 * strings and feeds incoming text to OnMessageReceived and status changes to OnStatusChanged.
 * Execute turns that event stream into request and response by briefly subscribing a
 * prefix-matching handler and blocking until a match or timeout; ExecuteWithId adds a numbered
 * prefix so replies can be told apart. Status holds the last reported status, and Execute refuses
 * to run unless it is Attached, so Attach must bring that about first.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace NSkype.Connector
{
    public abstract class Connector : IDisposable
    {
        protected Connector()
        {
        }

        public abstract IntPtr Handle { get; }

        /// <summary>
        /// Sync handlers run on the thread that raises the event, before the async ones, which are
        /// queued to the thread pool; Execute depends on the sync message event.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChangedSync;
        public event EventHandler<StatusEventArgs> StatusChangedAsync;
        public event EventHandler<MessageEventArgs> MessageReceivedSync;
        public event EventHandler<MessageEventArgs> MessageReceivedAsync;

        public static Connector Create()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT ||
                Environment.OSVersion.Platform == PlatformID.Win32Windows)
                return new NSkype.Connector.Windows.WindowsConnector();

            throw new NotImplementedException();
        }

        public ConnectorStatus Status { get { return status; } }

        public abstract void Dispose();

        /// <summary>
        /// Status is stored before any handler runs, so handlers see the new value; on Attached the
        /// name and protocol version 6 are sent before async handlers are queued.
        /// </summary>
        protected void OnStatusChanged(StatusEventArgs e)
        {
            status = e.Status;
            if (StatusChangedSync != null)
                StatusChangedSync(this, e);

            if (e.Status == ConnectorStatus.Attached)
            {
                // We don't make it wait, we don't care if the daemon responds. Fire'n'forget, hah.
                SendCommand("NAME " + Application.ProductName);
                SendCommand("PROTOCOL 6");
            }

            // Copying to a local makes the queued work use the handlers registered at this moment,
            // even if they are removed before it runs.
            EventHandler<StatusEventArgs> statusChangedAsync = StatusChangedAsync;
            if (statusChangedAsync != null)
                ThreadPool.QueueUserWorkItem(param => statusChangedAsync(this, e));
        }
        protected void OnMessageReceived(MessageEventArgs e)
        {
            if (MessageReceivedSync != null)
                MessageReceivedSync(this, e);

            EventHandler<MessageEventArgs> messageReceivedAsync = MessageReceivedAsync;
            if (messageReceivedAsync != null)
                ThreadPool.QueueUserWorkItem(param => messageReceivedAsync(this, e));
        }
        protected abstract bool Connect();
        protected abstract void Disconnect();
        protected abstract void SendCommand(string command);

        public string Execute(string command, params string[] responseHeaders)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (responseHeaders == null)
                throw new ArgumentNullException("responseHeaders");
            if (status != ConnectorStatus.Attached)
                throw new NotAttachedException(status);

            // Each call gets its own lock object and response slot, captured by the handler below.
            object notifyLock = new object();
            string response = null;

            EventHandler<MessageEventArgs> onMessageReceived = (object sender, MessageEventArgs e) =>
                {
                    foreach (string responseHeader in responseHeaders)
                    {
                        // A PONG matches whatever headers were requested, so Execute can learn
                        // Skype is alive after its PING.
                        if (e.Message.StartsWith(responseHeader) ||
                            e.Message.StartsWith("PONG"))
                        {
                            response = e.Message;
                            lock (notifyLock)
                                Monitor.Pulse(notifyLock);

                            break;
                        }
                    }
                };

            // The lock is held while subscribing and sending, and the handler must take it to
            // pulse, so no reply can be signalled before Monitor.Wait has released the lock.
            lock (notifyLock)
            {
                MessageReceivedSync += onMessageReceived;
                try
                {
                    bool pingSent = false;

                    SendCommand(command);
                    while (true)
                    {
                        // Waits at most 10 seconds: the first silent wait sends a PING, a PONG
                        // restarts the wait, and once a ping is out any further silent wait marks
                        // the status Unknown and throws.
                        Monitor.Wait(notifyLock, 10000);
                        if (response == null)
                        {
                            // Timeout
                            if (pingSent)
                            {
                                OnStatusChanged(new StatusEventArgs(ConnectorStatus.Unknown));
                                throw new TimeoutException();
                            }

                            SendCommand("PING");
                            pingSent = true;
                            continue;
                        }
                        else if (response == "PONG")
                        {
                            // A PONG does not answer commands.
                            response = null;
                            continue;
                        }

                        return response;
                    }
                }
                finally
                {
                    MessageReceivedSync -= onMessageReceived;
                }
            }
        }
        public string ExecuteWithId(string command, string responseHeader)
        {
            // '#' makes the API send us back the ID instead of just OK. Example:
            // > #42 NAME Test
            // < #42 OK

            string prefix = "#" + commandCount++ + " ";
            // Both the expected header and an ERROR reply carry the same numbered prefix, so
            // either ends the wait; stripping the prefix leaves text beginning with the header or
            // "ERROR " for the caller to check.
            string response = Execute(prefix + command, prefix + responseHeader, prefix + "ERROR ");
            string id = response.Substring(prefix.Length);

            return id;
        }

        public void Attach()
        {
            Connect();
        }
        public void Detach()
        {
            Disconnect();
        }

        private ConnectorStatus status = ConnectorStatus.Unknown;
        /// <summary>
        /// Grows by one per ExecuteWithId call, so each call gets a different prefix.
        /// </summary>
        private int commandCount = 0;
    }
}
