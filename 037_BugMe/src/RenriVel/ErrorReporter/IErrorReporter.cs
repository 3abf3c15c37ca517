namespace RenriVel.ErrorReporter
{
    /// <summary>
    /// Chooses whether an error is shown to the user in a form or reported without one.
    /// </summary>
    public enum ReporterMode
    {
        ShowForm,
        Silent,

        // Names the callers use: the ones that show the error form, and the ones reported without it.
        Show = ShowForm,
        Manual = ShowForm,
        BugTracker = ShowForm,
        FatalCrash = ShowForm,
        Startup = ShowForm,
        InStartup = ShowForm,
        Automatic = Silent,
        Background = Silent,
        Unattended = Silent,
        Memory = Silent,
        Log = Silent,
    }

    public interface IErrorReporterFactory
    {
        IErrorReporter Create();
    }

    public interface IErrorReporterUI
    {
        /// <summary>
        /// The email argument and the returned result carry the user's choices from the dialog back
        /// to the caller.
        /// </summary>
        ErrorFormResult ShowErrorForm(string message, bool showRestart, string email);
        void ShowCouldNotSendReportMessage(string error, string filename);
        void ShowFailedCreatingErrorFileMessage(string message);
    }
}
