using System.Collections.Generic;


namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork row.
    /// </summary>
    class Row : MorkObject
    {
        /// <summary>
        /// Represents a row with metainfo.
        /// </summary>
        private Row metainfoRow;
        public Row MetainfoRow
        {
            get
            {
                return metainfoRow;
            }
            set
            {
                metainfoRow = value;
            }
        }
        /// <summary>
        /// Represents the cells in this row.
        /// </summary>
        private readonly Dictionary<string, Cell> cells = new Dictionary<string, Cell>();
        public Dictionary<string, Cell> Cells
        {
            get
            {
                return cells;
            }
        }
        /// <summary>
        /// Represents a cache for the resolved cells.
        /// </summary>
        private readonly Dictionary<string, Cell> resolvedCells = new Dictionary<string, Cell>();
        /// <summary>
        /// Clears the cells and the resolved cell cache.
        /// </summary>
        public void ClearCells()
        {
            cells.Clear();
            resolvedCells.Clear();
        }
        /// <summary>
        /// Represents getting a cell by name.
        /// </summary>
        public Cell GetCellByName(string name)
        {
            // A name found in the cache is served from it even if cells changed afterwards; only
            // ClearCells empties the cache.
            if (resolvedCells.ContainsKey(name))
            {
                return resolvedCells[name];
            }
            else
            {
                // Raw column keys are tried before resolving, so a raw key that happens to equal
                // another cell's resolved name wins.
                if (cells.ContainsKey(name))
                {
                    return cells[name];
                }
                else
                {
                    // The scan fills the cache only up to the first match, so a later miss rescans
                    // and resolves the rest; each cell's ResolvedColumn is itself cached.
                    foreach (var pair in cells)
                    {
                        string resolved = pair.Value.ResolvedColumn;
                        if (!resolvedCells.ContainsKey(resolved))
                        {
                            // When two cells resolve to the same name, the first one enumerated
                            // stays in the cache.
                            resolvedCells.Add(resolved, pair.Value);
                        }
                        if (resolved == name)
                        {
                            return pair.Value;
                        }
                    }
                    return null;
                }
            }
        }
        /// <summary>
        /// Represents adding or updating a cell.
        /// </summary>
        public void AddOrUpdateCell(Cell cell)
        {
            if (cells.ContainsKey(cell.Column))
            {
                // An existing cell is replaced only when the new value is non-empty, so an empty
                // value never wipes an earlier one; resolvedCells is not updated and can still
                // return the old cell.
                if (!string.IsNullOrEmpty(cell.Value)) cells[cell.Column] = cell;
            }
            else
            {
                cells.Add(cell.Column, cell);
            }
        }
        /// <summary>
        /// Initializes a new instance of the Row class.
        /// </summary>
        public Row(ParsedFile f) : base(f)
        {
        }
    }
}
