/*
 * Signature details of a mail: sender address, per-signer validation results, a MIME-level error
 * flag and readable signer names.
 */
using System.Collections.Generic;
using RenriVel.Mail;

namespace RenriVel.UI.Mail;

public interface ISignatureInfo
{
    MailAddress FromAddress { get; }
    
    IReadOnlyList<SignerValidationInfo> SignerValidationInfos { get; }
    
    /// <summary>
    /// MIME-level signature verification failed.
    /// </summary>
    bool HasSignatureError { get; }
    string GetFriendlySigners();
}
