/*
 * Carries what a TLS certificate check saw: the host, the server certificate and the
 * SslPolicyErrors flags. BuildChain gives callers a built X509Chain to inspect when chain errors
 * were reported. Deconstruct allows positional unpacking such as var (host, cert, errors) = info.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Accounts;

public record CertificateValidationInfo
{
    public CertificateValidationInfo(string Host, X509Certificate2 Certificate, SslPolicyErrors SslPolicyErrors)
    {
        this.Host = Host;
        this.Certificate = Certificate;
        this.SslPolicyErrors = SslPolicyErrors;
    }

    public string Host { get; init; }
    public X509Certificate2 Certificate { get; init; }
    public SslPolicyErrors SslPolicyErrors { get; init; }

    /// <summary>
    /// Returns null unless the RemoteCertificateChainErrors flag is set and a certificate exists.
    /// Otherwise it builds a new chain, ignores Build's bool result, and leaves the findings in the
    /// chain's ChainStatus.
    /// </summary>
    public X509Chain BuildChain()
    {
        if (SslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateChainErrors) && Certificate != null)
        {
            X509Chain x509Chain = new X509Chain();
            x509Chain.Build(Certificate);
            return x509Chain;
        }
        return null;
    }

    public void Deconstruct(out string Host, out X509Certificate2 Certificate, out SslPolicyErrors SslPolicyErrors)
    {
        Host = this.Host;
        Certificate = this.Certificate;
        SslPolicyErrors = this.SslPolicyErrors;
    }
}
