namespace RenriVel.Security
{
	using System;
	using System.Linq;

	/// <summary>
	/// Email-Certificate pair interface.
	/// </summary>
	/// <remarks>
	/// Certificates contain associations with email addresses. Emails are associated with certificates
	/// also from subject can field. Each e-mail-certificate pair has priority of usage.
	/// 
	/// Priorities of usage can be:
	///		1. Having mail match in subject
	///		2. Is not expired
	///		4. Was used recently 
	/// </remarks>
	public interface ICertificateEmailPair
	{
		/// <summary>
		/// Gets email address that is associated with certificate.
		/// </summary>
		string Email { get; }

		/// <summary>
		/// Gets or sets UTC date and time of certificate-email pair update.
		/// </summary>
		DateTime Updated { get; set; }

		/// <summary>
		/// Gets certificate usage priority associated with particular e-mail.
		/// </summary>
		CertificateEmailPairPriorities Priority { get; set; }

		/// <summary>
		/// Determines, whether certificate-email pairs differ only by update date.
		/// </summary>
		/// <param name="pair"></param>
		/// <returns></returns>
		bool DiffersOnlyByUpdate(ICertificateEmailPair pair);
	}
}
