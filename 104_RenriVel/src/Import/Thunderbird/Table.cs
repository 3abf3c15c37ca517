using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork table.
    /// </summary>
    class Table : MorkObject
    {
        /// <summary>
        /// Gets or sets the rows of this table.
        /// </summary>
        private List<Row> rows = new List<Row>();
        public List<Row> Rows
        {
            get
            {
                return rows;
            }
            set
            {
                // The setter swaps the list reference; anyone holding the old list keeps editing a
                // list the table no longer uses.
                rows = value;
            }
        }
        /// <summary>
        /// Gets or sets the meta tables of this table.
        /// </summary>
        private List<MetaTable> metaTables = new List<MetaTable>();
        public List<MetaTable> MetaTables
        {
            get
            {
                return metaTables;
            }
            set
            {
                // Same as Rows: assigning a new list detaches the previous one.
                metaTables = value;
            }
        }
        /// <summary>
        /// Gets or sets the default row scope of this table.
        /// </summary>
        private string defaultRowScope = string.Empty;
        public string DefaultRowScope
        {
            get
            {
                return defaultRowScope;
            }
            set
            {
                // Defaults to empty, not null, so callers can compare without a null check.
                defaultRowScope = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the Table class with the specified parsed file.
        /// </summary>
        public Table(ParsedFile f) : base(f)
        {

        }
    }
}
