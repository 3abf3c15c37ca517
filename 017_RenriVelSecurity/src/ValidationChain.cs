/*
 * Decides whether a certificate chains to a trusted root at a given time, combining the
 * application's own certificate store with the platform chain engine. TryBuildChain walks upward
 * through local candidates, choosing each parent by signature with FindCertificateParent, and adds
 * the parents it finds to the chain policy's extra store. It then builds an X509Chain and turns
 * its status into a ValidationError, accepting two kinds of failure. Revalidate runs it with
 * online revocation for the instance's leaf and keeps the resulting error, and a revoked result
 * also marks the Certificate object itself as revoked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Logging;

namespace RenriVel.Security
{
    public class ValidationChain
    {
        /// <summary>
        /// Outcome of the most recent Revalidate; starts as NoError before any validation runs.
        /// </summary>
        private ValidationError error;
        private readonly Certificate certificate;
        private readonly SecurityManager securityManager;
        private readonly IEnumerable<Certificate> additionalCertificates;
        /// <summary>
        /// Process-wide setting shared by every chain; null means it has never been assigned.
        /// </summary>
        private static bool? ignoreUnknownRevocationStatus;

        public ValidationChain(Certificate leaf, SecurityManager securityManager, IEnumerable<Certificate> additionalCertificates)
        {
            certificate = leaf;
            error = new ValidationError(leaf, ValidationErrorType.NoError);

            this.securityManager = securityManager;
            this.additionalCertificates = additionalCertificates;
        }

        public bool Revalidate(DateTime effectiveDateUtc)
        {
            // Both branches store the error; the built chain and the local parents are not kept.
            if (!TryBuildChain(securityManager, certificate, additionalCertificates, effectiveDateUtc, X509RevocationMode.Online, out X509Chain? chain, out X509Certificate2[] localParents, out bool valid, out ValidationError error))
            {
                this.error = error;
                return false;
            }
            else
            {
                this.error = error;
                return valid;
            }
        }

        public static bool IgnoreUnknownRevocationStatus
        {
            get
            {
                return ignoreUnknownRevocationStatus ?? false;
            }
            set
            {
                // Only the first assignment takes effect: once a value is stored, later sets leave
                // it unchanged, and reads before any set return false.
                bool valueOrDefault = ignoreUnknownRevocationStatus ?? false;
                if (!ignoreUnknownRevocationStatus.HasValue)
                {
                    valueOrDefault = value;
                    ignoreUnknownRevocationStatus = valueOrDefault;
                }
            }
        }

        /// <summary>
        /// Returns true when the leaf is accepted, including the tolerated failures below, and
        /// chain is then non-null; valid holds the raw result of X509Chain.Build, and localParents
        /// the parents found locally, ordered from the leaf upward.
        /// </summary>
        public static bool TryBuildChain(SecurityManager securityManager, Certificate certificate, IEnumerable<Certificate> additionalCertificates, DateTime effectiveDateUtc, X509RevocationMode revocationMode, [NotNullWhen(true)] out X509Chain? chain, out X509Certificate2[] localParents, out bool valid, out ValidationError error)
        {
            // A Certificate without an X509 form cannot be chained, so it fails at once as
            // InvalidCertificate with no chain.
            if (certificate.X509Certificate == null)
            {
                chain = null;
                localParents = Array.Empty<X509Certificate2>();
                valid = false;
                error = new ValidationError(certificate, ValidationErrorType.InvalidCertificate);
                return false;
            }

            X509ChainPolicy x509ChainPolicy = new X509ChainPolicy();
            x509ChainPolicy.RevocationMode = revocationMode;
            // Revocation is checked for every element, and each URL fetch is capped at four
            // seconds.
            x509ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
            x509ChainPolicy.UrlRetrievalTimeout = TimeSpan.FromSeconds(4);
            // The UTC effective date is converted to local time for the policy's verification
            // time.
            x509ChainPolicy.VerificationTime = effectiveDateUtc.ToLocalTime();
            // Net48 has no switch to stop the chain from fetching issuers; the system stores and
            // the local parents gathered below are offered to complete it.
            if (securityManager.TestRootCertificate != null)
            {
                // Net48 has no custom root trust: the test root goes into the extra store and an
                // unknown root is allowed (as on macOS below).
                x509ChainPolicy.ExtraStore.Add(securityManager.TestRootCertificate);
                // With a test root present, unknown roots are accepted and revocation checking is
                // turned off whatever mode was requested.
                x509ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                x509ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                if (OperatingSystem.IsMacOS())
                {
                    x509ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                }
            }

            List<X509Certificate2> mutableLocalParents = new List<X509Certificate2>();
            Certificate? certificateParent;
            // The walk goes up through parents until it reaches one already trusted,
            // or finds none. Every step searches by the leaf's issuer name, not the current
            // source's, so above the first level candidates can only match where the issuer names
            // coincide.
            for (Certificate? source = certificate; source != null && !source.IsTrusted; source = certificateParent)
            {
                // Store matches are joined with caller-supplied certificates of the same subject;
                // Union also drops duplicate entries under the type's equality.
                IEnumerable<Certificate> candidates = securityManager.FindCertificatesBySubject(certificate.Issuer);
                if (additionalCertificates != null)
                {
                    candidates = candidates.Union(additionalCertificates.Where((Certificate c) => c.Subject == certificate.Issuer));
                }

                // The walk ends when no parent is found or the parent found is already trusted; a
                // trusted parent is still added before the loop stops.
                certificateParent = FindCertificateParent(candidates, source, effectiveDateUtc);
                if (certificateParent != null && certificateParent.X509Certificate != null)
                {
                    mutableLocalParents.Add(certificateParent.X509Certificate);
                    Trace.WriteLineIf(TraceSwitches.SecurityTrace.TraceVerbose, "ValidationChain.Revalidate(" + certificate.Subject + ") added local parent " + certificateParent.Subject);
                }
            }

            localParents = mutableLocalParents.ToArray();
            // The gathered parents are offered to the platform builder as extra certificates for
            // completing the chain.
            x509ChainPolicy.ExtraStore.AddRange(localParents);
            try
            {
                chain = new X509Chain();
                chain.ChainPolicy = x509ChainPolicy;
                // Build can return false for a chain that is accepted below, so the status list is
                // examined before deciding.
                valid = chain.Build(certificate.X509Certificate);
                X509ChainStatus[] chainStatus = chain.ChainStatus;
                List<X509ChainElement> chainElements = chain.ChainElements.Cast<X509ChainElement>().ToList();
                if (!valid)
                {
                    if (chainStatus.Length != 0)
                    {
                        // Tolerates a chain whose only problems are unknown revocation status,
                        // when revocation was requested and the process-wide flag is on; valid
                        // keeps the false from Build while the method reports success.
                        if (revocationMode != X509RevocationMode.NoCheck && IgnoreUnknownRevocationStatus && chainStatus.All((X509ChainStatus s) => s.Status == X509ChainStatusFlags.RevocationStatusUnknown))
                        {
                            error = new ValidationError(certificate, ValidationErrorType.NoError);
                            return true;
                        }

                        // Second tolerated case: the sole problem is an untrusted root, the chain
                        // has more than one element, the top element has only that status, the
                        // local walk supplied it (matched by thumbprint) and it can sign
                        // certificates. Example: a leaf issued by a CA kept in the application
                        // store but absent from the system store is accepted.
                        if (chainStatus.Length == 1 && chainStatus.First().Status == X509ChainStatusFlags.UntrustedRoot)
                        {
                            int index = chainElements.Count - 1;
                            X509ChainElement x509ChainElement = chainElements[index];
                            if (chainElements.Count > 1 && x509ChainElement.ChainElementStatus.Length == 1 && localParents.Any((X509Certificate2 c) => c.Thumbprint.Equals(x509ChainElement.Certificate.Thumbprint)) && x509ChainElement.Certificate.CanSignCertificates())
                            {
                                error = new ValidationError(certificate, ValidationErrorType.NoError);
                                return true;
                            }
                        }

                        ValidationErrorType errorType;
                        // Revocation anywhere in the list takes precedence over other problems and
                        // marks the shared Certificate object as revoked.
                        if (chainStatus.Any((X509ChainStatus s) => s.Status == X509ChainStatusFlags.Revoked))
                        {
                            certificate.IsRevoked = true;
                            errorType = ValidationErrorType.Revoked;
                        }
                        else
                        {
                            errorType = ValidationErrorType.ValidationError;
                        }

                        // Only the first status message is kept, trimmed, as the error text.
                        string statusInformation = chainStatus.First().StatusInformation;
                        error = new ValidationError(certificate, errorType, statusInformation.Trim());
                    }
                    else
                    {
                        // Build failed without any status entry, so a generic validation error
                        // with empty text is returned.
                        error = new ValidationError(certificate, ValidationErrorType.ValidationError, string.Empty);
                    }

                    return false;
                }

                error = new ValidationError(certificate, ValidationErrorType.NoError);
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is CryptographicException)
            {
                // Might happen that we do not support the algorithm for example
                // Just consider it unverified
                ex.Data["FriendlyIdentification"] = certificate.FriendlyIdentification;
                // Certificate identity and the current stack are attached to the exception for the
                // silent reporter; with no reporter set, nothing is sent.
                ex.Data["CurrentStack"] = Environment.StackTrace;
                RenriVel.Security.Utils.Tracing.SilentErrorReport?.Invoke(ex);
                chain = null;
                // Algorithm or parse failures are reported as InvalidCertificate, not as a chain
                // validation error.
                error = new ValidationError(certificate, ValidationErrorType.InvalidCertificate);
                valid = false;
                return false;
            }
        }

        /// <summary>
        /// Picks a candidate whose key verifies the certificate's signature. The first such
        /// candidate valid at effectiveDateUtc returns at once; otherwise the last matching
        /// candidate is returned even if expired, so the walk still advances. Returns null when
        /// none matches.
        /// </summary>
        private static Certificate? FindCertificateParent(IEnumerable<Certificate> candidates, Certificate certificate, DateTime effectiveDateUtc)
        {
            if (certificate == null)
            {
                return null;
            }

            // Without an X509 form there is no signature to check.
            if (certificate.X509Certificate == null)
            {
                return null;
            }

            Certificate? value = null;
            foreach (Certificate candidate in candidates)
            {
                try
                {
                    // A candidate whose check throws CryptographicException is skipped without
                    // ending the search.
                    if (certificate.ValidateSignature(candidate))
                    {
                        if (candidate.ValidateExpiration(effectiveDateUtc))
                        {
                            return candidate;
                        }

                        value = candidate;
                    }
                }
                catch (CryptographicException)
                {
                }
            }

            return value;
        }

        /// <summary>
        /// Result of the last Revalidate, or NoError from construction.
        /// </summary>
        public ValidationError Error => error;
    }
}
