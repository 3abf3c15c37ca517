using System.Data;

namespace RenriVel.Import.Version6.Storage
{
	/// <summary>
	/// Reads the integer columns of the old store by column name; SQLite keeps them as 64-bit
	/// signed values, which ids and flag sets take unsigned.
	/// </summary>
	internal static class DataReaderExtensions
	{
		public static long GetInt64(this IDataReader reader, string columnName)
		{
			return reader.GetInt64(reader.GetOrdinal(columnName));
		}

		public static ulong GetUInt64(this IDataReader reader, string columnName)
		{
			return (ulong)reader.GetInt64(columnName);
		}
	}
}
