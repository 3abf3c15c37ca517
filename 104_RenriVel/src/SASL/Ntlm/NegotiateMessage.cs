namespace Sasl.Ntlm
{
	using System.Text;

	/// <summary>
	/// The first NTLM message, sent by the client to offer its flags and, if known, its domain
	/// (MS-NLMP 2.2.1.1).
	/// </summary>
	public class NegotiateMessage : NtlmMessage
	{
		private string domain;

		public NegotiateMessage() : base(NtlmMessageType.Negotiate)
		{
			Flags = NtlmFlags.NegotiateUnicode | NtlmFlags.NegotiateOem | NtlmFlags.NegotiateNtlm | NtlmFlags.NegotiateAlwaysSign;
		}

		/// <summary>
		/// The client's domain, sent in the OEM character set; null or empty sends none.
		/// </summary>
		public string Domain
		{
			get { return domain; }
			set { domain = value; }
		}

		public override byte[] GetBytes()
		{
			byte[] encodedDomain = string.IsNullOrEmpty(domain) ? new byte[0] : Encoding.ASCII.GetBytes(domain.ToUpperInvariant());

			if (encodedDomain.Length > 0)
				Flags |= NtlmFlags.NegotiateOemDomainSupplied;
			else
				Flags &= ~NtlmFlags.NegotiateOemDomainSupplied;

			const int payloadOffset = 32;
			byte[] message = PrepareMessage(payloadOffset + encodedDomain.Length);
			uint flags = (uint)Flags;

			message[12] = (byte)flags;
			message[13] = (byte)(flags >> 8);
			message[14] = (byte)(flags >> 16);
			message[15] = (byte)(flags >> 24);
			// DomainNameFields: length, maximum length, offset.
			message[16] = message[18] = (byte)encodedDomain.Length;
			message[17] = message[19] = (byte)(encodedDomain.Length >> 8);
			message[20] = (byte)payloadOffset;
			// WorkstationFields: none, the offset points at the end of the payload.
			message[28] = (byte)(payloadOffset + encodedDomain.Length);
			message[29] = (byte)((payloadOffset + encodedDomain.Length) >> 8);
			System.Buffer.BlockCopy(encodedDomain, 0, message, payloadOffset, encodedDomain.Length);

			return message;
		}
	}
}
