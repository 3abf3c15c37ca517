// Ported from the older copy of this library (087_VObject/src/VObject/CardProperties/AlternateNote.cs) onto RenriVel.VObject.
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// A text property stored under the name X-ALT-NOTE.
    /// </summary>
    public class AlternateNote : Properties.TextProperty {
        public AlternateNote(string value)
            : base("X-ALT-NOTE", value) {
        }

        public AlternateNote(ParameterCollection parameters, string value)
            : base("X-ALT-NOTE", parameters, value) {
        }

        public AlternateNote(ParameterCollection parameters, Value value)
            : base("X-ALT-NOTE", parameters, value) {
        }
    }
}
