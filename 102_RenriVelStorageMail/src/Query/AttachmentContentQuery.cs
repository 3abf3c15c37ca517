using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a full text query that matches any records with the specified
/// word(s) or phrase in the filtered content of the file attachment.
/// </summary>
/// <param name="body">
/// The word or phrase to search for.
/// </param>
/// <param name="phrase">
/// <see langword="false"/> to match any terms, otherwise <see langword="true"/>
/// to match the content exactly.
/// </param>
public class AttachmentContentQuery(string body, bool phrase) : FieldQuery<string>("attachmentContent", body, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
{
}
