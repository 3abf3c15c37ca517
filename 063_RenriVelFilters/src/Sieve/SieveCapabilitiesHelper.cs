/*
 * Turns a SieveCapabilities flag set into the text of a Sieve require directive. Each set flag
 * appends its quoted extension name and a comma, in the fixed order of the checks below rather
 * than flag order; the trailing comma is then swapped for the closing bracket, semicolon and CRLF.
 */
using System;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Helper class for capabilities.
/// </summary>
public static class SieveCapabilitiesHelper {
	/// <summary>
	/// Generates sieve script with require directive generated.
	/// </summary>
	/// <param name="capabilities">Capabilities to include in require directive.</param>
	/// <returns>Return require directive with given capabilities.</returns>
	public static string GenerateRequireFromCapabilities(this SieveCapabilities capabilities) {
		// None leaves this empty string as the result, so callers get no require line at all.
		var str = string.Empty;

		if (capabilities != SieveCapabilities.None) {
			str = "require [";

			if (capabilities.HasFlag(SieveCapabilities.FileInto))
				str += "\"fileinto\",";
			if (capabilities.HasFlag(SieveCapabilities.ComparatorAsciiNumeric))
				str += "\"comparator-i;ascii-numeric\",";
			if (capabilities.HasFlag(SieveCapabilities.Relational))
				str += "\"relational\",";
			if (capabilities.HasFlag(SieveCapabilities.Copy))
				str += "\"copy\",";
			if (capabilities.HasFlag(SieveCapabilities.Body))
				str += "\"body\",";
			if (capabilities.HasFlag(SieveCapabilities.Mime))
				str += "\"mime\",";
			if (capabilities.HasFlag(SieveCapabilities.Imap4Flags))
				str += "\"imap4flags\",";
			if (capabilities.HasFlag(SieveCapabilities.Environment))
				str += "\"environment\",";
			if (capabilities.HasFlag(SieveCapabilities.IHave))
				str += "\"ihave\",";
			if (capabilities.HasFlag(SieveCapabilities.ExtList))
				str += "\"extlists\",";
			if (capabilities.HasFlag(SieveCapabilities.Date))
				str += "\"date\",";
			if (capabilities.HasFlag(SieveCapabilities.Index))
				str += "\"index\",";
			if (capabilities.HasFlag(SieveCapabilities.IceWarpExtensions))
				str += "\"icewarpextensions\",";
			if (capabilities.HasFlag(SieveCapabilities.Envelope))
				str += "\"envelope\",";
			if (capabilities.HasFlag(SieveCapabilities.Regex))
				str += "\"regex\",";
			if (capabilities.HasFlag(SieveCapabilities.Enotify))
				str += "\"enotify\",";
			if (capabilities.HasFlag(SieveCapabilities.EReject))
				str += "\"reject\",";
			if (capabilities.HasFlag(SieveCapabilities.EditHeader))
				str += "\"editheader\",";
			if (capabilities.HasFlag(SieveCapabilities.VirusTest))
				str += "\"virustest\",";
			if (capabilities.HasFlag(SieveCapabilities.SpamTest))
				str += "\"spamtest\",";
			if (capabilities.HasFlag(SieveCapabilities.EmExtensions))
				str += "\"emextensions\",";

			// Slicing drops the last comma. Example: FileInto | Body first builds require
			// ["fileinto","body", and this line turns it into require ["fileinto","body"];
			// followed by CRLF.
			str = str[..^1] + "];\r\n";
		}

		return str;
	}
}
