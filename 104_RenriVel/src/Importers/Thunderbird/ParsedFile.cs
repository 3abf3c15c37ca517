/*
 * Container for the parts of one parsed Mork file: header, dictionaries, rows and tables.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    internal class ParsedFile
    {
        private Header header;
        private List<Dict> dicts;
        private List<Row> rows;
        private List<Table> tables;

        public Header Header
        {
            get
            {
                return this.header;
            }
        }

        public List<Dict> Dicts
        {
            get
            {
                return this.dicts;
            }
        }

        public List<Row> Rows
        {
            get
            {
                return this.rows;
            }
        }

        public List<Table> Tables
        {
            get
            {
                return this.tables;
            }
        }

        /// <summary>
        /// Sets all four parts at once. Until it runs, each property returns null, and Cell then
        /// resolves references without dictionaries.
        /// </summary>
        internal void FillData(Header header, List<Dict> dicts, List<Row> rows, List<Table> tables)
        {
            this.header = header;
            this.dicts = dicts;
            this.rows = rows;
            this.tables = tables;
        }
    }
}
