/*
 * Holds an NTLM challenge message and converts it to and from its byte form. One constructor
 * builds a new challenge from a negotiate message, choosing Unicode or OEM text from it and
 * filling an 8-byte random server challenge. The other constructor parses received bytes through
 * Decode. GetBytes writes the target name and target information after the fixed fields, with
 * little-endian lengths and offsets.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Sasl.Ntlm
{
	/// <summary>
	/// The message sent from the server to the client to challenge the client's identity.
	/// Makes use of an idiomatic C# object-oriented encapsulation of the message.
	/// </summary>
	public class ChallengeMessage : NtlmMessage
	{
		private string targetName;
		/// <summary>
		/// Always 8 bytes: random when built from a negotiate message, copied from offset 24 when
		/// decoded, and length-checked by the ServerChallenge setter.
		/// </summary>
		private byte[] serverChallenge = new byte[8];
		private AttributeValuePair[] targetInformation;

		public ChallengeMessage(NegotiateMessage negotiateMessage, string targetName) : base(NtlmMessageType.Challenge)
		{
			NtlmFlags flags = NtlmFlags.NegotiateNtlm;

			// Text encoding follows the client's request: Unicode if the negotiate message asked
			// for it, OEM otherwise.
			flags |= (negotiateMessage.Flags & NtlmFlags.NegotiateUnicode) != 0 ? NtlmFlags.NegotiateUnicode : NtlmFlags.NegotiateOem;

			// A target name is kept, and RequestTarget and TargetTypeDomain are set, only when the
			// client requested a target and a name was supplied.
			if ((negotiateMessage.Flags & NtlmFlags.RequestTarget) != 0 && targetName != null)
			{
				this.targetName = targetName;
				flags |= NtlmFlags.RequestTarget | NtlmFlags.TargetTypeDomain;
			}

			this.Flags = flags;

			RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider();
			csp.GetBytes(serverChallenge);
		}

		public ChallengeMessage(byte[] message) : base(NtlmMessageType.Challenge)
		{
			Decode(message);
		}

		/// <summary>
		/// Zeroes the challenge bytes when the object is collected.
		/// </summary>
		~ChallengeMessage()
		{
			// Destroy sensible information
			if (serverChallenge != null)
				Array.Clear(serverChallenge, 0, serverChallenge.Length);
		}

		public string TargetName
		{
			get { return targetName; }
			set { targetName = value; }
		}

        /// <exception cref="ArgumentNullException">Thrown when the argument is set to null.</exception>
		/// <exception cref="FormatException">Thrown when the argument is set to an array that does not conform to its length restriction of 8 bytes.</exception>
		public byte[] ServerChallenge
		{
			// Returns a copy, so callers cannot change the stored challenge through the returned
			// array.
			get { return (byte[]) serverChallenge.Clone(); }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ServerChallenge");
				if (value.Length != 8)
					throw new FormatException("Invalid ServerChallenge length.");
				serverChallenge = (byte[]) value.Clone();
			}
		}

		public AttributeValuePair[] TargetInformation
		{
			get
			{
				// Returns null unless the flags announce target information, whatever the field
				// holds.
				if ((Flags & NtlmFlags.NegotiateTargetInfo) == 0)
					return null;
				
				return (AttributeValuePair[]) targetInformation.Clone();
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("TargetInformation");
				targetInformation = (AttributeValuePair[]) value.Clone();
			}
		}

		protected override void Decode(byte[] message)
		{
			base.Decode(message);
			// Flags are read first because they decide whether the target name and target
			// information fields are parsed at all.
			Flags = (NtlmFlags) BitConverter.ToUInt32(message, 20);

			if ((Flags & NtlmFlags.RequestTarget) != 0)
			{
				int targetNameLength = BitConverter.ToUInt16(message, 12);
				uint targetNameOffset = BitConverter.ToUInt32(message, 16);

				// Unicode names take two bytes per character, so a length of 4 at offset 12 yields
				// a two-character name.
				if ((Flags & NtlmFlags.NegotiateUnicode) != 0)
				{
					// Unicode
					targetName = Encoding.Unicode.GetString(message, (int) targetNameOffset, targetNameLength);
				}
				else
				{
					// OEM
					targetName = Encoding.ASCII.GetString(message, (int) targetNameOffset, targetNameLength);
				}
			}

			Buffer.BlockCopy(message, 24, serverChallenge, 0, 8);

			if ((Flags & NtlmFlags.NegotiateTargetInfo) != 0)
			{
				int tigLength = BitConverter.ToUInt16(message, 40);
				uint tiOffset = BitConverter.ToUInt32(message, 44);
				int tiCount = 0;

				// Each attribute-value pair has a 2-byte type, a 2-byte value length, then the
				// value. A first pass counts pairs so the array can be sized. For example, values
				// of 6 and 0 bytes advance the offset by 10 and then 4, covering 14 bytes and
				// giving a count of 2.
				for (uint offset = tiOffset; offset < tiOffset + tigLength;
					offset += BitConverter.ToUInt16(message, (int) offset + 2) + 4u)
				{
					tiCount++;
				}

				targetInformation = new AttributeValuePair[tiCount];
				uint offset2 = tiOffset;
				uint i = 0;

				// The second pass walks the same offsets, copying each value that starts 4 bytes
				// past its pair header.
				while (offset2 < tiOffset + tigLength)
				{
					byte[] avValue = new byte[BitConverter.ToUInt16(message, (int) offset2 + 2)];
					Buffer.BlockCopy(message, ((int) offset2) + 4, avValue, 0, avValue.Length);
					targetInformation[i] = new AttributeValuePair(
						(AttributeType) BitConverter.ToUInt16(message, (int) offset2),
						avValue);
					offset2 += BitConverter.ToUInt16(message, ((int) offset2) + 2) + 4u;
					i++;
				}
			}
		}

		public override byte[] GetBytes()
		{
			ushort targetNameLength = 0;
			uint targetNameOffset = 40;
			byte[] encodedTargetName = null;

			ushort targetInfoLength = 0;
			uint targetInfoOffset = 40;

			// These flags are cleared and then set again only for fields actually present, so the
			// output flags match the payload.
			Flags &= ~(NtlmFlags.RequestTarget | NtlmFlags.NegotiateTargetInfo | NtlmFlags.NegotiateVersion);

			if (targetName != null)
			{
				Flags |= NtlmFlags.RequestTarget;

				if ((Flags & NtlmFlags.NegotiateUnicode) != 0)
				{
					encodedTargetName = Encoding.Unicode.GetBytes(targetName);
				}
				else
				{
					encodedTargetName = Encoding.ASCII.GetBytes(targetName);
				}

				targetNameLength = (ushort) encodedTargetName.Length;
				// Target information is placed directly after the name. A Unicode name "AB" is 4
				// bytes, which moves the offset from 40 to 44.
				targetInfoOffset += targetNameLength;
			}

			if (targetInformation != null)
			{
				targetInfoLength += GetTargetInformationLength(targetInformation);
			}

			byte[] message = PrepareMessage((ushort) (40 + targetNameLength + targetInfoLength));

			// Each length is written twice, as the length and as the maximum length, in
			// little-endian order.
			message[12] = message[14] = (byte) targetNameLength;
			message[13] = message[15] = (byte) (targetNameLength >> 8);
			message[16] = (byte) targetNameOffset;
			message[17] = (byte) (targetNameOffset >> 8);
			message[18] = (byte) (targetNameOffset >> 16);
			message[19] = (byte) (targetNameOffset >> 24);
			message[20] = (byte) Flags;
			message[21] = (byte) ((int) Flags >> 8);
			message[22] = (byte) ((int) Flags >> 16);
			message[23] = (byte) ((int) Flags >> 24);
			Buffer.BlockCopy(serverChallenge, 0, message, 24, serverChallenge.Length);
			message[40] = message[42] = (byte) targetInfoLength;
			message[41] = message[43] = (byte) (targetInfoLength >> 8);
			message[44] = (byte) targetInfoOffset;
			message[45] = (byte) (targetInfoOffset >> 8);
			message[46] = (byte) (targetInfoOffset >> 16);
			message[47] = (byte) (targetInfoOffset >> 24);
			
			if (targetName != null)
			{
				Buffer.BlockCopy(encodedTargetName, 0, message, (int) targetNameOffset, targetNameLength);
			}
			if (targetInformation != null)
			{
				GetTargetInformation(targetInformation, message, (int) targetInfoOffset);
			}

			return message;
		}
	}
}
