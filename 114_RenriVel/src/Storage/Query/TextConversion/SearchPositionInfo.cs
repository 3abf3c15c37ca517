/*
 * Holds a token together with a prefix, a token type, a composed condition, a value-type
 * restriction and two separator strings. All of them are set once in the constructor and exposed
 * only through read-only properties, so an instance never changes after it is built.
 */
using RenriVel.Storage.Query.Conditions;

namespace RenriVel.Storage.Query.TextConversion
{
    public class SearchPositionInfo
    {
        private readonly Token token;

        private readonly string prefix;

        private readonly TokenType tokenType;

        private readonly IComposedConditionItem condition;

        private readonly ConditionValueType conditionValueRestriction;

        private readonly string separator;

        private readonly string prefixSeparator;

        /// <summary>
        /// Takes prefixSeparator before separator, the reverse of the property order, so positional
        /// callers must pass them in this order; no argument is checked for null.
        /// </summary>
        public SearchPositionInfo(Token token, string prefix, TokenType tokenType, IComposedConditionItem condition, ConditionValueType conditionValueRestriction, string prefixSeparator, string separator)
        {
            this.token = token;
            this.prefix = prefix;
            this.tokenType = tokenType;
            this.condition = condition;
            this.conditionValueRestriction = conditionValueRestriction;
            this.prefixSeparator = prefixSeparator;
            this.separator = separator;
        }

        public Token Token => token;

        public string Prefix => prefix;

        public TokenType TokenType => tokenType;

        public IComposedConditionItem Condition => condition;

        public ConditionValueType ConditionValueRestriction => conditionValueRestriction;

        public string Separator => separator;

        public string PrefixSeparator => prefixSeparator;
    }
}
