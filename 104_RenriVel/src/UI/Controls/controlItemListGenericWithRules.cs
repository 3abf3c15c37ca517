/*
 * Compares grid strings through the primary sort field's localization callback when there is one,
 * and otherwise by a case-insensitive string compare.
 */
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using System.Linq;
using System;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Additional functionalities implementation
    /// </summary>
    public partial class controlItemListGeneric<TBaseItem, TBaseItemCollection>
    {
        protected override void ControlDataGrid_NeedStringCompare(object sender, Common.UI.Controls.ControlDataGrid.DataGridNeedStringCompare e)
        {
            var sortField = this.GetCurrentSortFields().FirstOrDefault();
            if (sortField != null && sortField.LocalizationCallback != null)
            {
                // Both strings are cut to the shorter length before the callback maps them, so a
                // string and its prefix compare as equal. For example, "Apple" and "Ap" are both
                // compared as "Ap".
                var minLength = Math.Min(e.String1.Length, e.String2.Length);
                var comp1 = sortField.LocalizationCallback(e.String1.Substring(0, minLength));
                var comp2 = sortField.LocalizationCallback(e.String2.Substring(0, minLength));
                e.Result = comp1.CompareTo(comp2);
                return;
            }
            // Without a callback, the comparison ignores case and uses the current culture.
            e.Result = string.Compare(e.String1, e.String2, true);
        }
    }
}
