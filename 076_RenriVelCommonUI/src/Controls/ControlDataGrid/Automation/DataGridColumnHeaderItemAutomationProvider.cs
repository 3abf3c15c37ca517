/*
 * Represents one column header cell to UI Automation as a header item that reports the Invoke
 * pattern. Its bounds and name are read from the grid's column at a fixed index each time they are
 * asked for, so they follow changes to that column's width or text. Navigation is passed to the
 * fragment root with the index, and the root decides the neighbours and the parent.
 */
using System.Collections.Generic;
using System.Windows.Automation.Provider;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation
{
    public class DataGridColumnHeaderItemAutomationProvider : IRawElementProviderFragment,
        IInvokeProvider
    {
        private readonly IDataGridFragmentRoot root;
        private readonly int[] ids;
        private readonly ControlDataGrid owner;
        /// <summary>
        /// Stored but not read by any member of this class.
        /// </summary>
        private object boundObject;
        /// <summary>
        /// Position in owner.Columns; may fall out of range if columns are removed after this
        /// provider was created.
        /// </summary>
        private readonly int columnIndex;

        // ReSharper disable once TooManyDependencies
        public DataGridColumnHeaderItemAutomationProvider(IDataGridFragmentRoot root, ControlDataGrid owner, object boundObject, int columnIndex, int[] ids)
        {
            this.root = root;
            this.owner = owner;
            this.boundObject = boundObject;
            this.columnIndex = columnIndex;
            // Prepending 3 matches the header's runtime-ID form, so ids {7, 1} become {3, 7, 1}.
            var idsList = new List<int> { 3 };
            idsList.AddRange(ids);
            this.ids = idsList.ToArray();
        }

        public UiaRect BoundingRectangle
        {
            get
            {
                // A stale index after columns were removed yields an empty rectangle instead of an
                // index exception.
                if (columnIndex < 0 || columnIndex >= owner.Columns.Count)
                {
                    return RenriVel.Common.UI.Automation.Utils.ToUiaRect(Rectangle.Empty);
                }
                var column = owner.Columns[columnIndex];
                var x = 0;
                // The left edge is the sum of the scaled widths of all earlier columns: with
                // widths 80 and 120, column 2 starts at x = 200.
                for (var i = 0; i < columnIndex; i++)
                {
                    x += owner.Columns[i].ScaledWidth;
                }
                var relRect = new Rectangle(x, 0, column.ScaledWidth, owner.ShownColumnHeaderHeight);
                return RenriVel.Common.UI.Automation.Utils.ToUiaRect(owner.IsHandleCreated ? new Rectangle(owner.PointToScreen(relRect.Location), relRect.Size) : Rectangle.Empty);
            }
        }
        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get { return root; }
        }
        public ProviderOptions ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }
        public IRawElementProviderSimple HostRawElementProvider
        {
            get { return null; }
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            if (patternId == 10000) //UIA_InvokePatternId
            {
                // This object itself implements IInvokeProvider.
                return this;
            }
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == 30003) //UIA_ControlTypePropertyId
            {
                return 50035; //UIA_HeaderItemControlTypeId
            }
            if (propertyId == 30005) //UIA_NamePropertyId
            {
                // Returns no name when the column at this index no longer exists.
                if (columnIndex < 0 || columnIndex >= owner.Columns.Count)
                {
                    return null;
                }
                return owner.Columns[columnIndex].Text;
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            return ids;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // The index is boxed as int, the form NavigateFromChild expects; with the header
            // provider as root, only parent and sibling directions produce a result.
            return root.NavigateFromChild(direction, columnIndex);
        }

        public void SetFocus()
        { }

        public void Invoke()
        { }
    }
}
