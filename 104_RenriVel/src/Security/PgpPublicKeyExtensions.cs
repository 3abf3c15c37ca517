using System;
using System.Linq;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;

namespace RenriVel.Security
{
	internal static class PgpPublicKeyExtensions
	{
		/// <summary>
		/// A key counts as expired before its creation time as well as at or after its expiry; when
		/// no date is given the current UTC time is used.
		/// </summary>
		public static bool IsExpired(this PgpPublicKey publicKey, DateTime? effectiveDateTime = null)
		{
			if (!effectiveDateTime.HasValue)
			{
				effectiveDateTime = DateTime.UtcNow;
			}

			DateTime validFrom = publicKey.CreationTime;
			long validSeconds = publicKey.GetValidSecondsWorkaround();
			// Zero valid seconds means the key never expires, so the upper bound becomes
			// DateTime.MaxValue and AddSeconds is never called with zero.
			DateTime validTo = validSeconds == 0
				? DateTime.MaxValue
				: validFrom.AddSeconds(validSeconds);

			// The end bound is exclusive, so a key created at 10:00 with 3600 valid seconds is
			// expired from exactly 11:00.
			return effectiveDateTime.Value < validFrom || effectiveDateTime.Value >= validTo;
		}

		/// <summary>
		/// Returns DateTime.MaxValue for keys with no expiry, matching the bound IsExpired uses.
		/// </summary>
		public static DateTime GetValidTo(this PgpPublicKey publicKey)
		{
			long validSeconds = publicKey.GetValidSecondsWorkaround();
			if (validSeconds != 0)
			{
				return publicKey.CreationTime.AddSeconds(validSeconds);
			}

			return DateTime.MaxValue;
		}

		/// <summary>
		/// Order matters: the first type that yields a self-signature decides the expiry, so
		/// positive certifications are checked first.
		/// </summary>
		private static readonly int[] MasterKeyCertificationTypes = new int[] {
			PgpSignature.PositiveCertification, PgpSignature.CasualCertification,
			PgpSignature.NoCertification, PgpSignature.DefaultCertification
		};

		/// <summary>
		/// Version 3 and older keys carry their validity in the key itself; newer keys take it from
		/// signatures. Returns 0 (no expiry) when no matching signature is found.
		/// </summary>
		public static long GetValidSecondsWorkaround(this PgpPublicKey publicKey)
		{
			if (publicKey.Version <= 3)
				return publicKey.GetValidSeconds();

			if (publicKey.IsMasterKey)
			{
				for (int i = 0; i != MasterKeyCertificationTypes.Length; ++i)
				{
					int certificationType = MasterKeyCertificationTypes[i];
					long seconds = GetExpirationTimeFromSig(publicKey, true, certificationType);

					if (seconds >= 0L)
					{
						return seconds;
					}
				}
			}
			else
			{
				// Subkeys take their expiry only from subkey binding signatures, and the signer's
				// key ID is not checked.
				long seconds = GetExpirationTimeFromSig(publicKey, false, PgpSignature.SubkeyBinding);
				if (seconds >= 0L)
				{
					return seconds;
				}
			}

			return 0L;
		}

		/// <summary>
		/// Return the expiration time from signature packets that are on the key and of a specific type.
		/// </summary>
		/// <param name="publicKey">The public key to look at.</param>
		/// <param name="selfSigned">Only check self-signed key signatures</param>
		/// <param name="signatureType">The signature type to look for</param>
		/// <returns>The expiration time or -1 if there is none.</returns>
		private static long GetExpirationTimeFromSig(PgpPublicKey publicKey, bool selfSigned, int signatureType)
		{
			long retValue = -1L;

			// Apparently some keys have nothing but expired signatures on them, so prefer newer signatures!
			foreach (PgpSignature sig in publicKey.GetSignaturesOfType(signatureType).Cast<PgpSignature>().OrderByDescending(s => s.CreationTime))
			{
				// A self-signature is recognised only by its key ID matching the key's own ID.
				if (selfSigned && sig.KeyId != publicKey.KeyId)
					continue; // not self signed

				// get the expiration seconds from the signature, if not null
				PgpSignatureSubpacketVector hashedPackets = sig.GetHashedSubPackets();
				if (hashedPackets != null)
				{
					// Only the newest matching signature is used; older ones are never consulted,
					// even when they carry an expiry.
					return hashedPackets.GetKeyExpirationTime();
				}

				// A matching signature with no hashed subpackets counts as "never expires" (0),
				// not "none found" (-1), so the search stops here.
				return 0L;
			}

			return retValue;
		}
	}
}
