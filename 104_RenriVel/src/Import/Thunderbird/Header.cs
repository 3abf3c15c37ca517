namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork header.
    /// </summary>
    class Header : MorkObject
    { 
        /// <summary>
        /// Represents a row.
        /// </summary>
        private Row row;
        public Row Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the Header class with the specified parsed file and row.
        /// </summary>
        public Header(ParsedFile f, Row row) : base(f)
        {
            // The row may be null; the constructor stores whatever it is given.
            this.row = row; 
        }
    }
}
