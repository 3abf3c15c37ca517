/*
 * Three verification outcomes; zero, the default, is VerificationFailed, so unset results read as
 * failure.
 */
namespace RenriVel.Security.CertificateStorage;

public enum VerificationResult
{ 
    VerificationFailed = 0,
    VerificationCancelled = 1,
    VerificationSuccessful = 2
}
