using System;
using System.Collections.Generic;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Represents a comparer for MorkObjects based on their Id.
    /// </summary>
    class MorkObjectComparer : IComparer<MorkObject>
    {
        /// <summary>
        /// Gets the default instance of the comparer.
        /// </summary>
        public static MorkObjectComparer Default = new MorkObjectComparer();

        /// <summary>
        /// Initializes a new instance of the MorkObjectComparer class.
        /// </summary>
        public MorkObjectComparer()
        {
        }

        /// <summary>
        /// Compares two MorkObjects based on their Id.
        /// </summary>
        public int Compare(MorkObject x, MorkObject y)
        {
            // Nulls sort after every object, so a list holding nulls keeps them at its end.
            if (x == null)
            {
                if (y == null) return 0;
                else return 1;
            }
            else
            {
                if (y == null) return -1;
                else
                {
                    // Ordinal order on Identifier first, Scope only as a tie-break; for example
                    // "1A" with scope "a" sorts before "1A" with scope "c", and both before "2".
                    if (x.Id.Identifier.Equals(y.Id.Identifier))
                    {
                        return x.Id.Scope.CompareTo(y.Id.Scope);
                    }
                    else
                    {
                        // Case-sensitive, unlike Id.Equals, so two Ids that are equal there can
                        // still compare as unequal here.
                        return x.Id.Identifier.CompareTo(y.Id.Identifier);
                    }
                }
            }
        }
    }
}
