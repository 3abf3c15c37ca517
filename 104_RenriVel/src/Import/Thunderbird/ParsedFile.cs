using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a parsed file containing Mork objects.
    /// </summary>
    class ParsedFile
    {
        /// <summary>
        /// Gets the header of the parsed file.
        /// </summary>
        private Header header;
        /// <summary>
        /// Null until FillData runs; the field has no initializer and nothing else assigns it.
        /// </summary>
        public Header Header
        {
            get
            {
                return header;
            }
        }
        /// <summary>
        /// Gets the dictionaries defined in the parsed file.
        /// </summary>
        private List<Dict> dicts = new List<Dict>();
        public List<Dict> Dicts
        {
            get
            {
                return dicts;
            }
        }
        /// <summary>
        /// Gets the rows defined in the parsed file.
        /// </summary>
        private List<Row> rows = new List<Row>();
        public List<Row> Rows
        {
            get
            {
                return rows;
            }
        }
        /// <summary>
        /// Gets the tables defined in the parsed file.
        /// </summary>
        private List<Table> tables = new List<Table>();
        public List<Table> Tables
        {
            get
            {
                return tables;
            }
        }
        /// <summary>
        /// Fills the parsed file with the specified data.
        /// </summary>
        internal void FillData(Header header, List<Dict> dicts, List<Row> rows, List<Table> tables)
        {
            this.header = header;
            // FillData replaces the lists by reference, so lists handed out earlier by the getters
            // no longer belong to this file and later edits to them are not seen here.
            this.dicts = dicts;
            this.rows = rows;
            this.tables = tables;
        }
    }
}
