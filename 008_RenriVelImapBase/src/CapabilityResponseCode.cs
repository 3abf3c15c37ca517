/*
 * Wraps the raw bytes of a CAPABILITY response code in a CapabilityNotification, which does the
 * actual interpretation.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Imap.Base;

public class CapabilityResponseCode : IResponseCode
{
	public IImapCapabilities Capabilities { get; }

	private CapabilityResponseCode(IImapCapabilities capabilities) =>
		Capabilities = capabilities;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out CapabilityResponseCode? capabilities)
	{
		// Returns true for any input, including empty input; whatever checking the bytes get
		// happens inside CapabilityNotification.
		capabilities = new CapabilityResponseCode(new CapabilityNotification(input));
		return true;
	}

	public override string ToString() => $"[CAPABILITY]";
}
