using System;
using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork meta table.
    /// </summary>
    class MetaTable : MorkObject
    {
        /// <summary>
        /// Gets or sets the cells of this meta table.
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
                cells = value;
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is MetaTable)
            {
                var l = (MetaTable)obj;
                // Equal only with the same count and every cell found in the other list via
                // Cell.Equals; duplicates are not counted, so [x,x] equals [x,y] when y equals x,
                // but not otherwise in both directions.
                if (l.Cells.Count == Cells.Count)
                {
                    foreach (Cell c in Cells)
                    {
                        if (!l.Cells.Contains(c))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return base.Equals(obj);
            }
        }
        public override int GetHashCode()
        {
            // Hashes only the count, consistent with Equals since equal tables always have equal
            // counts.
            return Cells.Count;
        }

        /// <summary>
        /// Initializes a new instance of the MetaTable class with the specified parsed file.
        /// </summary>
        public MetaTable(ParsedFile f) : base(f)
        {

        }
    }
}
