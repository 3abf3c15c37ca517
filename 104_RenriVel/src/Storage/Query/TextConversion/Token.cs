using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Query.TextConversion
{
    /// <summary>
    /// Describes a search term's token.
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Holds one entry more than the token's length, so its count minus one gives Length.
        /// </summary>
        private List<int> textIndex;

        private TokenType type;

        private string value;

        /// <summary>
        /// Position is stored separately from the text index entries and is not checked against
        /// them.
        /// </summary>
        private int position;

        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/> class.
        /// </summary>
        /// <param name="type">The type of the token.</param>
        /// <param name="value">The value of the token.</param>
        /// <param name="position">The position of the token.</param>
        /// <param name="textIndex">The text index of the token.</param>
        public Token(TokenType type, string value, int position, List<int> textIndex)
        {
            this.type = type;
            this.value = value;
            this.position = position;
            this.textIndex = textIndex;
        }

        /// <summary>
        /// Gets the type of the token.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public TokenType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Gets the value of the token.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the position of the token.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public int Position
        {
            get { return position; }
        }

        /// <summary>
        /// Gets the length of the token.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length
        {
            // A null text index throws here, and an empty one gives a length of minus one.
            get { return TextIndex.Count - 1; }
        }

        /// <summary>
        /// Gets the text index of the token.
        /// </summary>
        /// <value>
        /// The text index.
        /// </value>
        public List<int> TextIndex
        {
            get { return textIndex; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Writes type, position, length and value, for example "Word(3,4): test".
            return String.Format("{0}({1},{2}): {3}", Type, Position, Length, Value);
        }
    }
}
