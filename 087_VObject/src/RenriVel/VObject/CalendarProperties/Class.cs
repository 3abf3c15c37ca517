/*
 * Defines the CLASS calendar property as text, with three shared immutable instances for the
 * standard access classifications. Public constructors make other instances.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // http://tools.ietf.org/html/rfc5545#section-3.8.1.3
    public class Class : TextProperty
    {
        /// <summary>
        /// Matches the literal that the constructors pass, so change both together.
        /// </summary>
        internal const string PropertyName = "CLASS";

        public static readonly Class Public = new ImmutableClass("PUBLIC");
        public static readonly Class Private = new ImmutableClass("PRIVATE");
        public static readonly Class Confidential = new ImmutableClass("CONFIDENTIAL");

        public Class(string value) : base("CLASS", value) { }

        public Class(ParameterCollection parameters, string value) : base("CLASS", parameters, value) { }

        public Class(ParameterCollection parameters, Value value) : base("CLASS", parameters, value) { }

        /// <summary>
        /// Always returns a plain Class with its own ParameterCollection, so cloning Public,
        /// Private or Confidential gives an object without the immutable override.
        /// </summary>
        public override Property Clone()
        {
            return new Class(new ParameterCollection(Parameters), Value);
        }

        class ImmutableClass : Class
        {
            public ImmutableClass(string value) : base(value) { }
            protected override bool IsImmutable { get { return true; } }
        }
    }
}
