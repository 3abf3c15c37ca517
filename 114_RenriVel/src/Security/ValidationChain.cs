/*
 * Validates a certificate's chain at a given time with the platform X509Chain, supplying issuers
 * found locally instead of downloading them. Revalidate walks issuer names upward through the
 * SecurityManager and the caller's extra certificates, builds the chain and stores the outcome in
 * Error. Error starts as NoError and is replaced by each call that fails. A locally assembled
 * chain that ends in an untrusted root able to sign certificates is still accepted. Revocation is
 * checked online unless a test turns it off through a static switch shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using RenriVel;
using RenriVel.Utils;
using RenriVel.Utils.Tracing;
using RenriVel.Resources;
using RenriVel.Abstractions.Utils;

namespace RenriVel.Security {
	public class ValidationChain {
		/// <summary>
		/// Returns an error of this validation or <b>null</b> if there is none.
		/// </summary>
		public ValidationError Error { get { return error; } }

		/// <summary>
		/// Initializes a new instance of the ValidationChain class with a specified
		/// certificate. This certificate should be a leaf certificate.
		/// </summary>
		/// <param name="leaf">
		/// The leaf certificate that identifies the sender of a message</param>
		public ValidationChain(Certificate leaf, SecurityManager securityManager, IEnumerable<Certificate> additionalCertificates) {
			this.certificate = leaf;
			this.error = new ValidationError(leaf, ValidationErrorType.NoError);

			this.securityManager = securityManager;
			this.additionalCertificates = additionalCertificates;
		}

		/// <summary>
		/// Performs a full validation check on this ValidationChain instance.
		/// </summary>
		/// <returns>Returns true, if the validation succeeded and false otherwise.</returns>
		public bool Revalidate(DateTime effectiveDateUtc) {
			if (certificate.X509Certificate == null) {
				error = new ValidationError(certificate, ValidationErrorType.InvalidCertificate);

				return false;
			}

			var policy = new X509ChainPolicy();
			policy.RevocationMode = RevocationMode;
			policy.RevocationFlag = X509RevocationFlag.EntireChain;
			policy.UrlRetrievalTimeout = TimeSpan.FromSeconds(4);
			policy.VerificationTime = effectiveDateUtc.ToLocalTime();
			// With downloads off, issuers can only come from the extra store and the system
			// stores, which is why the walk below collects them first.
			policy.DisableCertificateDownloads = true;

			// build a fake chain from locally known certificates until the CA certificate is found
			var extraStore = new List<X509Certificate2>();

			// The walk stops at a certificate flagged as a trusted authority, or when no parent is
			// found and current becomes null.
			for (Certificate current = certificate; current != null && !current.Flags.HasFlag(CertificateFlags.IsTrustedAuthority); ) {
				// Candidates are certificates whose subject equals the current issuer name, taken
				// from the security manager and from the caller's extra certificates.
				var candidates = securityManager.FindCertificatesBySubject(current.IssuerName).Union(additionalCertificates.Where(c => c.Subject == current.IssuerName));

				var parent = FindCertificateParent(candidates, current, effectiveDateUtc);

				if (parent != null && parent.X509Certificate != null) {
					// A certificate that is its own parent (self-signed) ends the walk, so an
					// unflagged root cannot loop forever.
					if (parent.X509Certificate.Thumbprint == current.X509Certificate.Thumbprint)
						break;

					extraStore.Add(parent.X509Certificate);
					Trace.WriteLineIf(SecurityTrace.TraceVerbose, $"ValidationChain.Revalidate({certificate.Subject}) added local parent {parent.Subject}");
				}

				current = parent;
			}

			policy.ExtraStore.AddRange(extraStore.ToArray());

			X509Chain chain;
			bool chainValid;

			try {
				chain = new X509Chain();
				
				chain.ChainPolicy = policy;
				chainValid = chain.Build(certificate.X509Certificate);
			} catch (Exception e) when (e is ArgumentException || e is CryptographicException) {
				// Malformed input is reported silently with identifying data attached, and the
				// caller sees InvalidCertificate rather than an exception.
				e.Data["FriendlyIdentification"] = certificate.FriendlyIdentification;
				e.Data["CurrentStack"] = Environment.StackTrace;

				ErrorReporting.SilentErrorReport?.Invoke(e);

				error = new ValidationError(certificate, ValidationErrorType.InvalidCertificate);
				return false;
			}

			var status = chain.ChainStatus;
			var chainElements = chain.ChainElements.Cast<X509ChainElement>().ToList();

			if (!chainValid) {
				if (status.Length < 0)
					error = new ValidationError(certificate, ValidationErrorType.ValidationError, string.Empty);
				else {
					// For example, leaf, intermediate and a private root that is known locally but
					// not trusted by the system: the root was added by the walk above, the only
					// status is UntrustedRoot, and the root can sign, so the chain is accepted as
					// NoError.
					if (status.Length == 1 && status.First().Status == X509ChainStatusFlags.UntrustedRoot) {
						var idx = chainElements.Count - 1;
						var root = chainElements[idx];

						if (chainElements.Count > 1 && root.ChainElementStatus.Length == 1 && extraStore.Any(c => c.Thumbprint.Equals(root.Certificate.Thumbprint)) && root.Certificate.CanSignCertificates()) {
							error = new ValidationError(certificate, ValidationErrorType.NoError);
							return true;
						}
					}

					ValidationErrorType type;

					// A Revoked flag anywhere in the aggregate chain status marks the leaf
					// certificate itself as revoked.
					if (status.Any(s => s.Status == X509ChainStatusFlags.Revoked)) {
						certificate.IsRevoked = true;
						type = ValidationErrorType.Revoked;
					} else {
						type = ValidationErrorType.ValidationError;
					}

					// Only the first status entry's text is kept, with its trailing newline
					// removed.
					error = new ValidationError(certificate, type, status.First().StatusInformation.WithoutEndingNewline());
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// The switch is static, so while the returned object is undisposed, revocation checking is
		/// off for every chain on every thread.
		/// </summary>
		internal static IDisposable TemporarilyDisableRevocationCheckForTests() {
			revocationTestEnabled = false;

			return ActionDisposable.Create(() => revocationTestEnabled = true);
		}

		/// <summary>
		/// Prefers the first candidate whose key verifies the certificate's signature and which is
		/// valid at the effective time. Otherwise it returns the last candidate whose signature
		/// matched, even if expired, or null. Candidates whose key throws CryptographicException
		/// are skipped.
		/// </summary>
		private Certificate FindCertificateParent(IEnumerable<Certificate> candidates, Certificate certificate, DateTime effectiveDateUtc) {
			if (certificate == null)
				return null;

			if (certificate.X509Certificate == null)
				return null;
			


			Certificate lastValidCandidate = null;

			foreach (var candidate in candidates) {
				try {
					if (certificate.ValidateSignature(candidate)) {
						if (candidate.ValidateExpiration(effectiveDateUtc))
							return candidate;

						lastValidCandidate = candidate;
					}
				} catch (CryptographicException) {
					// couldn't validate signature of certificate
					// with a candidate's key
				}
			}

			return lastValidCandidate;
		}

		private X509RevocationMode RevocationMode => revocationTestEnabled ? X509RevocationMode.Online : X509RevocationMode.NoCheck;

		private static bool revocationTestEnabled = true;
		private ValidationError error;
		private readonly Certificate certificate;
		private readonly SecurityManager securityManager;
		private readonly IEnumerable<Certificate> additionalCertificates;
	}
}
