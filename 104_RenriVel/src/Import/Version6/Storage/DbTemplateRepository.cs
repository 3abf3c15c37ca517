/*
 * Reads message templates from the Templates table of the main database into template items, with
 * column positions found once by a SELECT * in the constructor. Each item gets its Guid from the
 * shared id-to-Guid map, looked up by the row id, and starts with an empty attachment list.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Template.Data;
using System.Data;

namespace RenriVel.Import.Version6.Storage;

internal class DbTemplateRepository : DbRepositoryV6<ITemplateRepositoryItem>
{
	/// <summary>
	/// Supplies the value each template's Guid is built from, looked up by the row id.
	/// </summary>
	private readonly IdToGuidMap idToGuidMap;
	private readonly int ordinalId;
	private readonly int ordinalName;
	private readonly int ordinalAllowEdit;
	private readonly int ordinalFontFamily;
	private readonly int ordinalFontSize;
	private readonly int ordinalFontIsBold;
	private readonly int ordinalFontIsItalic;

	private readonly int ordinalUseBackground;
	private readonly int ordinalBackgroundColor;
	private readonly int ordinalUseBackgroundPicture;
	private readonly int ordinalBackgroundPictureFilename;

	private readonly int ordinalBody;
	private readonly int ordinalTextColor;
	private readonly int ordinalSubject;
	private readonly int ordinalStyles;

	public DbTemplateRepository(DataStore dataStore, IdToGuidMap idToGuidMap)
		: base(dataStore, "", "Templates", ["main"])
	{
		this.idToGuidMap = idToGuidMap;

		using IDbCommand command = databaseConnection.CreateCommand();
		// Only the column names are used. A missing column makes GetOrdinal fail here rather than
		// in Load.
		command.CommandText = "SELECT * FROM Templates;";
		using IDataReader reader = command.ExecuteReader();
		ordinalId = reader.GetOrdinal("id");
		ordinalName = reader.GetOrdinal("name");
		ordinalAllowEdit = reader.GetOrdinal("allowEdit");
		ordinalBody = reader.GetOrdinal("body");
		ordinalStyles = reader.GetOrdinal("styles");
		
		ordinalSubject = reader.GetOrdinal("subject");

		ordinalFontFamily = reader.GetOrdinal("fontFamily");
		ordinalFontSize = reader.GetOrdinal("fontSize");
		ordinalFontIsBold = reader.GetOrdinal("fontIsBold");
		ordinalFontIsItalic = reader.GetOrdinal("fontIsItalic");
		ordinalTextColor = reader.GetOrdinal("textColor");

		ordinalUseBackground = reader.GetOrdinal("useBackground");
		ordinalBackgroundColor = reader.GetOrdinal("backgroundColor");
		ordinalUseBackgroundPicture = reader.GetOrdinal("useBackgroundPicture");
		ordinalBackgroundPictureFilename = reader.GetOrdinal("backgroundPictureFilename");
	}

	/// <summary>
	/// Text color is null only when its column is NULL. The background color is read only when
	/// useBackground is set. The picture file name is read only when both useBackground and
	/// useBackgroundPicture are set, so with useBackground off both are null whatever the other
	/// columns hold. All other columns, font size included, are read without NULL checks.
	/// </summary>
	protected override ITemplateRepositoryItem Load(IDataReader reader)
	{
		ulong id = (ulong)reader.GetInt64(ordinalId);
		return new TemplateRepositoryItem(id,
			new Guid(idToGuidMap.GetGuid(id)),
			reader.GetString(ordinalName),
			0,
			reader.GetBoolean(ordinalAllowEdit),
			reader.GetString(ordinalBody),
			reader.GetString(ordinalStyles),
			reader.GetString(ordinalSubject),
			reader.GetString(ordinalFontFamily),
			reader.GetInt32(ordinalFontSize),
			reader.GetBoolean(ordinalFontIsBold),
			reader.GetBoolean(ordinalFontIsItalic),
			reader.IsDBNull(ordinalTextColor)? null : reader.GetInt32(ordinalTextColor),
			reader.GetBoolean(ordinalUseBackground)? reader.GetInt32(ordinalBackgroundColor) : null,
			reader.GetBoolean(ordinalUseBackground) && reader.GetBoolean(ordinalUseBackgroundPicture)? reader.GetString(ordinalBackgroundPictureFilename) : null,
			null, null, null, null, new List<ITemplateAttachmentRepositoryItem>());
	}
}
