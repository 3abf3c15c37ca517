using System;
using System.IO;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
	/// <summary>
	/// This represents the IMAP "NIL" token, and is returned by fetch responses when 
	/// requested data is not available.
	/// </summary>
	public sealed class NilParameter : SpecialParameter
	{
		/// <summary>
		/// Outputs the string representation of this parameter.
		/// </summary>
		/// <returns>An empty string.</returns>
		public override string ToString()
		{
			return "";
		}

		/// <summary>
		/// Outputs this paramter in a form that is appropriate for the
		/// IMAP "encoder".
		/// </summary>
		/// <param name="wrStream"> Stream to write to.</param>
		/// <param name="command">Coomand to use to signal completion the event (Imap.Command)</param>
		/// <returns><c>false</c> if the command was completed before this finished, <c>true</c> otherwise.</returns>
		public override bool Output(TextWriter wrStream, Command command)
		{
			System.Diagnostics.Trace.WriteIf(Utils.Tracing.ImapTrace.TraceVerbose, "NIL");
			wrStream.Write("NIL");
			return true;
		}

		/// <summary>
		/// Indicate that the literal was received from the response stream.
		/// </summary>
		public override void Literal(TextWriter wrStream, string line)
		{
		}

		/// <summary>
		/// Constructs a NilParameter from the response stream.
		/// </summary>
		/// <param name="rdStream">Response stream to receive previous data from</param>
		/// <param name="input">Current response linel</param>
		/// <returns>A NilPrameter instance</returns>
		public static NilParameter FromStream(UnbufferedTextReader rdStream, ref string input)
		{
			if(input.StartsWith("NIL"))
			{
				input = input.Remove(0,3);
				return new NilParameter();
			}
			return null;
		}
	}
}
