using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Base class for any query condition.
    /// </summary>
    [Serializable]
    public abstract class QueryCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryCondition"/> class.
        /// </summary>
        protected QueryCondition()
        {

        }

        /// <summary>
        /// Gets the names of the item properties the condition reads; a condition that reads none
        /// yields nothing.
        /// </summary>
        protected virtual IEnumerable<string> GetUsedPropertyNames()
        {
            yield break;
        }

        /// <summary>
        /// Whether the stored mail matches the condition, asked of its folder's mail repository.
        /// </summary>
        public bool Match(RenriVel.Storage.Application.Mail.MailItem item)
            => item.Folder?.ItemRepositories.MailRepository?.GetCount(BooleanQuery.MatchAll(new OidQuery(item.Oid), this)) > 0;

        /// <summary>
        /// Determines whether the text holds an unescaped wildcard ('*' or '?'); a backslash
        /// escapes the next character.
        /// </summary>
        public static bool IsWildCardExpression(string? text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            bool escaped = false;
            foreach (char c in text)
            {
                if (c == '\\')
                {
                    escaped = !escaped;
                    continue;
                }

                if ((c == '*' || c == '?') && !escaped)
                {
                    return true;
                }

                escaped = false;
            }

            return false;
        }

        /// <summary>
        /// Gets the match type to use for a value: a value with wildcards is matched with
        /// <see cref="QueryMatchType.WildcardContains"/>, any other with the given type.
        /// </summary>
        public static QueryMatchType GetActualMatchType(QueryMatchType match, string? value)
        {
            return IsWildCardExpression(value) ? QueryMatchType.WildcardContains : match;
        }
    }
}
