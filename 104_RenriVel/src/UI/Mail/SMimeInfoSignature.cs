/*
 * Records the S/MIME signers of a message against its sender address, then folds their validation
 * results into one error flag. SetSignature must run first: it stores the SignedCms, adds one
 * validation entry per signer and registers every certificate embedded in the message with the
 * security manager. SignatureCertificatesValidate then walks those entries. A signature exception
 * clears the stored SignedCms, so later validation returns at once.
 */
using RenriVel.Mail;
using RenriVel.Security;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.UI.Mail
{
    public class SMimeInfoSignature : SignatureInfo
    {
        private Certificate signEmailMatchingCertificate;
        private SignedCms signedCms;

        public SMimeInfoSignature(MailAddress fromAddress) : base(fromAddress)
        {
        }

        public X509Certificate2Collection SetSignature(SignedCms signedCms)
        {
            this.signedCms = signedCms;
            // A null sender address becomes an empty string before signers are matched against it.
            string address = FromAddress.Address ?? string.Empty;
            X509Certificate2Collection unresolvedCertificates = new X509Certificate2Collection();
            if (signedCms != null)
            {
                foreach (SignerInfo info in signedCms.SignerInfos)
                {
                    SMimeSignerValidationInfo validationInfo = new SMimeSignerValidationInfo(info, address);
                    // Returns to the caller the certificates whose SignerInfo carries none but
                    // which the validation entry still resolved.
                    if (info.Certificate == null && validationInfo.Certificate != null)
                    {
                        unresolvedCertificates.Add(validationInfo.Certificate.X509Certificate);
                    }
                    signerValidationInfos.Add(validationInfo);
                }

                foreach (X509Certificate2 signingCretificate in signedCms.Certificates)
                {
                    Program.SecurityManager.AddCertificate(Certificate.FromX509(signingCretificate));
                }
            }
            return unresolvedCertificates;
        }

        public override void SetSignatureException(System.Exception e)
        {
            signedCms = null;
            base.SetSignatureException(e);
        }

        public void SignatureCertificatesValidate()
        {
            checkAndPairSignatureCertificates();
        }

        private void checkAndPairSignatureCertificates()
        {
            if (signedCms == null)
            {
                return;
            }
            
            foreach (SignerValidationInfo signerInfo in signerValidationInfos)
            {
                // Each signer takes the message-wide SignValidated state.
                signerInfo.SignValidated = SignValidated;

                if (signerInfo.MatchesEmail)
                {
                    // If several signers match the sender, the last one in SignerInfos order is
                    // kept.
                    signEmailMatchingCertificate = signerInfo.Certificate;
                }

                if (signerInfo.HasCertificateError || signerInfo.HasTimeError ||
                    signerInfo.HasSignValidationError)
                {
                    HasValidationError = true;
                }
            }

            // With no signer matching the sender, including when there are no signers, the
            // signature counts as failed even if every signer passed.
            if (signEmailMatchingCertificate == null)
            {
                HasValidationError = true;
            }
        }
    }
}
