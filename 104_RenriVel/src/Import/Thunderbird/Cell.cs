using System;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork cell.
    /// </summary>
    class Cell : MorkObject
    {
        /// <summary>
        /// resolved column of the cell.
        /// </summary>
        private string resolvedColumn;
        /// <summary>
        /// Column of the cell.
        /// </summary>
        private string column = string.Empty;
        /// <summary>
        /// Gets or sets the column of the cell.
        /// </summary>
        public string Column
        {
            get
            {
                return column;
            }
            set
            {
                column = value;
            }
        }
        /// <summary>
        /// Gets the resolved column of the cell.
        /// </summary>
        public string ResolvedColumn
        {
            get
            {
                // Resolved once and cached; later changes to Column or ParentObjects are not
                // reflected.
                if (resolvedColumn == null)
                {
                    // Column ids resolve through scope "c"; with no file, only ParentObjects are
                    // given for lookup.
                    resolvedColumn = MorkParser.resolveIdReference(File != null ? File.Dicts : null, ParentObjects, column, "c");
                    // The escaped form is what gets cached, so Row lookups by name compare against
                    // escaped text.
                    resolvedColumn = MorkParser.escapeString(resolvedColumn);
                }
                return resolvedColumn;
            }
        }

        /// <summary>
        /// resolved value of the cell.
        /// </summary>
        private string resolvedVal;
        /// <summary>
        /// Value of the cell.
        /// </summary>
        private string val = string.Empty;
        /// <summary>
        /// Gets or sets the value of the cell.
        /// </summary>
        public string Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }
        /// <summary>
        /// Gets the resolved value of the cell.
        /// </summary>
        public string ResolvedValue
        {
            get
            {
                if (resolvedVal == null)
                {
                    // Values resolve through scope "a", the same default scope a Dict starts with.
                    resolvedVal = MorkParser.resolveIdReference(File != null ? File.Dicts : null, ParentObjects, val, "a");
                    resolvedVal = MorkParser.escapeString(resolvedVal);
                }
                return resolvedVal;
            }
        }

        public override int GetHashCode()
        {
            // Built from value then column, matching Equals; "ab"+"c" and "a"+"bc" hash alike,
            // which is allowed since equal cells still hash equal.
            return (val + column).GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (obj is Cell)
            {
                Cell c = (Cell)obj;
                // Compares raw Column and Value, not resolved ones, and ignores Id and File.
                return c.Column == Column && c.Value == Value;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Initializes a new instance of the Cell class with the specified parsed file.
        /// </summary>
        public Cell(ParsedFile f) : base(f)
        {
        }
    }
}
