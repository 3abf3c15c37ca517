using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Utils;
using RenriVel.Utils.Tracing;

namespace RenriVel.Security
{
    /// <summary>
    /// Base class of all implementations of a policy manager
    ///  that checks certificates with invalid chains.
    /// </summary>
    public abstract class CertificatePolicyManager
    {
        private readonly Settings.Settings settings;
        /// <summary>
        /// Decisions are cached here for the life of this manager whether or not the user asked to
        /// remember them, so each certificate and host pair is asked at most once per session.
        /// </summary>
        private readonly Dictionary<string, bool> perSessionPolicy;

        /// <summary>
        /// Creates a new instance of the CertificatePolicyManager class.
        /// </summary>
        /// <param name="settings">Application program settings</param>
        public CertificatePolicyManager(Settings.Settings settings)
        {
            this.settings = settings;
            this.perSessionPolicy = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Checks whether the server certificate can be accepted despite the reported errors.
        /// </summary>
        /// <param name="host">The name of the server the application is connected to.</param>
        /// <param name="certificate">The server certificate used to authenticate the host.</param>
        /// <param name="chain">The chain constructed for the server certificate.</param>
        /// <param name="sslPolicyErrors">One or more errors associated with the remote certificate.</param>
        /// <param name="cancellationToken">A token that can cancel the operation.</param>
        /// <param name="noUi">A value that specifies whether UI can be presented.</param>
        public bool ValidateServerCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken, bool noUi = false)
        {
            // Errors are checked in order; an unavailable certificate or name mismatch returns a
            // single decision and skips the per-status chain checks.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNotAvailable))
                return CheckValidationResult(cancellationToken, certificate, chain, host, Resources.UI.Security.CertificateNotAvailable, noUi);

            if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch))
                return CheckValidationResult(cancellationToken, certificate, chain, host, Resources.UI.Security.CertificateNameMismatch, noUi);

            if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateChainErrors))
            {
                // Each chain status is a separate prompt and cached decision; the first rejection
                // wins. A null chain yields no statuses, so chain errors alone are accepted.
                foreach (var chainStatus in chain?.ChainStatus ?? Array.Empty<X509ChainStatus>())
                {
                    if (chainStatus.Status == X509ChainStatusFlags.NoError)
                        continue;
                    if (!CheckValidationResult(cancellationToken, certificate, chain, host, chainStatus.StatusInformation, noUi))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckValidationResult(CancellationToken cancellationToken, X509Certificate certificate, X509Chain chain, string host, string certificateError, bool noUi)
        {
            var certificate2 = certificate as X509Certificate2;
            // The key combines the certificate hash with an uppercase hex SHA1 of the UTF-8 host
            // name, so the same certificate is judged per host. A null certificate contributes an
            // empty prefix.
            var hostHashString = Utils.HexConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(host)), Utils.HexConverter.Casing.Upper);
            var key = (certificate?.GetCertHashString() ?? "") + "_" + hostHashString;
            // Persisted settings override the session cache, which overrides prompting; with noUi
            // and no stored answer the certificate is rejected.
            if (settings.TryGetCertificatePolicy(key, out bool acceptCertificate))
                return acceptCertificate;
            if (perSessionPolicy.TryGetValue(key, out acceptCertificate))
                return acceptCertificate;
            if (noUi)
                return false;

            (acceptCertificate, var remember) = AcceptCertificate(certificate, certificate2, chain, host, certificateError, cancellationToken);
            // The check is needed because the key may have been added concurrently or during the
            // prompt; Add would throw on a duplicate.
            if (!perSessionPolicy.ContainsKey(key))
                perSessionPolicy.Add(key, acceptCertificate);
            if (remember)
            {
                settings.SetCertificatePolicy(key, acceptCertificate);
                // The saved decision is flushed at once so it survives an abrupt exit.
                settings.ForceSave();
            }
            return acceptCertificate;
        }

        /// <summary>
        /// Asks whether the server certificate with the reported error should be accepted.
        /// </summary>
        /// <param name="certificate">The server certificate used to authenticate the host.</param>
        /// <param name="certificate2">The server certificate converted to X509Certificate2 format or null.</param>
        /// <param name="chain">The chain constructed for the server certificate.</param>
        /// <param name="host">The name of the server the application is connected to.</param>
        /// <param name="certificateError">The error message.</param>
        /// <param name="cancellationToken">A token that can cancel the operation.</param>
        /// <returns>
        /// <para>doAccept - Whether the certificate should be accepted.</para>
        /// <para>doRemember - Whether client policy should be stored for the specific host and certificate.</para>
        /// </returns>
        protected abstract (bool doAccept, bool doRemember) AcceptCertificate(X509Certificate certificate, X509Certificate2 certificate2, X509Chain chain, string host, string certificateError, CancellationToken cancellationToken);
    }
}
