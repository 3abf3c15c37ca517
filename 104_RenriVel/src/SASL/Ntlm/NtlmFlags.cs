/*
 * Defines the NTLM negotiate flags, message type codes and target information attribute ids, and
 * each enum value is the number written on the wire. NtlmFlags is a [Flags] uint bit set: values
 * combine with | and are cleared with & ~, as NegotiateMessage.GetBytes does before writing the
 * uint little-endian into bytes 12 to 15.
 */
namespace Sasl.Ntlm
{
	using System;

	/// <summary>
	/// The NTLM negotiate flags (MS-NLMP 2.2.2.5).
	/// </summary>
	[Flags]
	public enum NtlmFlags : uint
	{
		NegotiateUnicode = 0x00000001,
		NegotiateOem = 0x00000002,
		RequestTarget = 0x00000004,
		NegotiateSign = 0x00000010,
		NegotiateSeal = 0x00000020,
		NegotiateDatagram = 0x00000040,
		NegotiateLmKey = 0x00000080,
		NegotiateNtlm = 0x00000200,
		Anonymous = 0x00000800,
		NegotiateOemDomainSupplied = 0x00001000,
		NegotiateOemWorkstationSupplied = 0x00002000,
		NegotiateAlwaysSign = 0x00008000,
		TargetTypeDomain = 0x00010000,
		TargetTypeServer = 0x00020000,
		NegotiateExtendedSessionSecurity = 0x00080000,
		NegotiateIdentify = 0x00100000,
		RequestNonNTSessionKey = 0x00400000,
		NegotiateTargetInfo = 0x00800000,
		NegotiateVersion = 0x02000000,
		Negotiate128 = 0x20000000,
		NegotiateKeyExchange = 0x40000000,
		/// <summary>
		/// The uint base type lets this top bit, 0x80000000, be declared without an overflow.
		/// </summary>
		Negotiate56 = 0x80000000,
	}

	/// <summary>
	/// The NTLM message types (MS-NLMP 2.2.1).
	/// </summary>
	public enum NtlmMessageType : uint
	{
		Negotiate = 1,
		Challenge = 2,
		Authenticate = 3,
	}

	/// <summary>
	/// The attribute ids of the target information list (MS-NLMP 2.2.2.1, AvId).
	/// </summary>
	public enum AttributeType : ushort
	{
		EOL = 0,
		NbComputerName = 1,
		NbDomainName = 2,
		DnsComputerName = 3,
		DnsDomainName = 4,
		DnsTreeName = 5,
		Flags = 6,
		Timestamp = 7,
		SingleHost = 8,
		TargetName = 9,
		ChannelBindings = 10,
	}
}
