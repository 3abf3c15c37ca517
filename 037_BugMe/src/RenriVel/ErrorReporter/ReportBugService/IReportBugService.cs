namespace RenriVel.ErrorReporter.ReportBugService
{
    /// <summary>
    /// The bug-report web service the reporter sends to.
    /// </summary>
    public interface IReportBugService
    {
        string Url { get; set; }

        void ReportBug4(string subject, string applicationGuid, string hwGuid, string userDescription, string email,
            string machineName, string errorMessage, byte[] attachedMessage, bool automatic);
    }
}
