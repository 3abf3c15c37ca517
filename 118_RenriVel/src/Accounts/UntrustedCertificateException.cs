/*
 * HttpRequestException raised for a rejected server certificate. Existing HttpRequestException
 * handlers catch it, and ValidationInfo gives the host, certificate and errors.
 */
using System;
using System.Net.Http;

namespace RenriVel.Accounts;

public class UntrustedCertificateException(string message, CertificateValidationInfo certificateValidationInfo, Exception innerException) : HttpRequestException(message, innerException)
{
    public CertificateValidationInfo ValidationInfo { get; } = certificateValidationInfo;
}
