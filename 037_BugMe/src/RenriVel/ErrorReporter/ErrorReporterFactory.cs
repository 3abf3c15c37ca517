using System;

namespace RenriVel.ErrorReporter
{
    /// <summary>
    /// Makes error reporters for the program: each one shows ErrorReporterUI and sends to the
    /// configured bug-report address.
    /// </summary>
    public class ErrorReporterFactory : IErrorReporterFactory
    {
        private readonly string brandName;
        private readonly string productVersion;
        private readonly string bugReportingUrl;
        private readonly string applicationGuid;
        private readonly string hwGuid;
        private readonly Type reflectedType;
        private readonly string defaultEmailAddress;
        private readonly IErrorReporterUI reporterUI;

        public ErrorReporterFactory(string brandName, string productVersion, string bugReportingUrl,
            string applicationGuid, string hwGuid, Type reflectedType, string defaultEmailAddress,
            IErrorReporterUI reporterUI = null)
        {
            this.brandName = brandName;
            this.productVersion = productVersion;
            this.bugReportingUrl = bugReportingUrl;
            this.applicationGuid = applicationGuid;
            this.hwGuid = hwGuid;
            this.reflectedType = reflectedType;
            this.defaultEmailAddress = defaultEmailAddress;
            this.reporterUI = reporterUI ?? new ErrorReporterUI(brandName);
        }

        public IErrorReporter Create()
        {
            return new global::RenriVel.ErrorReporter.ErrorReporter(this.brandName, this.productVersion, this.bugReportingUrl, this.applicationGuid,
                this.hwGuid, this.reflectedType, this.reporterUI, this.defaultEmailAddress);
        }
    }
}
