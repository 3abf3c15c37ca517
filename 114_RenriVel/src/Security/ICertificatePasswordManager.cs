/*
 * Reads and stores the password tied to a given certificate.
 */
namespace RenriVel.Security
{
	public interface ICertificatePasswordManager
	{
		string GetPassword(Certificate certificate);

		void SetPassword(Certificate certificate, string value);
	}
}
