/*
 * Condition that carries no value and only reports "telephones" as the property it uses.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;
    using System.Collections.Generic;

    public class WithPhoneNumberQuery : QueryCondition
    {
        protected override IEnumerable<string> GetUsedPropertyNames()
        {
            yield return "telephones";
        }
    }
}
