/*
 * Holds one column/value pair of a parsed Mork row, keeping the raw text and resolving both on
 * demand through MorkParser against the owning file's dictionaries and the cell's parent objects.
 */
using System;

namespace RenriVel.Importers.Thunderbird
{
    internal class Cell : MorkObject
    {
        private string column;
        private string val;
        private string resolvedColumn;
        private string resolvedVal;

        public string Column
        {
            get
            {
                return this.column;
            }
            set
            {
                this.column = value;
            }
        }
        public string Value
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
            }
        }

        /// <summary>
        /// Resolved with scope "c" and escaped on first read, then cached in the field; a later
        /// change to Column does not refresh it. A cell without a file resolves with null
        /// dictionaries.
        /// </summary>
        public string ResolvedColumn
        {
            get
            {
                if (resolvedColumn == null)
                {
                    resolvedColumn = MorkParser.resolveIdReference(File != null ? File.Dicts : null, this.ParentObjects, column, "c");
                    resolvedColumn = MorkParser.escapeString(resolvedColumn);
                }
                return resolvedColumn;
            }
        }

        /// <summary>
        /// Works like ResolvedColumn, but resolves the raw value with scope "a".
        /// </summary>
        public string ResolvedValue
        {
            get
            {
                if (resolvedVal == null)
                {
                    resolvedVal = MorkParser.resolveIdReference(File != null ? File.Dicts : null, this.ParentObjects, val, "a");
                    resolvedVal = MorkParser.escapeString(resolvedVal);
                }
                return resolvedVal;
            }
        }

        /// <summary>
        /// Hashes the raw value and column concatenated, so cells that Equals treats as equal also
        /// get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (val + column).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Cell cell = obj as Cell;
            if (cell == null)
            {
                // Objects that are not cells fall back to the base comparison.
                return base.Equals(obj);
            }
            return (cell.Column == Column && cell.Value == Value);
        }

        #region ctor
        public Cell(ParsedFile f)
            : base(f)
        {
        }
        #endregion
    }
}
