namespace VObject.Comparison
{
    /// <summary>
    /// The type of a calendar component difference.
    /// </summary>
    public enum DifferenceType
    {
        /// <summary>
        /// A property was added to the source component.
        /// </summary>
        PropertyAdded,
        /// <summary>
        /// A property was removed from the source component.
        /// </summary>
        PropertyRemoved,
        /// <summary>
        /// A property was found in the target component, but the value did not match
        /// with the source component.
        /// </summary>
        PropertyValueChanged,
        /// <summary>
        /// A parameter was added to the source component.
        /// </summary>
        ParameterAdded,
        /// <summary>
        /// A parameter was removed from the source component.
        /// </summary>
        ParameterRemoved,
        /// <summary>
        /// A parameter was found in the target component, but the value did not match
        /// with the source component.
        /// </summary>
        ParameterValueChanged,
        /// <summary>
        /// A sub-component was added to the source component.
        /// </summary>
        ComponentAdded,
        /// <summary>
        /// A sub-component was removed from the source component.
        /// </summary>
        ComponentRemoved
    }
}
