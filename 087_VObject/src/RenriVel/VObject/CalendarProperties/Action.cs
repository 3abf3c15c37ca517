/*
 * Defines the ACTION calendar property as text, with four shared static instances for the standard
 * action values. Those instances come from a private subclass that reports IsImmutable as true,
 * while the public constructors make ordinary instances.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.6.1
    public class Action : TextProperty
    {
        public static readonly Action Audio = new ImmutableAction("AUDIO");
        public static readonly Action Display = new ImmutableAction("DISPLAY");
        public static readonly Action Email = new ImmutableAction("EMAIL");
        public static readonly Action Procedure = new ImmutableAction("PROCEDURE");

        public Action(string action) : base("ACTION", action) { }
        public Action(ParameterCollection parameters, string action) : base("ACTION", parameters, action) { }
        public Action(ParameterCollection parameters, Value value) : base("ACTION", parameters, value) { }

        /// <summary>
        /// The copy is always a plain Action with its own ParameterCollection, so cloning one of
        /// the static instances does not carry over their IsImmutable override.
        /// </summary>
        public override Property Clone()
        {
            return new Action(new ParameterCollection(Parameters), Value);
        }

        class ImmutableAction : Action
        {
            public ImmutableAction(string value) : base(value) { }
            protected override bool IsImmutable { get { return true; } }
        }
    }
}
