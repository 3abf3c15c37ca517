/*
 * Models the ATTENDEE calendar property as a calendar address and exposes its participation
 * parameters as typed properties. Each getter asks Parameters for the parameter of that type with
 * Find, and each setter calls Replace with the matching parameter name. The parameters live only
 * in the collection; the properties hold no state of their own.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using Uri = System.Uri;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.4.1
    public class Attendee : CalAddressProperty
    {
        public Attendee(Uri address) : base("ATTENDEE", address) { }
        public Attendee(ParameterCollection parameters, Uri address) : base("ATTENDEE", parameters, address) { }
        public Attendee(ParameterCollection parameters, Value value) : base("ATTENDEE", parameters, value) { }

        /// <summary>
        /// The clone gets its own ParameterCollection built from this one, so later setter calls on
        /// either object replace parameters in separate collection objects.
        /// </summary>
        public override Property Clone()
        {
            return new Attendee(new ParameterCollection(Parameters), Value);
        }

        /// <summary>
        /// Named UserType but backed by the CUTYPE parameter; the name given to Replace must stay
        /// in step with the type passed to Find.
        /// </summary>
        public CuType UserType
        {
            get { return Parameters.Find<CuType>(); }
            set { Parameters.Replace("CUTYPE", value); }
        }

        public Role Role
        {
            get { return Parameters.Find<Role>(); }
            set { Parameters.Replace("ROLE", value); }
        }

        public PartStat ParticipationStatus
        {
            get { return Parameters.Find<PartStat>(); }
            set { Parameters.Replace("PARTSTAT", value); }
        }

        public Rsvp Rsvp
        {
            get { return Parameters.Find<Rsvp>(); }
            set { Parameters.Replace("RSVP", value); }
        }

        public Member Member
        {
            get { return Parameters.Find<Member>(); }
            set { Parameters.Replace("MEMBER", value); }
        }

        public DelegatedFrom DelegatedFrom
        {
            get { return Parameters.Find<DelegatedFrom>(); }
            set { Parameters.Replace("DELEGATED-FROM", value); }
        }

        public DelegatedTo DelegatedTo
        {
            get { return Parameters.Find<DelegatedTo>(); }
            set { Parameters.Replace("DELEGATED-TO", value); }
        }
    }
}
