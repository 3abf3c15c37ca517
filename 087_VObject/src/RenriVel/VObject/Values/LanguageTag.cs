/*
 * A Text value for language tags, with no members of its own.
 */
namespace RenriVel.VObject.Values
{
    public class LanguageTag : Text
    {
        public LanguageTag(string value)
            : base(value)
        {
        }
    }
}
