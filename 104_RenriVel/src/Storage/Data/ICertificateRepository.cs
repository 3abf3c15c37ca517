using System.Collections.Generic;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Security.Cryptography.X509Certificates;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Provides a repository for storing and retrieving X509-keys and certificates.
	/// </summary>
	public interface ICertificateRepository : IRepository<ICertificateRepositoryItem>
	{
		#region Private methods

		/// <summary>
		/// Stores the certificate's email pairs and appends the added ones to targetList, the
		/// parent's EmailPairs list.
		/// </summary>
		IEnumerable<CertificateEmailPair> AddEmailPairs(ICertificateRepositoryItem parentItem, IEnumerable<CertificateEmailPair> items, List<CertificateEmailPair> targetList);

		/// <summary>
		/// Reads the stored email pairs of the certificate.
		/// </summary>
		List<CertificateEmailPair> LoadEmailPairs(ICertificateRepositoryItem parentItem);

		/// <summary>
		/// Writes only the named properties of each pair back to storage.
		/// </summary>
		void ModifyEmailPairs(ICertificateRepositoryItem parentItem, IEnumerable<CertificateEmailPair> items, IEnumerable<string> propertyNames);

		#endregion

		#region Search methods

		/// <summary>
		/// Searches for certificates that are associated with an email address.
		/// </summary>
		/// <param name="email">The email address to search for.</param>
		/// <returns>An enumerable set of <see cref="ICertificateRepositoryItem"/> instances.</returns>
		IEnumerable<ICertificateRepositoryItem> FindCertificatesByEmail(string email);

		#endregion
	}
}
