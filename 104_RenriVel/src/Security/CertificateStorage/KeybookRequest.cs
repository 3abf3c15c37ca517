/*
 * Plain data holders: one pairs a certificate id with a verification id, one carries an armored
 * ASCII certificate string.
 */
using System;

namespace RenriVel.Security.CertificateStorage
{
    public class CertificateVerificationPayload
    {
        public Guid CertificateId { get; set; }

        public Guid VerificationId { get; set; }
    }

    public class KeybookRequest
    {
        public string ArmoredASCIICertificate { get; set; }
    }
}
