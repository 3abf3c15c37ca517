// Replacement for the LaunchDarkly.EventSource and LaunchDarkly.Logging packages, which no registry serves here:
// a small Server-Sent Events client with the members the RalroVan watcher calls. It opens the stream with the
// configured HttpClient, reads "event:", "data:" and "id:" fields, raises MessageReceived for each event ended by
// a blank line, and raises Error when the connection fails or ends (the caller reconnects).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LaunchDarkly.Logging;

namespace LaunchDarkly.Logging
{
    public interface ILogAdapter
    {
        void Log(string message);
    }

    public static class Logs
    {
        public static ILogAdapter ToWriter(TextWriter writer) => new WriterLogAdapter(writer);

        sealed class WriterLogAdapter : ILogAdapter
        {
            readonly TextWriter writer;
            public WriterLogAdapter(TextWriter writer) { this.writer = writer; }
            public void Log(string message) { lock (writer) writer.WriteLine("[EventSource] " + message); }
        }
    }
}

namespace LaunchDarkly.EventSource
{
    public sealed class Configuration
    {
        internal Configuration(Uri uri, HttpClient? httpClient, bool preferDataAsUtf8Bytes, ILogAdapter? logAdapter)
        {
            Uri = uri;
            HttpClient = httpClient;
            PreferDataAsUtf8Bytes = preferDataAsUtf8Bytes;
            LogAdapter = logAdapter;
        }

        public Uri Uri { get; }
        public HttpClient? HttpClient { get; }
        /// <summary>
        /// This stub stores the flag but never reads it, so event data is always kept as a string;
        /// the library uses it to keep data as UTF-8 bytes where it can. Here DataUtf8Bytes encodes
        /// the string again on each access.
        /// </summary>
        public bool PreferDataAsUtf8Bytes { get; }
        public ILogAdapter? LogAdapter { get; }

        public static ConfigurationBuilder Builder(Uri uri) => new ConfigurationBuilder(uri);
    }

    public sealed class ConfigurationBuilder
    {
        readonly Uri uri;
        HttpClient? httpClient;
        bool preferDataAsUtf8Bytes;
        ILogAdapter? logAdapter;

        internal ConfigurationBuilder(Uri uri) { this.uri = uri ?? throw new ArgumentNullException(nameof(uri)); }

        public ConfigurationBuilder HttpClient(HttpClient client) { httpClient = client; return this; }
        public ConfigurationBuilder PreferDataAsUtf8Bytes(bool preferDataAsUtf8Bytes) { this.preferDataAsUtf8Bytes = preferDataAsUtf8Bytes; return this; }
        public ConfigurationBuilder LogAdapter(ILogAdapter adapter) { logAdapter = adapter; return this; }
        public Configuration Build() => new Configuration(uri, httpClient, preferDataAsUtf8Bytes, logAdapter);
    }

    public sealed class MessageEvent
    {
        public MessageEvent(string name, string data, string? lastEventId, Uri origin)
        {
            Name = name;
            Data = data;
            LastEventId = lastEventId;
            Origin = origin;
        }

        public string Name { get; }
        public string Data { get; }
        public byte[] DataUtf8Bytes => Encoding.UTF8.GetBytes(Data);
        public string? LastEventId { get; }
        public Uri Origin { get; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(MessageEvent message) { Message = message; }
        public MessageEvent Message { get; }
        public string EventName => Message.Name;
    }

    public sealed class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public sealed class EventSource : IDisposable
    {
        readonly Configuration configuration;
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        string? lastEventId;

        public EventSource(Configuration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public event EventHandler<MessageReceivedEventArgs>? MessageReceived;
        public event EventHandler<ExceptionEventArgs>? Error;

        /// <summary>
        /// In this stub StartAsync makes a single connection attempt and returns once Error has
        /// been raised. The library's EventSource instead retries with a backoff delay until it is
        /// closed. Because the stub cannot be restarted after Close or Dispose, each reconnect
        /// needs a new instance.
        /// </summary>
        public async Task StartAsync()
        {
            var client = configuration.HttpClient ?? new HttpClient();
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, configuration.Uri);
                request.Headers.Accept.ParseAdd("text/event-stream");
                if (lastEventId != null)
                    request.Headers.TryAddWithoutValidation("Last-Event-ID", lastEventId);
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                configuration.LogAdapter?.Log("Connected to " + configuration.Uri);
                using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                using var reader = new StreamReader(stream, Encoding.UTF8);
                string eventName = "message";
                var data = new StringBuilder();
                bool hasData = false;
                string? line;
                while (!cts.IsCancellationRequested && (line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                {
                    if (line.Length == 0)
                    {
                        if (hasData)
                            MessageReceived?.Invoke(this, new MessageReceivedEventArgs(new MessageEvent(eventName, data.ToString(), lastEventId, configuration.Uri)));
                        eventName = "message";
                        data.Clear();
                        hasData = false;
                        continue;
                    }
                    if (line[0] == ':')
                        continue;
                    int colon = line.IndexOf(':');
                    string field = colon < 0 ? line : line.Substring(0, colon);
                    string value = colon < 0 ? string.Empty : line.Substring(colon + 1);
                    if (value.Length > 0 && value[0] == ' ')
                        value = value.Substring(1);
                    // Only the event, data and id fields are handled. A "retry:" field, which the
                    // library uses to set its reconnect delay, falls through and is ignored, as is
                    // any other unknown field.
                    switch (field)
                    {
                        case "event": eventName = value; break;
                        case "data":
                            if (hasData) data.Append('\n');
                            data.Append(value);
                            hasData = true;
                            break;
                        case "id": if (value.IndexOf('\0') < 0) lastEventId = value; break;
                    }
                }
                if (!cts.IsCancellationRequested)
                    throw new IOException("The event stream was closed by the server.");
            }
            catch (Exception e) when (!cts.IsCancellationRequested)
            {
                configuration.LogAdapter?.Log("Error: " + e.Message);
                Error?.Invoke(this, new ExceptionEventArgs(e));
            }
            catch (OperationCanceledException)
            {
            }
        }

        public void Close() => cts.Cancel();

        public void Dispose()
        {
            cts.Cancel();
            cts.Dispose();
        }
    }
}
