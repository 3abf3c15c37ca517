/*
 * Reads a string column by name, returning null where the column holds a database null.
 */
using System.Data;

namespace RenriVel.Storage.Data
{
	public static class ReaderExtensions
	{
		public static string? GetNullableString(this IDataReader reader, string columnName)
		{
			var columnIndex = reader.GetOrdinal(columnName);

			return reader.IsDBNull(columnIndex) ? null : reader.GetString(columnIndex);
		}
	}
}
