/*
 * Describes one change between components as an immutable record: a difference kind plus the
 * property and parameter involved and their earlier versions, all fixed once in the constructor.
 */
namespace VObject.Comparison
{
    public class ComponentDifference
    {
        private readonly ComponentDifferenceType differenceType;

        private readonly Property property;
        /// <summary>
        /// Holds the earlier version of the property, kept beside the current one above.
        /// </summary>
        private readonly Property oldValuesProperty;
        private readonly Parameter parameter;
        private readonly Parameter oldValuesParameter;

        public ComponentDifferenceType DifferenceType
        {
            get { return differenceType; }
        }

        public Property Property
        {
            get { return property; }
        }

        public Property OldValuesProperty
        {
            get { return oldValuesProperty; }
        }

        public Parameter Parameter
        {
            get { return parameter; }
        }

        public Parameter OldValuesParameter
        {
            get { return oldValuesParameter; }
        }

        /// <summary>
        /// Stores each argument as given, without checks, so any of the four objects may be null
        /// and the getters then return null.
        /// </summary>
        public ComponentDifference(ComponentDifferenceType differenceType, Property property, Property oldValuesProperty, Parameter parameter, Parameter oldValuesParameter)
        {
            this.differenceType = differenceType;

            this.property = property;
            this.oldValuesProperty = oldValuesProperty;
            this.parameter = parameter;
            this.oldValuesParameter = oldValuesParameter;
        }
    }

    /// <summary>
    /// Lists six kinds of change, three for properties and three for parameters, each split into
    /// added, removed and value changed.
    /// </summary>
    public enum ComponentDifferenceType
    {
        PropertyAdded,
        PropertyRemoved,
        PropertyValueChanged,
        ParameterAdded,
        ParemeterRemoved,
        ParameterValueChanged
    }
}
