// Plain stand-in: the GSSAPI session runs on the Windows security packages (SSPI: Kerberos, NTLM),
// which this platform (net48 under Mono, Linux) does not have. Every step of the exchange fails
// with a Win32Exception, which GssapiMechanism reports as a SaslException.
namespace RenriVel.Authentication.Mechanisms.Gssapi {
	using System.ComponentModel;

	/// <summary>
	/// A client security context for one target ("service/host"); a stand-in without SSPI.
	/// </summary>
	sealed class GssapiSession {
		const int SEC_E_SECPKG_NOT_FOUND = unchecked ((int) 0x80090305);

		readonly string targetName;
		string packageName;

		public GssapiSession (string targetName)
		{
			this.targetName = targetName;
		}

		/// <summary>Uses the signed-in user's credentials.</summary>
		public void AcquireCredentials (string packageName)
		{
			this.packageName = packageName;
		}

		/// <summary>Uses the given user's credentials.</summary>
		public void AcquireCredentials (string packageName, string userName, string domain, string password)
		{
			this.packageName = packageName;
		}

		public byte[] InitializeClient (byte[] input, out bool completed)
		{
			completed = false;
			throw new Win32Exception (SEC_E_SECPKG_NOT_FOUND, "The " + packageName + " security package is not available for " + targetName + ".");
		}

		public byte[] DecryptMessage (byte[] input)
		{
			throw new Win32Exception (SEC_E_SECPKG_NOT_FOUND);
		}

		public byte[] EncryptMessage (byte[] input)
		{
			throw new Win32Exception (SEC_E_SECPKG_NOT_FOUND);
		}
	}
}
