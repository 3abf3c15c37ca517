/*
 * Query on the "class" field using the ContactClass value's ToString() text, with no explicit
 * match type given.
 */
using RenriVel.Contact;
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class ContactClassQuery : FieldQuery<String>
    {
        public ContactClassQuery(ContactClass contactClass) : base("class", contactClass.ToString())
        {
        }
    }
}
