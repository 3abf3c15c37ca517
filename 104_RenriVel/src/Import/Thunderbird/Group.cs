using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a Mork group.
    /// </summary>
    class Group : MorkObject
    {
        /// <summary>
        /// Gets or sets the dictionaries of this group.
        /// </summary>
        private List<Dict> dicts = new List<Dict>();
        public List<Dict> Dicts
        {
            get
            {
                return dicts;
            }
            set
            {
                // Assigning a new list replaces the group's dictionaries by reference.
                dicts = value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the Group class with the specified parsed file.
        /// </summary>
        public Group(ParsedFile f) : base(f)
        {
        }
    }
}
