/*
 * Field query on "title": an exact match for a phrase, a containment match otherwise.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Note.Query;

public class TitleQuery : FieldQuery<string>
{
	public TitleQuery(string body, bool phrase) : base("title", body, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
	{
	}
}
