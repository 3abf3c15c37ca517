/*
 * General property that accepts values of any kind, single or several, for cases where no typed
 * property applies.
 */
using VObject.Values;

namespace VObject.Properties
{
    public class XProperty : Property
    {
        public XProperty(string name, Value[] values) : base(name, values)
        {
        }

        public XProperty(string name, ParameterCollection parameters, Value[] values) : base(name, parameters, values)
        {
        }

        public XProperty(string name, Value value) : base(name, value)
        {
        }

        public XProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Performs no check, so every kind of Value is allowed.
            return true;
        }

        #region Overrides Members

        public override Property Clone()
        {
            // Builds a new XProperty directly instead of calling base.Clone, giving the copy its
            // own ParameterCollection built from the current one.
            return new XProperty(Name, new ParameterCollection(Parameters), Values);
        }

        #endregion
    }
}
