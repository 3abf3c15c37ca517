/*
 * Holds a certificate found for the sender of a signed message, whether it was accepted, and a
 * readable reason. The internal constructor forwards a ValidationError to the public one as
 * ValidationFailed, then replaces the description with that error's own text. The public
 * constructor picks the description: for ValidationFailed it takes it from a ValidationError built
 * for the error type, and for other reasons from a localized resource string.
 */
using System;

namespace RenriVel.Security;

/// <summary>
///     Contains data about found certificate related to sender of signed message.
/// </summary>
public class FoundCertificate
{
    /// <summary>
    ///     Contains reason why certificate was accepted or rejected.
    /// </summary>
    public CertificateRejectReason RejectReason { get; internal set; }

    /// <summary>
    ///     Contains found certificate.
    /// </summary>
    public Certificate Certificate { get; internal set; }

    /// <summary>
    ///     Contains type of error.
    /// </summary>
    public ValidationErrorType ValidationError { get; internal set; }

    /// <summary>
    ///     Contains localized description of error.
    /// </summary>
    public string ErrorDescription { get; internal set; }

    internal FoundCertificate(ValidationError error)
        : this(error.Certificate, CertificateRejectReason.ValidationFailed, error.Error)
    {
        // Runs after the chained constructor, so it overwrites the description built there from an
        // empty-string ValidationError with the one carried by the passed error.
        ErrorDescription = error.BareErrorDescription;
    }

    public FoundCertificate(Certificate certificate, CertificateRejectReason rejectReason,
        ValidationErrorType error)
    {
        // Null is rejected here, so the null check in IsAccepted only matters if Certificate is
        // later cleared through its internal setter.
        if (certificate == null)
            throw new ArgumentNullException(nameof(certificate));

        Certificate = certificate;
        RejectReason = rejectReason;
        ValidationError = error;

        if (rejectReason == CertificateRejectReason.ValidationFailed)
        {
            // A temporary ValidationError is built just to reuse its BareErrorDescription for this
            // error type, with an empty string as its third argument.
            var newError = new ValidationError(certificate, error, string.Empty);
            ErrorDescription = newError.BareErrorDescription;
        }
        else
        {
            // For a non-failure reason the ValidationError value is still stored above, but it
            // plays no part in the description.
            ErrorDescription = LocalizeRejectReason(RejectReason);
        }
    }

    public bool IsAccepted => Certificate != null && RejectReason == CertificateRejectReason.Accepted;

    private static string LocalizeRejectReason(CertificateRejectReason reason)
    {
        // Reasons with no mapped resource, Accepted and ValidationFailed included, give an empty
        // description.
        return reason switch
        {
            CertificateRejectReason.NoPublicKey => Resources.Security_base.NoPublicKey,
            CertificateRejectReason.NoSuitablePublicKey => Resources.Security_base.NoSuitablePublicKey,
            CertificateRejectReason.AllSuitablePublicKeysExpired => Resources.Security_base
                .AllSuitablePublicKeysExpired,
            CertificateRejectReason.NoPrivateKey => Resources.Security_base.NoPrivateKey,
            CertificateRejectReason.NoSuitablePrivateKey => Resources.Security_base.NoSuitablePrivateKey,
            CertificateRejectReason.AllSuitablePrivateKeysExpired => Resources.Security_base
                .AllSuitablePrivateKeysExpired,
            CertificateRejectReason.PrivateKeyMissingForSigning => Resources.Security_base
                .PrivateKeyMissingForSigning,
            _ => string.Empty,
        };
    }
}
