#nullable enable

using RenriVel.Mail;
using RenriVel.Storage.Mail;

using RenriVel.Storage.Application;

namespace RenriVel.Filters.Sieve
{
	/// <summary>
	/// Used internally by RenriVel to filter by subject
	/// </summary>
	public enum SubjectChangeType
	{
		/// <summary>
		/// Prefix puts the added text before the existing subject, and Postfix puts it after the
		/// subject.
		/// </summary>
		Prefix,
		Postfix
	}
}
