/*
 * Turns the raw bytes of an ALERT response code into a message string: TryParse decodes them as
 * UTF-8 and fails on empty or whitespace-only text, and the resulting object converts implicitly
 * to that string.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Imap.Base;

public class AlertResponseCode : IResponseCode
{
	public string AlertMessage { get; }

	private AlertResponseCode(string message) =>
		AlertMessage = message;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out AlertResponseCode? alert)
	{
		alert = null;

		if (input.IsEmpty)
		{
			return false;
		}

		string text = input.GetUtf8String();

		if (string.IsNullOrWhiteSpace(text))
		{
			return false;
		}

		alert = new AlertResponseCode(text);
		return true;
	}

	public static implicit operator string(AlertResponseCode alert) => alert.AlertMessage;

	public override string ToString() => $"[ALERT {AlertMessage}]";
}
