/*
 * Sorted collection of Mork objects, ordered by their Id through MorkObjectComparer.
 */
using System.Collections.Generic;
using RenriVel.Collections;

namespace RenriVel.Importers.Thunderbird
{
    class MorkObjectsList : SortedList<MorkObject>
    {
        public MorkObjectsList()
            : base(MorkObjectComparer.Default)
        {
        }
    }

    class MorkObjectComparer : IComparer<MorkObject>
    {
        #region Static Fields

        public static MorkObjectComparer Default = new MorkObjectComparer();

        #endregion

        #region Constructors
        public MorkObjectComparer()
        {
        }
        #endregion

        #region IComparer<MorkObject> Members
        /// <summary>
        /// Nulls sort after every object. Other objects are ordered by Id identifier, and objects
        /// with equal identifiers are ordered by Id scope. The same identifier and scope compare as
        /// 0.
        /// </summary>
        public int Compare(MorkObject x, MorkObject y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (y == null)
                {
                    return -1;
                }
                else
                {
                    if (x.Id.Identifier.Equals(y.Id.Identifier))
                    {
                        return x.Id.Scope.CompareTo(y.Id.Scope);
                    }
                    else
                    {
                        return x.Id.Identifier.CompareTo(y.Id.Identifier);
                    }
                }
            }
        }

        #endregion
    }
}
