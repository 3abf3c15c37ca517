/*
 * Starts a RenriVelApplicationServer on the pipe name InterProcessIdProvider derives from a
 * temporary database location, then connects as a second start would and calls through the client.
 * RunningApp answers queries with fixed values and logs each command, so the test can compare the
 * commands that arrived, in order, and see how a thrown exception reaches the caller.
 */
using RenriVel.Interop;
using RenriVel.Interop.NamedPipe;
using RenriVel.Interop.RenriVelApplication;
using Xunit;

namespace RenriVel.Tests;

// Job U5: a second start of the program hands its request over the named pipe of the running one.
public class ApplicationIpcTests
{
    sealed class RunningApp : IRenriVelApplication
    {
        /// <summary>
        /// Calls is locked on itself because the server calls these methods from its listening
        /// task, not from the test thread.
        /// </summary>
        public readonly List<string> Calls = new();
        void Log(string call) { lock (Calls) Calls.Add(call); }
        public string Ping() => "pong";
        public int ProcessId() => 4242;
        public string GetInstanceHash() => "hash";
        public void Activate() => Log("Activate");
        public void MapiSendMail(string filename) => Log("MapiSendMail " + filename);
        public void NewEvent() => Log("NewEvent");
        /// <summary>
        /// NewMessage throws instead of logging, so the test can check the exception reaches the
        /// client as a NamedPipeIpcException carrying its type and message.
        /// </summary>
        public void NewMessage(string mailto) => throw new ArgumentException("bad mailto " + mailto);
        public void NewContact() => Log("NewContact");
        public void NewFormMain(UIElement uiElement) => Log("NewFormMain " + uiElement);
        public void NewTask() => Log("NewTask");
        public void NewNote() => Log("NewNote");
        public void NewChatMessage() => Log("NewChatMessage");
        public void OpenFile(string filename) => Log("OpenFile " + filename);
        public void OpenFiles(string[] filenames) => Log("OpenFiles " + string.Join(",", filenames));
        public void OpenMessage(string filename) => Log("OpenMessage " + filename);
        public void OpenUrl(string uriString) => Log("OpenUrl " + uriString);
        public void OpenItem(string id) => Log("OpenItem " + id);
        public void Subscribe(string url) => Log("Subscribe " + url);
        public void OpenCustomUrl(string url) => Log("OpenCustomUrl " + url);
        public void ProcessToastNotification(string args) => Log("Toast " + args);
        public void ApplyTheme(string themeFile) => Log("ApplyTheme " + themeFile);
        public Task<string> PickThemeGroup() => Task.FromResult("Dark");
        public void Import(string file, string folder) => Log("Import " + file + " into " + folder);
        public void StartBackup() => Log("StartBackup");
        public void Dispose() { }
    }

    [Fact]
    public void SecondStartReachesTheRunningProgramOfItsDatabaseLocation()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-ipc-" + Guid.NewGuid().ToString("N"));
        var app = new RunningApp();
        using var stop = new CancellationTokenSource();
        var server = new RenriVelApplicationServer(new InterProcessIdProvider("RenriVel", location).ApplicationPipeName, app);
        var listening = server.ListenAsync(stop.Token);
        try
        {
            // A different location gives a different pipe name, so no instance is found and null
            // comes back.
            Assert.Null(RenriVelApplicationClient.ConnectToPreviousInstance(location + "-other"));

            // A trailing directory separator still reaches this server, so the location must be
            // matched regardless of a final separator.
            using var client = RenriVelApplicationClient.ConnectToPreviousInstance(location + Path.DirectorySeparatorChar);
            Assert.NotNull(client);
            Assert.Equal("pong", client!.Ping());
            Assert.Equal(4242, client.ProcessId());
            Assert.Equal("Dark", client.PickThemeGroup().Result);

            client.NewFormMain(UIElement.Calendar);
            client.OpenFiles(new[] { "/tmp/a b.eml", "/tmp/c.ics" });
            client.Import("/tmp/x.mbox", "Inbox/Old");
            // The encoded %0A must arrive unchanged, as the expected log entry shows.
            client.OpenUrl("mailto:anna@example.com?subject=Line1%0ALine2");
            var error = Assert.Throws<NamedPipeIpcException>(() => client.NewMessage("x"));
            Assert.Contains("System.ArgumentException: bad mailto x", error.Message);

            // The failed NewMessage and the query calls (Ping, ProcessId, PickThemeGroup) leave no
            // entry, so only the four commands appear.
            Assert.Equal(new[]
            {
                "NewFormMain Calendar", "OpenFiles /tmp/a b.eml,/tmp/c.ics", "Import /tmp/x.mbox into Inbox/Old",
                "OpenUrl mailto:anna@example.com?subject=Line1%0ALine2",
            }, app.Calls);
        }
        finally
        {
            // Cancelling ends ListenAsync; the wait is capped at 2000 ms so a server that ignores
            // cancellation cannot hang the test run.
            stop.Cancel();
            listening.Wait(2000);
        }
    }
}
