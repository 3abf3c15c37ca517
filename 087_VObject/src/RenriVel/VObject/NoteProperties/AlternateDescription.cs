using System.Linq;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties
{
    /// <summary>
    /// The Alternate Description Property
    /// </summary>
    /// <description>
    /// This type of description is an alternative representation of the text of
    /// the description of the calendar component (e.g., an HTML encoded
    /// version of the DESCRIPTION property).  This content line is for use
    /// in applications capable of rendering styled text.  This iCalendar
    /// property MAY also define a content disposition value parameter.  The
    /// content disposition value specifies the rendering style.  A hint is
    /// given for those applications that may not be capable of rendering
    /// styled text.
    /// </description>
    public class AlternateDescription
        : TextProperty
    {
        /// <summary>
        /// Extension property name, so it is read and written under this X- name.
        /// </summary>
        internal const string PropertyName = "X-ALT-DESC";

        public AlternateDescription(string description)
            : base(PropertyName, description)
        {
        }

        public AlternateDescription(ParameterCollection parameters, string description)
            : base(PropertyName, parameters, description) 
        { }

        /// <summary>
        /// The value is taken as given; TextProperty's check requires it to be Text.
        /// </summary>
        public AlternateDescription(ParameterCollection parameters, Value value)
            : base(PropertyName, parameters, value) 
        { }

        /// <summary>
        /// Clone takes a new parameter collection and reuses the same Value instance.
        /// </summary>
        public override Property Clone() => new AlternateDescription(new ParameterCollection(from p in Parameters select p), Value);
    }
}
