using RenriVel.Collections;
using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a list of MorkObjects.
    /// </summary>
    class MorkObjectsList : SortedList<MorkObject>
    {
        /// <summary>
        /// Initializes a new instance of the MorkObjectsList class.
        /// </summary>
        public MorkObjectsList() : base(MorkObjectComparer.Default)
        {
        }
    }
}
