/*
 * Mork object that wraps the header row of a parsed file; the row is given at construction and can
 * be replaced through Row.
 */
namespace RenriVel.Importers.Thunderbird
{
    class Header : MorkObject
    {
        private Row row;

        public Row Row
        {
            get
            {
                return this.row;
            }
            set
            {
                this.row = value;
            }
        }

        #region ctor
        public Header(ParsedFile f, Row row) 
            : base(f)
        {
            this.row = row;
        }
        #endregion
    }
}
