using RenriVel.ErrorReporter;
using System.ComponentModel;
using System.Diagnostics;
using NSkype;
using NSkype.Connector;

namespace RenriVel.SkypeInterop;

/// <summary>
/// Starts chats and calls by opening skype: and tel: URLs through the shell, leaving handling to
/// whichever app is registered. Its instance listens to the Skype desktop client through NSkype,
/// for the friends list and the call and chat history of a Skype name.
/// </summary>
public sealed class SkypeListener
{
    private readonly Skype? skype;
    private volatile bool attached;

    /// <summary>The listener of the program; it asks the Skype client to let it in when first used.</summary>
    public static SkypeListener Instance { get; } = new SkypeListener();

    private SkypeListener()
    {
        try
        {
            skype = new Skype(Application.ProductName);
            skype.ConnectorStatusChanged += (sender, e) => attached = e.Status == ConnectorStatus.Attached;
            skype.Attach();
        }
        catch (NotImplementedException)
        {
            // NSkype reaches the Skype client on Windows only; elsewhere the listener stays detached.
            skype = null;
        }
    }

    /// <summary>Whether the Skype client has let the program in.</summary>
    public bool Attached => attached;

    public IEnumerable<User> GetFriends() => skype!.Friends;

    public List<Call> GetCalls(string skypeName) => skype!.GetUser(skypeName).Calls.ToList();

    public List<ChatMessage> GetChatMessages(string skypeName) => skype!.GetUser(skypeName).Messages.ToList();

    #region Public Enums

    public enum CallType { User, Number };

    #endregion

    #region Public Methods

    public static void OpenChatWindow(string user)
    {
        OpenUrl("skype:" + user + "?chat");
    }

    public static void StartCall(string user, CallType type)
    {
        if (type == CallType.User)
        {
            OpenUrl("skype:" + user);
        }
        else
        {
            OpenUrl("tel:" + user);
        }
    }

    #endregion

    #region Privates Methods

    private static void OpenUrl(string url)
    {
        try
        {
            // Quotes are removed before wrapping the URL in quotes, so a value cannot end the
            // argument early.
            Process.Start(new ProcessStartInfo("explorer.exe", "\"" + url.Replace("\"", string.Empty) + "\""));
        }
        catch (InvalidOperationException ex)
        {
            Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
        }
        catch (Win32Exception ex)
        {
            Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
        }
    }

    #endregion
}
