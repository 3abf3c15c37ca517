/*
 * Holds the cells read from one meta-table block inside a table, with value equality on those
 * cells so a table can skip a meta-table it already has.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    class MetaTable : MorkObject
    {
        private List<Cell> cells = new List<Cell>();
        public List<Cell> Cells
        {
            get { return this.cells; }
            set { this.cells = value; }
        }

        /// <summary>
        /// Two meta-tables are equal when they have the same cell count and each cell of this one
        /// is found by Contains in the other, whatever the order.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is MetaTable))
            {
                return base.Equals(obj);
            }

            MetaTable metaTable = (MetaTable)obj;

            if (metaTable.Cells.Count == this.Cells.Count)
            {
                foreach (Cell cell in this.Cells)
                {
                    if (!metaTable.Cells.Contains(cell))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The cell count is used as the hash, which agrees with Equals because equal meta-tables
        /// always have the same count.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Cells.Count;
        }

        public MetaTable(ParsedFile f) : base(f) {}
    }
}
