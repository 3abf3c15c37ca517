using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
	/// <summary>
	/// This class represents an IMAP literal. It takes a stream of bytes as input, 
	/// and holds onto them until the command is ready to send them.
	/// </summary>
	public sealed class LiteralParameter : SpecialParameter, IDisposable
	{
		private readonly Stream stream;
		private readonly Int64 streamSize;
		private readonly AutoResetEvent eventLiteral;

		/// <summary>
		/// Constructs an IMAP literal from a given stream of the given length.
		/// </summary>
		/// <param name="stream">The stream containing the literal to send.</param>
		/// <param name="streamSize">The overall length of the stream in bytes.</param>
		public LiteralParameter(Stream stream, Int64 streamSize)
		{
			if (streamSize == -1L)
			{
				MemoryStream newStream = new MemoryStream();

				Utils.Utils.CopyStream(stream, newStream);
				stream = newStream;
				stream.Position = 0;
				streamSize = stream.Length;
			}
			this.stream = stream;
			this.streamSize = streamSize;
			this.eventLiteral = new AutoResetEvent(false);
		}

		/// <summary>
		/// Constructs an IMAP literal from a given stream, using its length
		/// as the amount of data to send.
		/// </summary>
		/// <param name="stream">The stream containing the data to send.</param>
		public LiteralParameter(Stream stream) : this(stream, stream.CanSeek?stream.Length : -1L)
		{
		}

		/// <summary>
		/// Finalises an IMAP Literal
		/// </summary>
		~LiteralParameter() 
		{
			Dispose();
		}

		public void Dispose()
		{
			eventLiteral.Close();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Outputs the string representation of this parameter.
		/// </summary>
		/// <returns>The literal prefix, as used in literal+ and regular literals.</returns>
		public override string ToString()
		{
			return "{"+streamSize.ToString(CultureInfo.InvariantCulture)+"}";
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
			long remaining = streamSize;

			byte[] data = new byte[65536];
			WaitHandle[] wait = new WaitHandle[2] {eventLiteral, command.CompletionEvent};
			Trace.WriteLineIf(Utils.Tracing.ImapTrace.TraceVerbose, ToString());
			wrStream.WriteLine(ToString());
			wrStream.Flush();

			if (WaitHandle.WaitAny(wait) == 1) return false;

			while (remaining > 0)
			{
				int count=stream.Read(data, 0, (int)Math.Min(remaining, (long)data.Length));
				((StreamWriter)wrStream).BaseStream.Write(data, 0, count);
				remaining -= count;
			}

			wrStream.Flush();
			return true;
		}

		public override void Literal(TextWriter wrStream, string line)
		{
			eventLiteral.Set();
		}
        
		public static byte[] FromStream(UnbufferedTextReader rdStream, ref string input)
		{
			int length;
			byte[] buffer;
			int remaining;

			string literalSize = input.Substring(input[0] == '~' ? 2 : 1, input.IndexOf('}') - (input[0] == '~' ? 2 : 1));
			length = int.Parse(literalSize, CultureInfo.InvariantCulture);
			if (length < 0)
				throw new FormatException("Invalid literal size.");
			buffer = new byte[Math.Min(length, 65536)];
			remaining = length;
			using (MemoryStream data = new MemoryStream())
			{
				while (remaining > 0)
				{
					int count = rdStream.BaseStream.Read(buffer, 0, Math.Min(remaining, buffer.Length));
					if (count <= 0)
						throw new EndOfStreamException();
					data.Write(buffer, 0, count);
					remaining -= count;
				}
				input = rdStream.ReadLine();
				return data.ToArray();
			}
		}
	}
}
