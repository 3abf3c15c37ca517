/*
 * Master password service: protection status, a change event, and string encryption and
 * decryption, optionally with an explicit password.
 */
namespace RenriVel.Security
{
	public interface IMasterPasswordManager
	{
		bool IsStartupPasswordProtected { get; }

		event MasterPasswordChangedEvent MasterPasswordChanged;

		string Encrypt(string plainText);

		string Decrypt(string cipherText);
		string Decrypt(string cipherText, string passwordToUse);
	}
}
