/*
 * Plain mutable holder for a bug report: every string property starts as an empty string rather
 * than null, and IsSilent starts as false.
 */
using RenriVel.ErrorReporter;
using System;

namespace BugMe.Report
{
	public class BugReportDto
	{
		public string Subject { get; set; } = string.Empty;
        public string Guid { get; set; } = string.Empty;
        public string HwGuid { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;
		public string Email { get; set; } = string.Empty;
		public bool IsSilent { get; set; }
		public string MachineName { get; set; } = string.Empty;
		public string ErrorMessage { get; set; } = string.Empty;
	}
}
