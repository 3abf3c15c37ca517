/*
 * Builds the NTLM authenticate message from a parsed challenge message and the user's password.
 * The constructor does all the cryptography up front: it derives the NTLMv2 response key, computes
 * both responses from a fresh 8-byte client challenge and, when signing is negotiated, derives the
 * session keys. GetBytes then only lays out the 64-byte header and the variable payloads.
 */
namespace RenriVel.Authentication.Mechanisms.Ntlm {
	using System;
	using System.Text;
	using System.Security;
	using System.Security.Cryptography;

	using Mono.Security.Cryptography;
	using Sasl.Ntlm;

	class AuthenticateMessage : NtlmMessage {
		byte[] lmChallengeResponse;
		byte[] ntChallengeResponse;
		string domain;
		string username;
		string workstation;
		byte[] exportedSessionKey;
		byte[] encryptedRandomSessionKey;

		public AuthenticateMessage (ChallengeMessage challengeMessage, string domain, string workstation, string username, string password, NtlmFlags clientFlags) : base (NtlmMessageType.Authenticate)
		{
			var random = RandomNumberGenerator.Create ();
			var targetInformation = challengeMessage.TargetInformation;
			var time = DateTime.UtcNow;

			// Unicode is chosen only when the challenge offered it, and this choice also decides
			// the string encoding GetBytes uses for the domain, user and workstation.
			Flags = NtlmFlags.NegotiateNtlm;
			Flags |= (challengeMessage.Flags & NtlmFlags.NegotiateUnicode) != 0 ? NtlmFlags.NegotiateUnicode : NtlmFlags.NegotiateOem;
			Flags |= clientFlags;

			this.username = username;
			this.domain = domain;
			this.workstation = workstation;

			// The first Timestamp pair from the server, read as a FILETIME, replaces the local UTC
			// clock so the NTLMv2 blob carries the server's time.
			if (targetInformation != null) {
				foreach (var avp in targetInformation) {
					if (avp.Type != AttributeType.Timestamp)
						continue;

					time = DateTime.FromFileTimeUtc (BitConverter.ToInt64 (avp.Value, 0));
					break;
				}
			}

			byte[] clientChallenge = new byte[8];
			random.GetBytes (clientChallenge);

			// Both responses share one response key and client challenge; the LMv2 response is 24
			// bytes, the 16-byte HMAC plus the 8-byte challenge.
			byte[] responseKey = ComputeResponseKey (domain, username, password);
			lmChallengeResponse = ComputeLMv2Response (responseKey, challengeMessage.ServerChallenge, clientChallenge);
			ntChallengeResponse = ComputeNTLMv2Response (responseKey, challengeMessage.ServerChallenge, clientChallenge, time, targetInformation);

			// Session keys are made only when signing is among the flags; otherwise both stay null
			// and GetBytes writes a zero-length session key field.
			if ((Flags & NtlmFlags.NegotiateSign) != 0) {
				using (var hmac = new HMACMD5 (responseKey)) {
					// The key exchange key is HMAC-MD5, under the response key, of the first 16
					// bytes of the NT response, which are its HMAC part.
					var keyExchangeKey = hmac.ComputeHash (ntChallengeResponse, 0, 16);

					// With key exchange, a random 16-byte key is exported and sent RC4-encrypted
					// under the key exchange key; without it the key exchange key itself is
					// exported and nothing is sent.
					if ((Flags & NtlmFlags.NegotiateKeyExchange) != 0) {
						exportedSessionKey = new byte[16];
						random.GetBytes (exportedSessionKey);

						encryptedRandomSessionKey = new byte [16];
						using (var rc4 = new ARC4Managed ()) {
							rc4.Key = keyExchangeKey;
							rc4.TransformBlock (exportedSessionKey, 0, 16, encryptedRandomSessionKey, 0);
						}
					} else {
						exportedSessionKey = keyExchangeKey;
						encryptedRandomSessionKey = null;
					}
				}
			}
		}

		/// <summary>
		/// Null unless NegotiateSign was set at construction.
		/// </summary>
		public byte[] ExportedSessionKey {
			get { return exportedSessionKey; }
		}

		public override byte[] GetBytes ()
		{
			var encoding = (Flags & NtlmFlags.NegotiateUnicode) != 0 ? Encoding.Unicode : Encoding.ASCII;
			var domain = encoding.GetBytes (this.domain);
			var username = encoding.GetBytes (this.username);
			var workstation = encoding.GetBytes (this.workstation);
			var sessionKeyLen = encryptedRandomSessionKey != null ? encryptedRandomSessionKey.Length : 0;
			// Payloads follow the 64-byte header in the order domain, user name, workstation,
			// session key, LM response, NT response. Example: domain "EX" (4 Unicode bytes), user
			// "bob" (6), workstation "PC" (4) and no session key give ofs = 78, so a 24-byte LM
			// response puts the NT response at 102.
			var buf = PrepareMessage (64 + domain.Length + username.Length + workstation.Length + sessionKeyLen + lmChallengeResponse.Length + ntChallengeResponse.Length);

			// the base of all our offsets
			var ofs = (UInt32)(64 + domain.Length + username.Length + workstation.Length + sessionKeyLen);

			// LmChallengeResponseFields
			buf [12] = buf [14] = (byte)lmChallengeResponse.Length;
			// Each field descriptor is a 2-byte length, the same value again as maximum length,
			// then a 4-byte offset, all little-endian.
			buf [13] = buf [15] = (byte)(lmChallengeResponse.Length >> 8);
			buf [16] = (byte)(ofs);
			buf [17] = (byte)(ofs >> 8);
			buf [18] = (byte)(ofs >> 16);
			buf [19] = (byte)(ofs >> 24);

			// NtChallengeResponseFields
			var ofs2 = (UInt32)(ofs + lmChallengeResponse.Length);
			buf [20] = buf [22] = (byte)ntChallengeResponse.Length;
			buf [21] = buf [23] = (byte)(ntChallengeResponse.Length >> 8);
			buf [24] = (byte)(ofs2);
			buf [25] = (byte)(ofs2 >> 8);
			buf [26] = (byte)(ofs2 >> 16);
			buf [27] = (byte)(ofs2 >> 24);

			// DomainName
			var ofs3 = (UInt32)64;
			buf [28] = buf [30] = (byte)domain.Length;
			buf [29] = buf [31] = (byte)(domain.Length >> 8);
			buf [32] = (byte)(ofs3);
			buf [33] = (byte)(ofs3 >> 8);
			buf [34] = (byte)(ofs3 >> 16);
			buf [35] = (byte)(ofs3 >> 24);

			// UserName
			var ofs4 = (UInt32)(ofs3 + domain.Length);
			buf [36] = buf [38] = (byte)username.Length;
			buf [37] = buf [39] = (byte)(username.Length >> 8);
			buf [40] = (byte)(ofs4);
			buf [41] = (byte)(ofs4 >> 8);
			buf [42] = (byte)(ofs4 >> 16);
			buf [43] = (byte)(ofs4 >> 24);

			// Workstation
			var ofs5 = (UInt32)(ofs4 + username.Length);
			buf [44] = buf [46] = (byte)workstation.Length;
			buf [45] = buf [47] = (byte)(workstation.Length >> 8);
			buf [48] = (byte)(ofs5);
			buf [49] = (byte)(ofs5 >> 8);
			buf [50] = (byte)(ofs5 >> 16);
			buf [51] = (byte)(ofs5 >> 24);

			// EncryptedRandomSessionKey*
			var ofs6 = (UInt32)(ofs5 + workstation.Length);
			buf [52] = buf [54] = (byte)sessionKeyLen;
			buf [53] = buf [55] = (byte)(sessionKeyLen >> 8);
			buf [56] = (byte)(ofs6);
			buf [57] = (byte)(ofs6 >> 8);
			buf [58] = (byte)(ofs6 >> 16);
			buf [59] = (byte)(ofs6 >> 24);

			// NegotiateFlags
			buf [60] = (byte)Flags;
			buf [61] = (byte)((uint)Flags >> 8);
			buf [62] = (byte)((uint)Flags >> 16);
			buf [63] = (byte)((uint)Flags >> 24);

			// Payloads go to the offsets recorded above; an absent session key leaves its
			// zero-length slot empty.
			Buffer.BlockCopy (domain, 0, buf, (int)ofs3, domain.Length);
			Buffer.BlockCopy (username, 0, buf, (int)ofs4, username.Length);
			Buffer.BlockCopy (workstation, 0, buf, (int)ofs5, workstation.Length);
			if (encryptedRandomSessionKey != null)
				Buffer.BlockCopy (encryptedRandomSessionKey, 0, buf, (int)ofs6, sessionKeyLen);
			Buffer.BlockCopy (lmChallengeResponse, 0, buf, (int)ofs, lmChallengeResponse.Length);
			Buffer.BlockCopy (ntChallengeResponse, 0, buf, (int)ofs2, ntChallengeResponse.Length);

			return buf;
		}

		/// <summary>
		/// MD4 of the UTF-16LE password keys an HMAC-MD5 over the upper-cased user name followed by
		/// the domain as given; user "bob" with domain "Ex" hashes "BOBEx".
		/// </summary>
		static byte[] ComputeResponseKey (string domain, string username, string password)
		{
			var md4 = MD4.Create ();
			var key = md4.ComputeHash (Encoding.Unicode.GetBytes (password));
			var uppercase = username.ToUpperInvariant () + domain;

			using (var md5 = new HMACMD5 (key)) {
				return md5.ComputeHash (Encoding.Unicode.GetBytes (uppercase));
			}
		}

		static byte[] ComputeLMv2Response (byte[] responseKeyLm, byte[] serverChallenge, byte[] clientChallenge)
		{
			return ComputeResponse (responseKeyLm, serverChallenge, clientChallenge);
		}

		static byte[] ComputeNTLMv2Response (byte[] responseKeyNt, byte[] serverChallenge, byte[] clientChallenge, DateTime time, AttributeValuePair[] targetInformation)
		{
			long timestamp = time.ToFileTimeUtc ();

			// The blob is 32 bytes plus the target information: two version bytes of 1, six zeros,
			// the little-endian timestamp, the client challenge at 16, four zeros, target
			// information from 28, four trailing zeros.
			byte[] temp = new byte [28 + GetTargetInformationLength (targetInformation) + 4];

			// RespType (1) + HighRespType (1) + Z(6)
			temp [0] = 0x01;
			temp [1] = 0x01;
			Array.Clear (temp, 2, 6);

			// Timestamp
			temp [8] = (byte)timestamp;
			temp [9] = (byte)(timestamp >> 8);
			temp [10] = (byte)(timestamp >> 16);
			temp [11] = (byte)(timestamp >> 24);
			temp [12] = (byte)(timestamp >> 32);
			temp [13] = (byte)(timestamp >> 40);
			temp [14] = (byte)(timestamp >> 48);
			temp [15] = (byte)(timestamp >> 56);

			// 8-byte client challenge
			Buffer.BlockCopy (clientChallenge, 0, temp, 16, 8);

			Array.Clear (temp, 24, 4);

			// serialize the targetInformation
			if (targetInformation != null)
				GetTargetInformation (targetInformation, temp, 28);

			// ZZZZ
			Array.Clear (temp, temp.Length - 4, 4);

			// The blob stands in for the client challenge, so the NT response is the 16-byte HMAC
			// followed by the whole blob.
			return ComputeResponse (responseKeyNt, serverChallenge, temp);
		}

		/// <summary>
		/// Hashes the server challenge followed by the client data under the response key, then
		/// appends that client data to the 16-byte hash.
		/// </summary>
		static byte[] ComputeResponse (byte[] responseKey, byte[] serverChallenge, byte[] clientChallenge)
		{
			byte[] result;

			using (var hmac = new HMACMD5 (responseKey)) {
				hmac.Initialize ();

				hmac.TransformBlock (serverChallenge, 0, serverChallenge.Length, serverChallenge, 0);
				hmac.TransformFinalBlock (clientChallenge, 0, clientChallenge.Length);

				byte[] ntlmv2 = hmac.Hash;
				result = new byte[ntlmv2.Length + clientChallenge.Length];

				Buffer.BlockCopy (ntlmv2, 0, result, 0, ntlmv2.Length);
				Buffer.BlockCopy (clientChallenge, 0, result, ntlmv2.Length, clientChallenge.Length);
			}

			return result;
		}
	}
}
