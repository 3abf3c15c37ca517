/*
 * Mork object holding the dictionaries read within a group; the list starts empty and can be
 * replaced.
 */
using System.Collections.Generic;

namespace RenriVel.Importers.Thunderbird
{
    class Group : MorkObject
    {
        private List<Dict> dicts = new List<Dict>();

        public List<Dict> Dicts
        {
            get
            {
                return this.dicts;
            }
            set
            {
                this.dicts = value;
            }
        }

        #region ctor
        public Group(ParsedFile f) 
            : base(f)
        {
        }
        #endregion
    }
}
