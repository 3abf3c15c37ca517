/*
 * Orders sidebar box infos by where their box type name appears in a given array of names, so
 * listed types follow the array order.
 */
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxInfoComparer : IComparer, IComparer<SidebarBoxInfo>
    {
        string[] orderedBoxesTypes;

        public SidebarBoxInfoComparer(string[] orderedBoxesTypes)
        {
            this.orderedBoxesTypes = orderedBoxesTypes;
        }

        public int Compare(SidebarBoxInfo x, SidebarBoxInfo y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            int ix = Array.IndexOf(this.orderedBoxesTypes, x.SidebarBoxType.Name);
            int iy = Array.IndexOf(this.orderedBoxesTypes, y.SidebarBoxType.Name);

            // Equal positions tie, including two unlisted types at -1; an unlisted type sorts
            // after every listed one, e.g. order [X, Y] puts Y before an unlisted Z.
            if (ix == iy) return 0;
            if (ix == -1) return 1;
            if (iy == -1) return -1;
            return ix.CompareTo(iy);
        }

        public int Compare(object x, object y)
        {
            SidebarBoxInfo ix = x as SidebarBoxInfo;
            // In this overload anything that is not a SidebarBoxInfo, null included, sorts last,
            // while the typed overload puts null first.
            if (ix == null) return 1;

            SidebarBoxInfo iy = y as SidebarBoxInfo;
            if (iy == null) return -1;

            return Compare(ix, iy);
        }
    }
}
