namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class MiddleNameQuery : FieldQuery<string>
    {
        public MiddleNameQuery(string middleName, bool phrase) : base("middleName", middleName, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
