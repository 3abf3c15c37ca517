/*
 * Records a token's type, text value, position and list of text indices, derives Length from that
 * list, and gives a one-line summary through ToString.
 */
using RenriVel.Storage.Query.Conditions;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Query.TextConversion
{
    public class Token
    {
        private readonly TokenType type;

        private readonly string value;

        private readonly int position;
        private readonly List<int> textIndex;

        public Token(TokenType type, string value, int position, List<int> textIndex)
        {
            this.type = type;
            this.value = value;
            this.position = position;
            // A null list becomes an empty one, so Length then reads -1 instead of throwing.
            this.textIndex = textIndex ?? new List<int>();
        }

        public TokenType Type => type;

        public string Value => value;

        public int Position => position;

        /// <summary>
        /// One less than the index count, so indices [3,4,5] give Length 2.
        /// </summary>
        public int Length => TextIndex.Count - 1;

        public List<int> TextIndex => textIndex;

        public override string ToString()
        {
            return string.Format("{0}({1},{2}): {3}", Type, Position, Length, Value);
        }
    }
}
