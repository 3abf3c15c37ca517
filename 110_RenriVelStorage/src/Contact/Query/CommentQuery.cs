/*
 * Query on the "comment" field: phrase true selects MatchExact and false selects MatchContains.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class CommentQuery : FieldQuery<String>
    {
        public CommentQuery(string comment, bool phrase) : base("comment", comment, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
