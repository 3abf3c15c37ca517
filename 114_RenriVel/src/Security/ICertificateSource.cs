/*
 * Supplies the certificates found for an e-mail address.
 */
using System.Collections.Generic;

namespace RenriVel.Security
{
	public interface ICertificateSource
	{
		IEnumerable<Certificate> FindCertificatesByEmail(string email);
	}
}
