/*
 * Reads signature snippets from the Signatures table of the main database, with column positions
 * found once by a SELECT * in the constructor. Each row becomes a Signature-type snippet whose
 * Guid comes from the shared id-to-Guid map, looked up by the row id.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using System.Data;

namespace RenriVel.Import.Version6.Storage;

internal class DbSignatureRepository : DbRepositoryV6<ISnippetRepositoryItem>
{
	private IdToGuidMap idToGuidMap;

	private readonly int ordinalId;
	private readonly int ordinalName;
	private readonly int ordinalAllowEdit;
	private readonly int ordinalBody;
	private readonly int ordinalStyles;

	public DbSignatureRepository(DataStore dataStore, IdToGuidMap idToGuidMap)
		: base(dataStore, "", "Signatures", ["main"])
	{
		this.idToGuidMap = idToGuidMap;

		using IDbCommand command = databaseConnection.CreateCommand();
		command.CommandText = "SELECT * FROM Signatures;";
		using IDataReader reader = command.ExecuteReader();
		ordinalId = reader.GetOrdinal("id");
		ordinalName = reader.GetOrdinal("name");
		ordinalAllowEdit = reader.GetOrdinal("allowEdit");
		ordinalBody = reader.GetOrdinal("body");
		ordinalStyles = reader.GetOrdinal("styles");
	}

	/// <summary>
	/// Name, allowEdit, body and styles are read without NULL checks, so a NULL in any of them
	/// throws. The row id both identifies the item and selects its Guid from the map.
	/// </summary>
	protected override ISnippetRepositoryItem Load(IDataReader reader)
	{
		ulong id = (ulong)reader.GetInt64(ordinalId);
		return new SnippetRepositoryItem(id, new Guid(idToGuidMap.GetGuid(id)),
			SnippetType.Signature,
			reader.GetString(ordinalName), 0,
			reader.GetBoolean(ordinalAllowEdit),
			reader.GetString(ordinalBody),
			reader.GetString(ordinalStyles),
			null, null, null, null);
	}
}
