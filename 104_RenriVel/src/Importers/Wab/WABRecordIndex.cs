/*
 * Reads a table of (Id, Offset) pairs and parses the record at each offset into a dictionary keyed
 * by Id. Count is the raw table size, so it includes deleted records.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using RenriVel.Utils;

namespace RenriVel.Importers.Wab
{
	internal class WABRecordIndex : IEnumerable<WABRecord>
	{
		#region Constructors and Destructors

		public WABRecordIndex( Stream inputStream, uint offset, uint count )
		{
			// Each entry is 8 bytes, so 100 entries need 800 bytes after the offset. The long cast
			// keeps a large count from overflowing.
			if( offset > inputStream.Length ||
				(long)count * Marshal.SizeOf( typeof( IndexRecordStruct ) ) > inputStream.Length - offset )
				throw new InvalidDataException();

			IndexRecordStruct[] array = new IndexRecordStruct[ count ];
			recordList = new Dictionary<uint, WABRecord>();

			BinaryReader reader = new BinaryReader( inputStream );
			inputStream.Seek( offset, SeekOrigin.Begin );

			// The whole table is read before any record is parsed, because each WABRecord seeks
			// the shared stream away from the table.
			for( int i = 0; i < count; ++i )
			{
				IndexRecordStruct record = Utils.Utils.ReadStruct<IndexRecordStruct>(reader);
				array[ i ] = record;
			}
			for( int i = 0; i < count; ++i )
			{
				uint id = array[ i ].Id;
				// A repeated Id makes Dictionary.Add throw ArgumentException.
				recordList.Add( id, new WABRecord( inputStream, array[ i ].Offset ) );
			}
			this.count = count;
		}

		#endregion Constructors and Destructors

		#region Properties

		public uint Count
		{
			get { return count; }
		}

		#endregion Properties
		#region Public methods

		/// <summary>
		/// Records come in Dictionary order, which is not guaranteed to follow id or file order.
		/// </summary>
		public IEnumerator<WABRecord> GetEnumerator()
		{
			return recordList.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return recordList.Values.GetEnumerator();
		}

		#endregion Public methods

		#region Private

		[StructLayout( LayoutKind.Sequential, Pack = 1 )]
		private struct IndexRecordStruct
		{
			internal uint Id;
			internal uint Offset;
		}

		private Dictionary<uint, WABRecord> recordList;
		private uint count;

		#endregion Private
	}
}
