/*
 * Wraps a Certificate for display in list controls, exposing text, date and flag properties read
 * from the wrapped certificate or from the program's security manager. Subject emails are joined
 * once and cached, while the other values are recomputed on each read. Equality and hashing defer
 * to the wrapped certificate, but ordering uses the displayed name.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Logging;
using RenriVel.Resources;
using RenriVel.Security;

namespace RenriVel.UI.Controls {
	class UICertificate : IComparable {
		/// <summary>
		/// Stays null until SubjectEmails is first read, so later changes to Certificate.Emails are
		/// not reflected.
		/// </summary>
		string subjectEmailCache;
		public Certificate Certificate { get; private set; }

		public UICertificate(Certificate certificate) {
			this.Certificate = certificate;
		}

		public string SubjectEmails {
			get {
				if (this.subjectEmailCache == null) {
					this.subjectEmailCache = string.Join(", ", this.Certificate.Emails);
				}
				return this.subjectEmailCache;
			}
		}

		/// <summary>
		/// Certification authorities get the abbreviation in parentheses prepended, which also
		/// shifts where they fall in CompareTo ordering.
		/// </summary>
		public string CName => (this.Certificate.IsCertificationAuthority ? "(" + RenriVel.Resources.Security_base.CertificationAuthorityAbbreviation + ") " : "") + this.Certificate.FriendlySubjectName;

		public DateTime ValidFrom => this.Certificate.NotBefore;

		public DateTime ValidTo => this.Certificate.NotAfter;

		/// <summary>
		/// Asks with NoValidation; only an Accepted result yields true, and any other reject reason
		/// yields false.
		/// </summary>
		public bool CanEncrypt => RenriVel.Program.SecurityManager.IsSuitableForIntent(this.Certificate, CertificateUseIntent.Encryption, CertificateValidationOptions.NoValidation) == CertificateRejectReason.Accepted;

		public bool CanSign => RenriVel.Program.SecurityManager.IsSuitableForIntent(this.Certificate, CertificateUseIntent.Signing, CertificateValidationOptions.NoValidation) == CertificateRejectReason.Accepted;

		/// <summary>
		/// True only for a PGP certificate with an upload recorded but no verification recorded, so
		/// S/MIME certificates always give false.
		/// </summary>
		public bool KeybookUploadedOnly {
			get {
				if (this.Certificate.IsPgpCertificate) {
					if (this.Certificate.UploadedToKeybook.HasValue) {
						return !this.Certificate.VerifiedInKeybook.HasValue;
					}
				}
				return false;
			}
		}

		public bool KeybookUploadedVerified {
			get {
				if (this.Certificate.IsPgpCertificate) {
					if (this.Certificate.UploadedToKeybook.HasValue) {
						return this.Certificate.VerifiedInKeybook.HasValue;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The same two states for the keys.openpgp.org server.
		/// </summary>
		public bool OpenPGPOrgUploadedOnly => this.Certificate.IsPgpCertificate && this.Certificate.UploadedToOpenPGPOrg.HasValue && !this.Certificate.VerifiedInOpenPGPOrg.HasValue;

		public bool OpenPGPOrgUploadedVerified => this.Certificate.IsPgpCertificate && this.Certificate.UploadedToOpenPGPOrg.HasValue && this.Certificate.VerifiedInOpenPGPOrg.HasValue;

		public string CertificateType => this.Certificate.IsPgpCertificate ? "PGP" : "S/MIME";

		public override int GetHashCode() {
			return this.Certificate.GetHashCode();
		}

		public override bool Equals(object obj) {
			UICertificate cert = obj as UICertificate;
			return cert != null && this.Certificate.Equals(cert.Certificate);
		}

		/// <summary>
		/// Throws ArgumentException when the argument is null or not a UICertificate, then compares
		/// names with the culture-sensitive string.CompareTo.
		/// </summary>
		public int CompareTo(object obj) {
			UICertificate cert = obj as UICertificate;
			if (cert == null) {
				throw new ArgumentException();
			}
			return this.CName.CompareTo(cert.CName);
		}
	}
}
