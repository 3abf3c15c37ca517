using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork meta dictionary.
    /// </summary>
    class MetaDict : MorkObject
    {
        /// <summary>
        /// Gets or sets the cells of the meta dictionary.
        /// </summary>
        private List<Cell> cells = new List<Cell>();
        public List<Cell> Cells
        {
            get
            {
                return cells;
            }
            set
            {
                // Assigning a new list replaces the cells by reference.
                cells = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the MetaDict class with the specified parsed file.
        /// </summary>
        public MetaDict(ParsedFile f) : base(f)
        {
        }
    }
}
