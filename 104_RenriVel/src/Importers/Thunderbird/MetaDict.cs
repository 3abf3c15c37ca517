using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    /// <summary>
    /// Holds the cells from a nested angle-bracket block inside a dict; the parser reads the scope
    /// of the enclosing dict from them.
    /// </summary>
    class MetaDict : MorkObject
    {
        /// <summary>
        /// List of symbols defined by atoms in the dict (usually atomScope and columnMetaData column)
        /// </summary>
        private List<Cell> cells = new List<Cell>();
        public List<Cell> Cells
        {
            get { return this.cells; }
            set { this.cells = value; }
        }

        public MetaDict(ParsedFile f) : base(f) { }
    }
}
