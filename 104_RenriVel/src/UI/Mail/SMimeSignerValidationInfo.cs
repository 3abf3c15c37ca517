using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using RenriVel.Security;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Checks of one S/MIME signer: its certificate (carried by the signer, else found in the
	/// certificate store by issuer and serial number), its digest algorithm, the signing time
	/// (now when the signer gives none) and the match with the sender's address. Whether the
	/// signature itself holds is set later through SignValidated.
	/// </summary>
	public class SMimeSignerValidationInfo : SignerValidationInfo
	{
		private const string SigningTimeOid = "1.2.840.113549.1.9.5";

		public SMimeSignerValidationInfo(SignerInfo signerInfo, string senderEmail)
		{
			digestAlgorithm = AlgorithmInfo.FromOid(signerInfo.DigestAlgorithm);
			signatureTimeUtc = DateTime.UtcNow;
			foreach (CryptographicAttributeObject attribute in signerInfo.SignedAttributes)
			{
				if (attribute.Oid?.Value == SigningTimeOid && attribute.Values.Count > 0)
				{
					signatureTimeUtc = new Pkcs9SigningTime(attribute.Values[0].RawData).SigningTime.ToUniversalTime();
				}
			}

			if (signerInfo.Certificate != null)
			{
				certificate = Certificate.FromX509(signerInfo.Certificate);
			}
			else if (signerInfo.SignerIdentifier.Value is X509IssuerSerial issuerSerial)
			{
				certificate = Program.SecurityManager.FindCertificateByIssuerAndSerial(issuerSerial.IssuerName, issuerSerial.SerialNumber).FirstOrDefault();
			}

			BasicChecks(senderEmail, Program.SecurityManager, additionalCertificates: null);
		}
	}
}
