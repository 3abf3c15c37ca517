using RenriVel.ErrorReporter;
using System.ComponentModel;
using System.Diagnostics;

namespace RenriVel.SkypeInterop;

/// <summary>
/// Starts chats and calls by opening skype: and tel: URLs through the shell, leaving handling to
/// whichever app is registered.
/// </summary>
public static class SkypeListener
{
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
