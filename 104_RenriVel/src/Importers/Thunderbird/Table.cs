/*
 * Mork table holding its rows, meta-tables and default row scope; each can be replaced, and both
 * lists start empty.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    class Table : MorkObject
    {
        private List<Row> rows = new List<Row>();
        private List<MetaTable> metaTables = new List<MetaTable>();
        private string defaultRowScope;


        public List<Row> Rows
        {
            get
            {
                return this.rows;
            }
            set
            {
                this.rows = value;
            }
        }

        public List<MetaTable> MetaTables
        {
            get
            {
                return this.metaTables;
            }
            set
            {
                this.metaTables = value;
            }
        }

        public string DefaultRowScope
        {
            get
            {
                return this.defaultRowScope;
            }
            set
            {
                this.defaultRowScope = value;
            }
        }

        #region ctor
        public Table(ParsedFile f) 
            : base(f)
        {
        }
        #endregion
    }
}
