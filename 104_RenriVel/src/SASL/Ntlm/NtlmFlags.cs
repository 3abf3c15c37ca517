using System;

namespace Sasl.Ntlm
{
	/// <summary>
	/// NTLM negotiate flags carried in NEGOTIATE, CHALLENGE and AUTHENTICATE messages, with the bit
	/// values of the NTLM protocol (MS-NLMP 2.2.2.5).
	/// </summary>
	[Flags]
	public enum NtlmFlags : uint
	{
		NegotiateUnicode = 0x00000001,
		NegotiateOEM = 0x00000002,
		RequestTarget = 0x00000004,
		NegotiateNtlm = 0x00000200,
		TargetTypeDomain = 0x00010000,
		NegotiateExtendedSessionSecurity = 0x00080000,
		NegotiateTargetInfo = 0x00800000,
		NegotiateVersion = 0x02000000,
		Negotiate128 = 0x20000000,
	}

	/// <summary>
	/// Attribute id (AvId) of an entry in the target information of a CHALLENGE message
	/// (MS-NLMP 2.2.2.1), read as a 16-bit number.
	/// </summary>
	public enum AttributeType : ushort
	{
	}
}
