/*
 * Reads the fixed header at the stream's current position and exposes the first table as a record
 * index. The stream is kept but not disposed here, so RecordIndex must be read while the caller
 * still has the stream open.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Wab
{
	internal class WABFileHeader
	{
		#region Constructors and Destructors

		internal WABFileHeader( Stream inputStream )
		{
			BinaryReader reader = new BinaryReader( inputStream );
			this.buffer = RenriVel.Utils.Utils.ReadStruct<FileHeaderStruct>(reader);

			// FormatException is raised only when all four byte comparisons differ from their
			// expected values.
			if( buffer.Unknown[ 0 ] != 0x9C && buffer.Unknown[ 1 ] != 0xCB && buffer.Unknown[ 2 ] != 0xCB && buffer.Unknown[ 2 ] != 0x8D)
				throw new FormatException( Resources.Importers.Wab.NotAWabFile );

			this.inputStream = inputStream;
		}

		#endregion Constructors and Destructors

		#region Properties


		/// <summary>
		/// Each read parses the whole index and every record again. No result is cached.
		/// </summary>
		public WABRecordIndex RecordIndex
		{
			get
			{
				try
				{
					return new WABRecordIndex
						(
						inputStream,
						buffer.Tables[ 0 ].Offset,
						buffer.Tables[ 0 ].Count
						);
				}
				catch( Exception x )
				{
					// The table values and the process memory size are attached to the exception's
					// Data, and the bare throw rethrows the original exception.
					x.Data.Add( "offset", buffer.Tables[ 0 ].Offset );
					x.Data.Add( "count", buffer.Tables[ 0 ].Count );
					x.Data.Add( "type", buffer.Tables[ 0 ].Type );
					x.Data.Add( "GetTotalMemory", GC.GetTotalMemory(false) );
					throw;
				}
			}
		}

		#endregion Properties

		#region Private

		/// <summary>
		/// With Pack = 1 the header is 16 + 4 + 4 + 6 × 16 = 120 bytes, read field by field in
		/// order.
		/// </summary>
		[StructLayout( LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi )]
		private struct FileHeaderStruct
		{
			[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
			internal byte[] Unknown;
			internal uint Count1;
			internal uint Count2;
			[MarshalAs( UnmanagedType.ByValArray, SizeConst = 6 )]
			internal TableHeaderStruct[] Tables;
		}

		[StructLayout( LayoutKind.Sequential, Pack = 1 )]
		private struct TableHeaderStruct
		{
			internal uint Type;
			internal uint Size;
			internal uint Offset;
			internal uint Count;
		}

		private FileHeaderStruct buffer;
		private readonly Stream inputStream;

		#endregion Private
	}
}
