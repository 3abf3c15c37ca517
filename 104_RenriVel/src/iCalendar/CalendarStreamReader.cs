using System;
using System.IO;
using System.Text;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Defines a means for CRLF and folding removal.
	/// </summary>
	public sealed class CalendarStreamReader : IDisposable
	{
		/// <summary>
		/// bufferedLine holds one line read ahead to detect folding; bufferedLength counts the
		/// characters behind it, skipped empty lines included, until they are added to position.
		/// </summary>
		private string bufferedLine;
		private int bufferedLength;
		private readonly StreamReader streamReader;
		private int position;
		
		/// <summary>
		/// Gets if the end of the stream is reached.
		/// </summary>
		public bool EndOfStream
		{
			get
			{
				// Reflects only the underlying reader, so it can be true while a read-ahead line
				// is still to be returned by ReadLine.
				return streamReader.EndOfStream;
			}
		}
		
		/// <summary>
		/// Gets the base Stream of this instance.
		/// </summary>
		public Stream BaseStream
		{
			get 
			{
				return streamReader.BaseStream;
			}
		}
		
		/// <summary>
		/// Creates an instance of a CalendarReader using UTF8 encoding.
		/// </summary>
		/// <param name="stream">Stream.</param>
		/// <exception cref="ArgumentNullException">Stream was null.</exception>
		public CalendarStreamReader(Stream stream)
		{
			streamReader = new StreamReader(stream, Encoding.UTF8);
		}
		
		/// <summary>
		/// Creates an instance of a CalendarReader using specified encoding.
		/// </summary>
		/// <param name="stream">Stream to read from.</param>
		/// <param name="encode">Encoding that is expected in the stream.</param>
		/// <exception cref="ArgumentNullException">Any argument was null.</exception>
		public CalendarStreamReader(Stream stream, Encoding encode)
		{
			this.streamReader = new StreamReader(stream, encode);
		}
		
		/// <summary>
		/// Reads a next lline from the underlying stream.
		/// </summary>
		/// <returns>Next line or null.</returns>
		public string ReadLine()
		{				
			// Empty lines are dropped. A line starting with a space or tab continues the previous
			// one with that one character removed: "SUMMARY:ab" then " cd" gives "SUMMARY:abcd".
			// Null is returned only at end of stream.
			string line;
			StringBuilder result = new StringBuilder();
			
			if(bufferedLine != null)
			{
				line = bufferedLine;
				bufferedLine = null;
				position += bufferedLength;
				bufferedLength = 0;
			}
			else
			{
				do
				{
					line = streamReader.ReadLine();
					if(line != null)
					{
						// Counts two characters per line ending, assuming CRLF.
						position += line.Length + 2;
					}
						
				} while(line != null && line.Length == 0); //skip all empty lines, since we are forced to read lines here
			}
			
			while(true)
			{
				if(line == null)
				{
					if(result.Length == 0)
					{
						return null;
					}
					else
					{
						break;
					}
				}
				result.Append(line);
				
				do
				{
					bufferedLine = streamReader.ReadLine();
					if(bufferedLine != null)
					{
						bufferedLength += bufferedLine.Length + 2;
					}
				} while(bufferedLine != null && bufferedLine.Length == 0);
				
				//see if eof read
				if(bufferedLine == null) 
				{
					line = bufferedLine;
					position += bufferedLength;
					bufferedLength = 0;
				}
				//see if this is folded line
				else if(bufferedLine.Length > 0 && (bufferedLine[0] == ' ' 
				        || bufferedLine[0] == '\t'))
				{
					line = bufferedLine.Substring(1);
					position += bufferedLength;
					bufferedLength = 0;
					continue;
				}
				else //otherwise break
				{
					break;
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Gets the current position.
		/// </summary>
		/// <remarks>
		/// Position is only updated when ReadLine method returns and it is
		/// not 100 % secure since only an approximation.
		/// </remarks>
		public int Position 
		{
			get 
			{
				return position;
			}
		}
		
		public void Dispose()
		{
			// Closing the StreamReader also closes the stream passed to the constructor.
			if(streamReader != null) streamReader.Close();
		}
	}
}
