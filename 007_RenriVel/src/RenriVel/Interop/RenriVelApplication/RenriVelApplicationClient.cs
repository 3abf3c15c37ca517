/*
 * Implements IRenriVelApplication as a pipe client. Each method sends its own name as the method
 * and packs its arguments into one data string. ConnectToPreviousInstance derives the pipe name
 * from the database location and returns a client only when that pipe exists. Every call but
 * PickThemeGroup goes through Call, which bounds the request with a timeout on the cancellation
 * source whose token the base client received.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Interop.NamedPipe;

namespace RenriVel.Interop.RenriVelApplication
{
    /// <summary>
    /// Forwards each IRenriVelApplication call over the pipe of the program that runs on a database
    /// location, to the RenriVelApplicationServer there.
    /// </summary>
    public class RenriVelApplicationClient : NamedPipeIpcClient, IRenriVelApplication
    {
        /// <summary>
        /// Each call waits at most this long for the running program.
        /// </summary>
        private const int CallTimeoutMs = 10000;

        /// <summary>
        /// Its token is given to the base client at construction; Call arms and disarms it around
        /// each request.
        /// </summary>
        private readonly CancellationTokenSource? cancellation;

        private RenriVelApplicationClient(string pipeName, CancellationTokenSource cancellation)
            : base(pipeName, cancellation.Token)
        {
            this.cancellation = cancellation;
        }

        /// <summary>
        /// Null when no program answers for that database location.
        /// </summary>
        public static IRenriVelApplication? ConnectToPreviousInstance(string dbLocation)
        {
            string pipeName = new InterProcessIdProvider("RenriVel", dbLocation).ApplicationPipeName;
            if (!Exists(pipeName))
            {
                return null;
            }

            var cts = new CancellationTokenSource();
            return new RenriVelApplicationClient(pipeName, cts);
        }

        private string? Call(string method, string? data = null)
        {
            // Arms the timeout: the token cancels if Invoke has not returned within 10 seconds.
            this.cancellation!.CancelAfter(CallTimeoutMs);
            try
            {
                return this.Invoke(method, data);
            }
            finally
            {
                // Disarms the timer in finally, so the token does not fire while the client sits
                // idle between calls.
                this.cancellation.CancelAfter(Timeout.Infinite);
            }
        }

        public string Ping() => this.Call(nameof(Ping)) ?? string.Empty;
        /// <summary>
        /// A null reply counts as 0; int.Parse throws on a reply that is not a number.
        /// </summary>
        public int ProcessId() => int.Parse(this.Call(nameof(ProcessId)) ?? "0");
        public string GetInstanceHash() => this.Call(nameof(GetInstanceHash)) ?? string.Empty;
        public void Activate() => this.Call(nameof(Activate));
        public void MapiSendMail(string filename) => this.Call(nameof(MapiSendMail), filename);
        public void NewEvent() => this.Call(nameof(NewEvent));
        public void NewMessage(string mailto) => this.Call(nameof(NewMessage), mailto);
        public void NewContact() => this.Call(nameof(NewContact));
        /// <summary>
        /// The view travels by its enum name, e.g. UIElement.Calendar is sent as "Calendar".
        /// </summary>
        public void NewFormMain(UIElement uiElement) => this.Call(nameof(NewFormMain), uiElement.ToString());
        public void NewTask() => this.Call(nameof(NewTask));
        public void NewNote() => this.Call(nameof(NewNote));
        public void NewChatMessage() => this.Call(nameof(NewChatMessage));
        public void OpenFile(string filename) => this.Call(nameof(OpenFile), filename);
        /// <summary>
        /// The names are joined with "|", e.g. {"a.eml", "b.eml"} becomes "a.eml|b.eml".
        /// </summary>
        public void OpenFiles(string[] filenames) => this.Call(nameof(OpenFiles), string.Join("|", filenames));
        public void OpenMessage(string filename) => this.Call(nameof(OpenMessage), filename);
        public void OpenUrl(string uriString) => this.Call(nameof(OpenUrl), uriString);
        public void OpenItem(string id) => this.Call(nameof(OpenItem), id);
        public void Subscribe(string url) => this.Call(nameof(Subscribe), url);
        public void OpenCustomUrl(string url) => this.Call(nameof(OpenCustomUrl), url);
        public void ProcessToastNotification(string args) => this.Call(nameof(ProcessToastNotification), args);
        public void ApplyTheme(string themeFile) => this.Call(nameof(ApplyTheme), themeFile);
        /// <summary>
        /// Calls Invoke directly on a thread-pool task, so no timeout is armed for this call; a
        /// null reply becomes an empty string.
        /// </summary>
        public Task<string> PickThemeGroup() => Task.Run(() => this.Invoke(nameof(PickThemeGroup)) ?? string.Empty);
        /// <summary>
        /// File and folder share one data string, separated by "|".
        /// </summary>
        public void Import(string file, string folder) => this.Call(nameof(Import), file + "|" + folder);
        public void StartBackup() => this.Call(nameof(StartBackup));

        /// <summary>
        /// Only the cancellation source is disposed here.
        /// </summary>
        public void Dispose()
        {
            this.cancellation?.Dispose();
        }
    }
}
