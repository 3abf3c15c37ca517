using System;
using System.Text;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Appends timestamped lines to a diagnostic log kept in memory, dropping the oldest text once
	/// the log grows past its limit.
	/// </summary>
	internal static class LoggingHelper
	{
		private const int MaxLength = 100000;

		public static void AppendWithLimit(StringBuilder log, string source, string text)
		{
			if (log == null)
				return;

			lock (log)
			{
				log.Append(DateTime.Now.ToString("HH:mm:ss.fff")).Append(' ').Append(source).Append(": ").AppendLine(text);
				if (log.Length > MaxLength)
					log.Remove(0, log.Length - MaxLength);
			}
		}
	}
}
