/*
 * Server side of the named-pipe interface to the running application: the base endpoint hands each
 * request's method name and optional string payload to ProcessMethod, which calls the matching
 * member of the wrapped IRenriVelApplication instance. Cases that need a payload throw
 * InvalidOperationException with ErrClientNoValidData when it is null, and cases taking several
 * values split it on '|'. Only Ping, ProcessId, GetInstanceHash and PickThemeGroup return a
 * string; every other case, and any unknown method name, returns null.
 */
using RenriVel.Interop.NamedPipe;

namespace RenriVel.Interop.RenriVelApplication;

/// <inheritdoc />
public class RenriVelApplicationServer : NamedPipeIpcServiceEndpoint<IRenriVelApplication>
{
    /// <summary>
    /// Message of the InvalidOperationException thrown when a case that needs a payload receives
    /// null.
    /// </summary>
    private const string ErrClientNoValidData = "Client did not send valid data";

    /// <seealso cref="NamedPipeIpcServiceEndpoint{TConcrete}(string, TConcrete, Action{string}?)" />
    public RenriVelApplicationServer(string pipeName, IRenriVelApplication instance, Action<string>? logger = null) : base(pipeName, instance, logger)
    {
    }

    /// <inheritdoc />
    protected override async Task<string> ProcessMethod(string method, string? data)
    {
        // Dispatches on the method name sent by the client. Each case must stay in step with the
        // IRenriVelApplication member of the same name, since nameof ties the wire name to the
        // interface.
        switch (method)
        {
            case nameof(IRenriVelApplication.Ping):
                return Instance.Ping();
            case nameof(IRenriVelApplication.MapiSendMail):
                // Only null is rejected; an empty string is forwarded unchanged.
                Instance.MapiSendMail(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.Activate):
                Instance.Activate();
                return null;
            case nameof(IRenriVelApplication.NewEvent):
                Instance.NewEvent();
                return null;
            case nameof(IRenriVelApplication.NewMessage):
                Instance.NewMessage(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.NewContact):
                Instance.NewContact();
                return null;
            case nameof(IRenriVelApplication.NewFormMain):
                // The payload must be a UIElement member name or number; Enum.Parse here is
                // case-sensitive and throws ArgumentException for anything else, including an
                // empty string.
                Instance.NewFormMain(Enum.Parse<UIElement>(data ?? throw new InvalidOperationException(ErrClientNoValidData)));
                return null;
            case nameof(IRenriVelApplication.NewTask):
                Instance.NewTask();
                return null;
            case nameof(IRenriVelApplication.NewNote):
                Instance.NewNote();
                return null;
            case nameof(IRenriVelApplication.OpenFile):
                Instance.OpenFile(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.OpenFiles):
                // Example: "a.txt|b.txt" becomes two paths, and a payload without '|' becomes a
                // one-element array.
                Instance.OpenFiles(data?.Split('|') ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.OpenMessage):
                Instance.OpenMessage(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.OpenUrl):
                Instance.OpenUrl(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.OpenItem):
                Instance.OpenItem(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.NewChatMessage):
                Instance.NewChatMessage();
                return null;
            case nameof(IRenriVelApplication.Subscribe):
                Instance.Subscribe(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.OpenCustomUrl):
                Instance.OpenCustomUrl(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.ProcessId):
                // The integer result is sent back as its decimal string, since ProcessMethod
                // returns strings only.
                return Instance.ProcessId().ToString();
            case nameof(IRenriVelApplication.GetInstanceHash):
                return Instance.GetInstanceHash();
            case nameof(IRenriVelApplication.ProcessToastNotification):
                Instance.ProcessToastNotification(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.ApplyTheme):
                Instance.ApplyTheme(data ?? throw new InvalidOperationException(ErrClientNoValidData));
                return null;
            case nameof(IRenriVelApplication.PickThemeGroup):
                // The only awaited case: the reply is produced when the task completes, and
                // ConfigureAwait(false) lets the continuation run on any thread.
                return await Instance.PickThemeGroup().ConfigureAwait(false);

            case nameof(IRenriVelApplication.Import):
                // Example: "x|y" passes x as the first argument and y as the second.
                var importArgs = data?.Split('|') ?? throw new InvalidOperationException(ErrClientNoValidData);
                Instance.Import(importArgs[0], importArgs[1]);
                return null;
            case nameof(IRenriVelApplication.StartBackup):
                Instance.StartBackup();
                return null;

            // Unknown method names are answered with null rather than an exception.
            default:
                return null;
        }
    }
}
