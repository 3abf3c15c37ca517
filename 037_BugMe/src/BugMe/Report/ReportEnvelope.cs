using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BugMe.Report
{
	/// <summary>
	/// Represents an envelope for a report.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1036", Justification = "Implementation requires semantic equal, not value equal.")]
	public class ReportEnvelope
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEnvelope"/> class.
		/// </summary>
		/// <param name="reportTime">The report time.</param>
		/// <param name="userIdentifier">The user identifier.</param>
		/// <param name="machineIdentifier">The machine identifier.</param>
		public ReportEnvelope(DateTime reportTime, string userIdentifier, string machineIdentifier)
		{
			// User and machine identifiers are not checked and may be null when passed directly.
			this.ReportTime = reportTime;
			this.UserIdentifier = userIdentifier;
			this.MachineIdentifier = machineIdentifier;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEnvelope"/> class.
		/// </summary>
		/// <param name="reportTime">The report time.</param>
		/// <param name="userIdentifier">The user identifier.</param>
		/// <param name="machineIdentifier">The machine identifier.</param>
		/// <param name="contactAddress">The contact address.</param>
		/// <param name="message">The message.</param>
		public ReportEnvelope(DateTime reportTime, string userIdentifier, string machineIdentifier, string contactAddress, string message)
			: this(reportTime, userIdentifier, machineIdentifier)
		{
			// With the shorter constructor, the contact address and message stay empty strings.
			this.ContactAddress = contactAddress;
			this.Message = message;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportEnvelope"/> class.
		/// </summary>
		/// <param name="reportTime">The report time.</param>
		/// <param name="userIdentifier">The user identifier.</param>
		/// <param name="machineIdentifier">The machine identifier.</param>
		/// <param name="contactAddress">The contact address.</param>
		/// <param name="message">The message.</param>
		/// <param name="data">Additional data attached to the report.</param>
		public ReportEnvelope(DateTime reportTime, string userIdentifier, string machineIdentifier, string contactAddress, string message, IDictionary<string, string> data)
			: this(reportTime, userIdentifier, machineIdentifier, contactAddress, message)
		{
			// Copies the caller's dictionary so later edits do not reach the envelope; a null
			// argument throws here.
			this.Data = new Dictionary<string, string>(data);
		}

		/// <summary>
		/// Gets the report time.
		/// </summary>
		/// <value>The report time.</value>
		public DateTime ReportTime { get; }

		/// <summary>
		/// Gets the user identifier.
		/// </summary>
		/// <value>The user identifier.</value>
		public string UserIdentifier { get; }

		/// <summary>
		/// Gets the machine identifier.
		/// </summary>
		/// <value>The machine identifier.</value>
		public string MachineIdentifier { get; }

		/// <summary>
		/// Gets the contact address.
		/// </summary>
        public string ContactAddress { get; } = String.Empty;

		/// <summary>
		/// Gets the message.
		/// </summary>
        public string Message { get; } = String.Empty;

		/// <summary>
		/// Gets the additional data attached to the report.
		/// </summary>
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
	}
}
