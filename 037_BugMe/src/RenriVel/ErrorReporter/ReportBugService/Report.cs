using System;

namespace RenriVel.ErrorReporter.ReportBugService
{
    /// <summary>
    /// Stand-in for the maker's bug-report web service, which cannot be reached from here: every
    /// send fails, so the reporter falls back to storing the report in a local file for the user.
    /// </summary>
    public class Report : IReportBugService
    {
        public string Url { get; set; }

        public void ReportBug4(string subject, string applicationGuid, string hwGuid, string userDescription, string email,
            string machineName, string errorMessage, byte[] attachedMessage, bool automatic)
        {
            throw new InvalidOperationException("The bug report service is not available.");
        }
    }
}
