/*
 * Three public key verification outcomes; the default value zero is SentVerificationMail.
 */
namespace RenriVel.Security.CertificateStorage.Keybook;

public enum VerifyPublicKeyResult
{ 
    SentVerificationMail = 0,
    AlreadyVerified = 1,
    Failed = 2
}
