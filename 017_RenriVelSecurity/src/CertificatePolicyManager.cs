/*
 * Decides whether a TLS server certificate that failed validation should still be accepted.
 * ValidateServerCertificate maps each SSL policy error to CheckValidationResult. That method
 * builds a key from the certificate hash and a SHA-1 hash of the host name, and checks saved
 * policies first, then answers already given in this session. For a partial chain, it then tries a
 * rebuild against caller-supplied roots. Only after that does it ask the subclass through
 * AcceptCertificate, unless noUi is set. Answers are cached for the session, and permanent ones
 * are written to settings.
 */
using RenriVel.Settings;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace RenriVel.Security
{
    public abstract class CertificatePolicyManager(Settings.Settings settings, bool ignoreUnknownRevocationStatus)
    {
        private readonly Settings.Settings settings = settings;
        /// <summary>
        /// Keys look like "&lt;certificate hash&gt;_&lt;host hash&gt;". Entries last as long as
        /// this instance and are never removed.
        /// </summary>
        Dictionary<string /*Certificate hash and host*/, bool> perSessionPolicy = new();

        /// <summary>
        /// When true, a chain entry reporting only RevocationStatusUnknown is skipped instead of
        /// being checked.
        /// </summary>
        private readonly bool ignoreUnknownRevocationStatus = ignoreUnknownRevocationStatus;

        /// <summary>
        /// Subclasses present the problem and return the decision plus whether it should be
        /// remembered beyond this session.
        /// </summary>
        protected abstract (bool accept, bool permanent) AcceptCertificate(X509Certificate certificate, X509Certificate2 certificate2, X509Chain chain, string host, string certificateError, CancellationToken cancellationToken);

        public bool ValidateServerCertificate(string host, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors, IReadOnlyList<X509Certificate> trustedRoots, CancellationToken cancellationToken, bool noUi = false)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            // These two errors are handled first and decide the result alone; if both are set, the
            // not-available message is the one passed on. No trusted roots are passed, so the
            // chain rebuild is not attempted for them.
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
                return CheckValidationResult(cancellationToken, certificate, chain, [], host, Resources.Security_base.CertificateNotAvailable, noUi);

            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
                return CheckValidationResult(cancellationToken, certificate, chain, [], host, Resources.Security_base.CertificateNameMismatch, noUi);

            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                // Each failing status is checked in turn, and the first rejection stops the loop.
                // Because the first answer is cached under the same key, later statuses for the
                // same certificate and host reuse it instead of asking again.
                foreach (X509ChainStatus chainStatus in chain?.ChainStatus ?? [])
                {
                    if (chainStatus.Status == X509ChainStatusFlags.RevocationStatusUnknown && ignoreUnknownRevocationStatus)
                        continue; // Do nothing: ignoring this status

                    if (chainStatus.Status != X509ChainStatusFlags.NoError &&
                        !CheckValidationResult(cancellationToken, certificate, chain, trustedRoots, host, chainStatus.StatusInformation, noUi))
                        return false;
                }
            }

            // Also reached when chain errors were flagged but the chain is null or has no
            // statuses.
            return true;
        }

        private bool CheckValidationResult(
            CancellationToken cancellationToken, X509Certificate certificate, X509Chain chain, IReadOnlyList<X509Certificate> trustedRoots,
            string host, string certificateError, bool noUi)
        {
            X509Certificate2 certificate2 = certificate as X509Certificate2;

            // SHA-1 gives 20 bytes, so after removing the dashes the host part of the key is 40
            // hex characters. A null certificate leaves the key as "_" followed by that host hash.
            byte[] hostHash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(host));
            string hostHashString = BitConverter.ToString(hostHash).Replace("-", "");

            string name = (certificate != null ? certificate.GetCertHashString() : "") + "_" + hostHashString;

            // A saved setting takes priority over the session cache and over asking again.
            if (settings.TryGetCertificatePolicy(name, out bool accept))
                return accept;

            if (perSessionPolicy.TryGetValue(name, out accept))
                return accept;

            // A rebuild is tried only for partial chains, and only when the certificate is an
            // X509Certificate2 that Build can accept.
            if (certificate2 != null && chain != null && chain.ChainStatus.Length != 0 && chain.ChainStatus.Any(cs => cs.Status == X509ChainStatusFlags.PartialChain))
            {
                if (trustedRoots != null && trustedRoots.Count > 0)
                {
                    foreach (var root in trustedRoots)
                    {
                        chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(root));
                    }

                    // Net48 has no custom root trust: an unknown root is allowed, and the chain
                    // must then end at one of the given roots.
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                    // Revocation is not checked during the rebuild, so an unreachable revocation
                    // server cannot make it fail.
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

                    // A chain that builds is accepted only if its last element equals one of the
                    // supplied roots. That success is cached for the session but not saved.
                    if (chain.Build(certificate2) && trustedRoots.Any(r => r.Equals(chain.ChainElements[chain.ChainElements.Count - 1].Certificate)))
                    {
                        perSessionPolicy.TryAdd(name, true);
                        return true;
                    }
                }
            }

            // Without UI the certificate is rejected, and nothing is cached, so a later call with
            // UI can still ask.
            if (noUi)
                return false;

            (accept, bool permanent) = AcceptCertificate(certificate, certificate2, chain, host, certificateError, cancellationToken);

            // TryAdd keeps an existing answer if the same key was stored meanwhile.
            perSessionPolicy.TryAdd(name, accept);

            if (permanent)
            {
                // A permanent answer is saved at once, so later instances find it in settings on
                // their first lookup.
                settings.SetCertificatePolicy(name, true);
                settings.ForceSave();
            }

            return accept;
        }
    }
}
