using RenriVel.Storage.Query;

namespace RenriVel.Storage.Query.TextConversion
{
    /// <summary>
    /// Describes the position of the search term.
    /// </summary>
    public class SearchPositionInfo
    {
        /// <summary>
        /// The token is held as given and never copied, so later changes to it show through this
        /// object.
        /// </summary>
        private Token token;

        /// <summary>
        /// Prefix and its separator are stored as passed, with no check that they match the token
        /// text.
        /// </summary>
        private string prefix;

        private TokenType tokenType;

        private IComposedConditionItem condition;

        /// <summary>
        /// Restricts which kind of value the condition accepts at this position; it is fixed at
        /// construction.
        /// </summary>
        private ConditionValueType conditionValueRestriction;

        private string separator;

        private string prefixSeparator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchPositionInfo"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="tokenType">The token type.</param>
        /// <param name="condition">The condition.</param>
        /// <param name="conditionValueRestriction">The condition value restriction.</param>
        /// <param name="prefixSeparator">The prefix separator.</param>
        /// <param name="separator">The separator.</param>
        public SearchPositionInfo(Token token, string prefix, TokenType tokenType, IComposedConditionItem

        condition, ConditionValueType conditionValueRestriction, string prefixSeparator, string

        separator)
        {
            // Every field is set once here and only getters follow, so an instance never changes
            // after it is built.
            this.token = token;
            this.prefix = prefix;
            this.tokenType = tokenType;
            // Condition may be null; nothing here checks it, so callers reading Condition must
            // allow for that.
            this.condition = condition;
            this.conditionValueRestriction = conditionValueRestriction;
            // Note the constructor takes the prefix separator before the separator, unlike the
            // field order.
            this.prefixSeparator = prefixSeparator;
            this.separator = separator;
        }

        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        public Token Token
        {
            get { return token; }
        }

        /// <summary>
        /// Gets the prefix.
        /// </summary>
        /// <value>
        /// The prefix.
        /// </value>
        public string Prefix
        {
            get { return prefix; }
        }

        /// <summary>
        /// Gets the token type.
        /// </summary>
        /// <value>
        /// The token type.
        /// </value>
        public TokenType TokenType
        {
            get { return tokenType; }
        }

        /// <summary>
        /// Gets the condition.
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public IComposedConditionItem Condition
        {
            get { return condition; }
        }

        /// <summary>
        /// Gets the condition value restriction.
        /// </summary>
        /// <value>
        /// The condition value restriction.
        /// </value>
        public ConditionValueType ConditionValueRestriction
        {
            get { return conditionValueRestriction; }
        }

        /// <summary>
        /// Gets the separator.
        /// </summary>
        /// <value>
        /// The separator.
        /// </value>
        public string Separator
        {
            get { return separator; }
        }

        /// <summary>
        /// Gets the prefix separator.
        /// </summary>
        /// <value>
        /// The prefix separator.
        /// </value>
        public string PrefixSeparator
        {
            get { return prefixSeparator; }
        }
    }
}
