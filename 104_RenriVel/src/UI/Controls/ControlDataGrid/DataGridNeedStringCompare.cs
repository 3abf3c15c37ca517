using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Asks how two strings compare (less than, equal to or greater than zero in <see cref="Result"/>).
    /// </summary>
    public class DataGridNeedStringCompare : EventArgs
    {
        public DataGridNeedStringCompare(string string1, string string2)
        {
            String1 = string1;
            String2 = string2;
            Result = string.Compare(string1, string2, StringComparison.CurrentCultureIgnoreCase);
        }

        public string String1 { get; }

        public string String2 { get; }

        public int Result { get; set; }
    }
}
