namespace RenriVel.Filters.UI
{
	/// <summary>
	/// Specifies how a condition value is matched
	/// </summary>
	public enum MatchType
    {
        /// <summary>
        /// Exact (full) match of condition parameter/value
        /// </summary>
        ExactMatch,

        /// <summary>
        /// Match of the domain of parameter/value; same as Contains, 
        /// preserved for UI backward compatibility
        /// </summary>
        Domain,

        /// <summary>
        /// The value contains the parameter as a substring
        /// </summary>
        Contains,

        /// <summary>
        /// The value starts with the parameter
        /// </summary>
        StartsWith,

        /// <summary>
        /// The value ends with the parameter
        /// </summary>
        EndsWith,

        /// <summary>
        /// UI-only filter, transformed to Contains in FiltersUC
        /// </summary>
        WildCard,

        /// <summary>
        /// UI-only filter, transformed to ! Contains in FiltersUC
        /// </summary>
        DoesntContain,

        /// <summary>
        /// UI-only filter, transformed to ! ExactMatch in FiltersUC
        /// </summary>
        NotExactMatch
    }
}
