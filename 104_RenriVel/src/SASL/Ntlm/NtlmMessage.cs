/*
 * Common base for NTLM messages. It keeps the message type and flags, builds the 12-byte start of
 * an outgoing message and checks that start when decoding. It also serializes target information
 * pairs, while subclasses produce their full bytes through GetBytes.
 */
using System;

namespace Sasl.Ntlm
{
	/// <summary>
	/// Abstract NTLM message base class.
	/// </summary>
	public abstract class NtlmMessage
	{
		// NTLMSSP signature.
		private static byte[] header = {(byte) 'N', (byte) 'T', (byte) 'L', (byte) 'M', 
										(byte) 'S', (byte) 'S', (byte) 'P', (byte) '\0'};
		
		/// <summary>
		/// Fixed at construction; PrepareMessage writes it and Decode requires an incoming message
		/// to match it.
		/// </summary>
		private NtlmMessageType type;
		
		private NtlmFlags flags;
		
		public abstract byte[] GetBytes();
		
		protected NtlmMessage(NtlmMessageType type)
		{
			this.type = type;
		}
		
		public NtlmFlags Flags
		{
			get { return flags; }
			set { flags = value; }
		}
		
		public NtlmMessageType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Allocates messageSize bytes, which must be at least 12, then writes the 8-byte signature
		/// followed by the type as a little-endian 32-bit value in bytes 8 to 11; a type value of 2
		/// gives 02 00 00 00.
		/// </summary>
		protected byte[] PrepareMessage(int messageSize)
		{
			byte[] bytes = new byte[messageSize];
			uint messageType = (uint)type;

			Array.Clear(bytes, 12, messageSize - 12);
			Buffer.BlockCopy(header, 0, bytes, 0, 8);
			bytes[8] = (byte)messageType;
			bytes[9] = (byte)(messageType >> 8);
			bytes[10] = (byte)(messageType >> 16);
			bytes[11] = (byte)(messageType >> 24);
			return bytes;
		}
		
		/// <summary>
		/// Throws ArgumentException unless the message has at least 12 bytes, starts with the
		/// signature and carries this instance's type in bytes 8 to 11.
		/// </summary>
		protected virtual void Decode(byte[] message)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			if (message.Length < 12)
				throw new ArgumentException("Invalid message length.");

			for (int i = 0; i < header.Length; i++)
			{
				if (message[i] != header[i])
					throw new ArgumentException("Invalid message header.");
			}

			uint messageType = BitConverter.ToUInt32(message, 8);
			
			if (messageType != (uint)type)
				throw new ArgumentException("Invalid message type.");
		}
		
		/// <summary>
		/// Each pair takes 4 header bytes plus its value, so values of 6 and 10 bytes give 24; a
		/// null array gives 0.
		/// </summary>
		protected static ushort GetTargetInformationLength(AttributeValuePair[] targetInformation)
		{
			if (targetInformation == null)
				return 0;
			
			ushort length = 0;
			
			for (int i = 0; i < targetInformation.Length; i++)
			{
				length += (ushort)(targetInformation[i].Value.Length + 4);
			}
			
			return length;
		}
		
		/// <summary>
		/// Writes each pair as a 2-byte type and a 2-byte length, both little-endian, followed by
		/// the value; the buffer needs room for GetTargetInformationLength bytes starting at
		/// offset.
		/// </summary>
		protected static void GetTargetInformation(AttributeValuePair[] targetInformation, byte[] buffer, int offset)
		{
			int pos = offset;
			int length;
			
			for (int i = 0; i < targetInformation.Length; i++)
			{
				// A value longer than 65535 bytes is cut to 65535 so its length fits the 2-byte
				// field.
				length = Math.Min(targetInformation[i].Value.Length, ushort.MaxValue);
				buffer[pos] = (byte) targetInformation[i].Type;
				buffer[pos + 1] = (byte)((uint) targetInformation[i].Type >> 8);
				buffer[pos + 2] = (byte) length;
				buffer[pos + 3] = (byte)(length >> 8);
				Buffer.BlockCopy(targetInformation[i].Value, 0, buffer, pos + 4, length);
				pos += length + 4;
			}
		}
	}
}
