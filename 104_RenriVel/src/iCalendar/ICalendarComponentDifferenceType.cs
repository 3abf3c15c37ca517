#region Usings


#endregion


namespace RenriVel.iCalendar {
    /// <summary>
    /// Specifies valid difference types that can occur between two iCalendar components.
    /// </summary>
    public enum IcalendarComponentDifferenceType : int {

        /// <summary>
        /// Indicates that new property was added.
        /// </summary>
        PropertyAdded,

        /// <summary>
        /// Indicates that the property was removed.
        /// </summary>
        PropertyRemoved,

        /// <summary>
        /// Indicates that the value of the property was changed.
        /// </summary>
        PropertyValueChanged,

        /// <summary>
        /// Indicates that the new parameter was added to the property.
        /// </summary>
        ParameterAdded,

        /// <summary>
        /// Indicates that the parameter was removed from the property.
        /// </summary>
        ParemeterRemoved,

        /// <summary>
        /// Indicates that the value of the parameter was changed.
        /// </summary>
        ParameterValueChanged
    }
}
