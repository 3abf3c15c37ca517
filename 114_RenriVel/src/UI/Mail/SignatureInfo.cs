/*
 * Collects the outcome of checking one PGP signature on a mail: the sender address it is compared
 * with, one SignerValidationInfo per signer or failure, and two summary flags. A signature counts
 * as good only when verification ran and HasValidationError has been cleared.
 */
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Mail
{
	public class SignatureInfo : ISignatureInfo
	{
		protected List<SignerValidationInfo> signerValidationInfos;
		protected List<Certificate> newCertificates;

		/// <summary>
		/// Starts as true, so a SignatureInfo whose verification never completed reports an error.
		/// </summary>
		public bool HasValidationError { get; set; } = true;

		public SignatureInfo(MailAddress fromAddress)
		{
			FromAddress = fromAddress;
			signerValidationInfos = new List<SignerValidationInfo>();
			newCertificates = new List<Certificate>();
		}

		public MailAddress FromAddress { get; protected set; }

		public bool HasSignatureError => !SignValidated || HasValidationError;

		public IReadOnlyList<Certificate> NewCertificates => newCertificates.AsReadOnly();
		public IReadOnlyList<SignerValidationInfo> SignerValidationInfos => signerValidationInfos.AsReadOnly();

		public string GetFriendlySigners()
		{
			// Joins the certificate names with ", ", skipping failure entries that have no
			// certificate. For example, signers A and B plus one failure entry give "A, B".
			var signers = StringBuilderCache.Acquire(16);
			foreach (var info in signerValidationInfos)
			{
				if (info.Certificate != null)
				{
					if (signers.Length > 0)
					{
						signers.Append(", ");
					}
					signers.Append(info.Certificate.FriendlySubjectName);
				}
			}
			return StringBuilderCache.GetStringAndRelease(signers);
		}

		public virtual void SetSignatureException(Exception e)
		{
			// Adds an entry that carries only the message, so a failed check still appears in
			// SignerValidationInfos.
			signerValidationInfos.Add(new SignerValidationInfo(e.Message ?? Security_base.UnknownError));
		}

		internal void AddSignerInfo(SignerValidationInfo info)
		{
			signerValidationInfos.Add(info);
		}

		public bool SignValidated { get; set; }
	}
}
