/*
 * Mork row whose cells are keyed by raw column text. A second map, filled lazily with resolved
 * column names, lets lookups work by either form.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    class Row : MorkObject
    {
        private Dictionary<string, Cell> cells = new Dictionary<string, Cell>();
        private Dictionary<string, Cell> resolvedCells = new Dictionary<string, Cell>();
        private Row metainfoRow;

        public Row MetainfoRow
        {
            get 
            {
                return this.metainfoRow;
            }
            set
            {
                this.metainfoRow = value;
            }
        }

        public Dictionary<string, Cell> Cells
        {
            get
            {
                return this.cells;
            }
        }

        public void ClearCells()
        {
            // Both maps are cleared together, so the resolved cache never refers to removed cells.
            cells.Clear();
            resolvedCells.Clear();
        }

        /// <summary>
        /// Checks the resolved cache first, then the raw keys, then resolves cells one by one and
        /// caches each until one matches. With raw keys A and B where B resolves to "subject",
        /// asking for "subject" caches both before returning B's cell. Returns null when nothing
        /// matches.
        /// </summary>
        public Cell GetCellByName(string name)
        {
            if (this.resolvedCells.ContainsKey(name))
            {
                return this.resolvedCells[name];
            }
            else
            {
                if (this.cells.ContainsKey(name))
                {
                    return this.cells[name];
                }
                else
                {
                    foreach (KeyValuePair<string, Cell> kvp in this.cells)
                    {
                        string resolvedColumn = kvp.Value.ResolvedColumn;
                        // When two raw columns resolve to the same name, the first one scanned
                        // keeps the cache entry.
                        if (!this.resolvedCells.ContainsKey(resolvedColumn))
                        {
                            this.resolvedCells.Add(resolvedColumn, kvp.Value);
                        }

                        if (resolvedColumn == name)
                        {
                            return kvp.Value;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A new column is always added. An existing column is replaced only by a cell with a
        /// non-empty value, so an empty value never clears earlier data.
        /// </summary>
        public void AddOrUpdateCell(Cell cell)
        {
            if (this.cells.ContainsKey(cell.Column))
            {
                if (!String.IsNullOrEmpty(cell.Value))
                {
                    this.cells[cell.Column] = cell;
                }
            }
            else
            {
                this.cells.Add(cell.Column, cell);
            }
        }

        #region ctor
        public Row(ParsedFile f) 
            : base(f)
        {
        }
        #endregion
    }
}
