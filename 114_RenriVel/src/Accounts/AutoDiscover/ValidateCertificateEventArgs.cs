/*
 * Carries a certificate's validation details to an event handler, which sets IsValid to give its
 * verdict; IsValid starts false.
 */
#nullable enable
using System;

using RenriVel.Protocols;

namespace RenriVel.Accounts.AutoDiscover
{
    public class ValidateCertificateEventArgs : EventArgs
    {
        public CertificateValidationInfo ValidationInfo { get; }

        public bool IsValid { get; set; }

        public ValidateCertificateEventArgs(CertificateValidationInfo certificateValidationInfo)
        {
            ValidationInfo = certificateValidationInfo;
        }
    }
}
