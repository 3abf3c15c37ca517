/*
 * Implements the partial data-access methods of DbTemplateRepository as parameterized SQL over the
 * Templates, TemplateContent and TemplateAttachment tables. Each method hands its command text and
 * named parameter tuples to ExecuteDbReader, ExecuteDbCommand or ExecuteDbScalar. Body, styles and
 * attachments are keyed by the template's id, passed as parentId. Inserts and loads pass null as
 * the transaction, while the single-column Templates updates take the caller's transaction, so a
 * caller can group several of them. Values are bound as parameters and are not spliced into the
 * SQL text.
 */
using System;
using System.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Template.Data;

/// <summary>
/// The bodies of the [ExecuteDbCommand] methods; their command texts are those of the attributes.
/// </summary>
public partial class DbTemplateRepository
{
	/// <summary>
	/// Columns are mapped by ordinal in SELECT order: the id is read as Int64 and cast to ulong,
	/// and a NULL contentId or contentType becomes null. The reader is returned unread, unlike
	/// LoadBodyAndStylesInternal, which takes its first row and disposes the reader itself.
	/// </summary>
	private partial ITypedDataReader<AttachmentRow> LoadAttachmentsRows(ulong parentId)
		=> ExecuteDbReader(null, "SELECT id, fileName, size, contentId, contentType FROM TemplateAttachment WHERE parentId = @parentId",
			r => new AttachmentRow((ulong)r.GetInt64(0), r.GetString(1), r.GetInt64(2), r.IsDBNull(3) ? null : r.GetString(3), r.IsDBNull(4) ? null : r.GetString(4)),
			("@parentId", parentId));

	/// <summary>
	/// The nullable tuple tells "no row" apart from a row with NULL styles: no TemplateContent row
	/// for parentId 5 gives null, while a row with body "x" and NULL styles gives ("x", null). Only
	/// the first row is used if there are several.
	/// </summary>
	private partial (string Body, string? Styles)? LoadBodyAndStylesInternal(ulong parentId)
		=> ExecuteDbReader<(string Body, string? Styles)?>(null, "SELECT body, styles FROM TemplateContent WHERE parentId = @parentId",
			r => (r.GetString(0), r.IsDBNull(1) ? null : r.GetString(1)), ("@parentId", parentId)).FirstOrDefaultAndDispose();

	/// <summary>
	/// Writes a new content row and does not look for an existing one with the same parentId.
	/// </summary>
	private partial void AddBodyStyles(ulong parentId, string body, string? styles)
		=> ExecuteDbCommand(null, "INSERT INTO TemplateContent (parentId, body, styles) VALUES (@parentId, @body, @styles);", ("@parentId", parentId), ("@body", body), ("@styles", styles));

	private partial long AddAttachment(ulong parentId, string fileName, long size, string? contentId, string? contentType)
		=> (long)ExecuteDbScalar(null, "INSERT INTO TemplateAttachment (parentId, FileName, Size, Content, contentId, contentType) VALUES (@parentId, @fileName, @size, zeroblob(@size), @contentId, @contentType); SELECT last_insert_rowid();", ("@parentId", parentId), ("@fileName", fileName), ("@size", size), ("@contentId", contentId), ("@contentType", contentType))!;

	/// <summary>
	/// Removes every attachment of the parent; a parent with none is no error, because the
	/// statement then simply affects no rows.
	/// </summary>
	private partial void DeleteAttachments(ulong parentId)
		=> ExecuteDbCommand(null, "DELETE FROM TemplateAttachment WHERE parentId = @parentId", ("@parentId", parentId));

	/// <summary>
	/// The id is supplied by the caller rather than generated by the insert, and all twenty columns
	/// are written in one statement. Each placeholder needs a parameter tuple of the same name.
	/// </summary>
	private partial void AddTemplate(ulong id, Guid uniqueId, string name, int priority, bool allowEdit,
		string subject, string? fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string? backgroundImage,
		string? addr_to, string? addr_cc, string? addr_bcc, VersionId version, int? emSyncPayloadFormatVersion, bool? isModifiedOnClient,
		DataSource dataSource)
		=> ExecuteDbCommand(null, """
		INSERT INTO "Templates" ("id", "uniqueId", "name", "priority", "allowEdit", "subject",
		"fontFamily", "fontSize", "fontIsBold", "fontIsItalic", "textColor", "backgroundColor",
		                       "backgroundImage", "addr_to", "addr_cc", "addr_bcc", "version", "emSyncPayloadFormatVersion", "isModifiedOnClient", "dataSource")
		VALUES (@id, @uniqueId, @name, @priority, @allowEdit, @subject, @fontFamily, @fontSize, @fontIsBold,
		      @fontIsItalic, @textColor, @backgroundColor, @backgroundImage,
			      @addr_to, @addr_cc, @addr_bcc, @version, @emSyncPayloadFormatVersion, @isModifiedOnClient, @dataSource);
		""", ("@id", id), ("@uniqueId", uniqueId), ("@name", name), ("@priority", priority), ("@allowEdit", allowEdit), ("@subject", subject), ("@fontFamily", fontFamily), ("@fontSize", fontSize), ("@fontIsBold", fontIsBold), ("@fontIsItalic", fontIsItalic), ("@textColor", textColor), ("@backgroundColor", backgroundColor), ("@backgroundImage", backgroundImage), ("@addr_to", addr_to), ("@addr_cc", addr_cc), ("@addr_bcc", addr_bcc), ("@version", version), ("@emSyncPayloadFormatVersion", emSyncPayloadFormatVersion), ("@isModifiedOnClient", isModifiedOnClient), ("@dataSource", dataSource));

	/// <summary>
	/// An UPDATE that matches no row affects nothing and raises no error, so calling this before
	/// AddBodyStyles leaves the template without content.
	/// </summary>
	private partial void UpdateBodyStyles(ulong parentId, string body, string? styles)
		=> ExecuteDbCommand(null, "UPDATE TemplateContent SET body=@body, styles=@styles WHERE parentId = @parentId", ("@parentId", parentId), ("@body", body), ("@styles", styles));

	/// <summary>
	/// Each single-column update writes one column of the Templates row whose id matches and leaves
	/// the other columns as they are; an unknown id changes nothing.
	/// </summary>
	private partial void UpdateTemplateName(IDbTransaction? transaction, ulong id, string name)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"name\"=@name WHERE id=@id", ("@id", id), ("@name", name));

	private partial void UpdateTemplatePriority(IDbTransaction? transaction, ulong id, int priority)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"priority\"=@priority WHERE id=@id", ("@id", id), ("@priority", priority));

	private partial void UpdateTemplateAllowEdit(IDbTransaction? transaction, ulong id, bool allowEdit)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"allowEdit\"=@allowEdit WHERE id=@id", ("@id", id), ("@allowEdit", allowEdit));

	private partial void UpdateTemplateSubject(IDbTransaction? transaction, ulong id, string subject)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"subject\"=@subject WHERE id=@id", ("@id", id), ("@subject", subject));

	private partial void UpdateTemplateFontFamily(IDbTransaction? transaction, ulong id, string? fontFamily)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"fontFamily\"=@fontFamily WHERE id=@id", ("@id", id), ("@fontFamily", fontFamily));

	private partial void UpdateTemplateFontSize(IDbTransaction? transaction, ulong id, int fontSize)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"fontSize\"=@fontSize WHERE id=@id", ("@id", id), ("@fontSize", fontSize));

	private partial void UpdateTemplateFontIsBold(IDbTransaction? transaction, ulong id, bool fontIsBold)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"fontIsBold\"=@fontIsBold WHERE id=@id", ("@id", id), ("@fontIsBold", fontIsBold));

	private partial void UpdateTemplateFontIsItalic(IDbTransaction? transaction, ulong id, bool fontIsItalic)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"fontIsItalic\"=@fontIsItalic WHERE id=@id", ("@id", id), ("@fontIsItalic", fontIsItalic));

	private partial void UpdateTemplateTextColor(IDbTransaction? transaction, ulong id, int? textColor)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"textColor\"=@textColor WHERE id=@id", ("@id", id), ("@textColor", textColor));

	private partial void UpdateTemplateBackgroundColor(IDbTransaction? transaction, ulong id, int? backgroundColor)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"backgroundColor\"=@backgroundColor WHERE id=@id", ("@id", id), ("@backgroundColor", backgroundColor));

	private partial void UpdateTemplateBackgroundImage(IDbTransaction? transaction, ulong id, string? backgroundImage)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"backgroundImage\"=@backgroundImage WHERE id=@id", ("@id", id), ("@backgroundImage", backgroundImage));

	private partial void UpdateTemplateTo(IDbTransaction? transaction, ulong id, string? to)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"addr_to\"=@to WHERE id=@id", ("@id", id), ("@to", to));

	private partial void UpdateTemplateCc(IDbTransaction? transaction, ulong id, string? cc)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"addr_cc\"=@cc WHERE id=@id", ("@id", id), ("@cc", cc));

	private partial void UpdateTemplateBcc(IDbTransaction? transaction, ulong id, string? bcc)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"addr_bcc\"=@bcc WHERE id=@id", ("@id", id), ("@bcc", bcc));

	/// <summary>
	/// The VersionId value is passed unconverted, as it is in AddTemplate, so an insert and a later
	/// update bind it in the same way.
	/// </summary>
	private partial void UpdateTemplateVersion(IDbTransaction? transaction, ulong id, VersionId version)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"version\"=@version WHERE id=@id", ("@id", id), ("@version", version));

	private partial void UpdateEmSyncPayloadFormatVersion(IDbTransaction? transaction, ulong id, int? emSyncPayloadFormatVersion)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"emSyncPayloadFormatVersion\"=@emSyncPayloadFormatVersion WHERE id=@id", ("@id", id), ("@emSyncPayloadFormatVersion", emSyncPayloadFormatVersion));

	private partial void UpdateIsModifiedOnClient(IDbTransaction? transaction, ulong id, bool? isModifiedOnClient)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"isModifiedOnClient\"=@isModifiedOnClient WHERE id=@id", ("@id", id), ("@isModifiedOnClient", isModifiedOnClient));

	/// <summary>
	/// Like VersionId, the DataSource value goes to ExecuteDbCommand unconverted.
	/// </summary>
	private partial void UpdateTemplateDataSource(IDbTransaction? transaction, ulong id, DataSource dataSource)
		=> ExecuteDbCommand(transaction, "UPDATE \"Templates\" SET \"dataSource\"=@dataSource WHERE id=@id", ("@id", id), ("@dataSource", dataSource));
}
