/*
 * Declares the reporter display modes, a factory producing IErrorReporter instances, and the user
 * interface operations for showing the error form and failure messages.
 */
namespace RenriVel.ErrorReporter
{
    public enum ReporterMode
    {
        ShowForm,
        Silent,

    }

    public interface IErrorReporterFactory
    {
        IErrorReporter Create();
    }

    public interface IErrorReporterUI
    {
        ErrorFormResult ShowErrorForm(string message, bool showRestart, string email);
        void ShowCouldNotSendReportMessage(string error, string filename);
        void ShowFailedCreatingErrorFileMessage(string message);
    }
}
