/*
 * Field query on "body" that matches exactly when phrase is true and matches by containment
 * otherwise.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Note.Query;

public class BodyQuery : FieldQuery<string>
{
	public BodyQuery(string body, bool phrase) : base("body", body, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
	{
	}
}
