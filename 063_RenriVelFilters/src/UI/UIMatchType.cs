namespace RenriVel.Filters.UI
{
    /// <summary>
    /// A UI Wrapper class around <see cref="MatchType"/> which calls
    /// <see cref="MatchTypeExtensions.ToDisplayString(MatchType)"/> in its <see cref="ToString()"/> method, for use in
    /// GUIs
    /// </summary>
    public class UIMatchType
    {
        /// <summary>
        /// The UI match type
        /// </summary>
        public MatchType MatchType { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="matchType">The match type</param>
        public UIMatchType(MatchType matchType)
        {
            // The wrapper only gives a display text; equality stays by reference.
            MatchType = matchType;
        }

        /// <summary>
        /// Implicitly convert a <see cref="MatchType"/> to a <see cref="UIMatchType"/>
        /// </summary>
        /// <param name="matchType">The match type</param>
        public static implicit operator UIMatchType(MatchType matchType)
        {
            return new(matchType);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Throws for MatchType values that ToDisplayString does not handle.
            return MatchType.ToDisplayString();
        }
    }
}
