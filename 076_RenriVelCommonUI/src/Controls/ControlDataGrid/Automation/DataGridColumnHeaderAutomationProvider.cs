/*
 * Exposes a data grid's column header strip to UI Automation as a header element whose children
 * are one header item per column. The owning root supplies this element's parent and siblings,
 * while this class acts as the fragment root for its items, creating them on demand in
 * GetProviderForColumn. Each item hands navigation back here with its column index, and
 * NavigateFromChild turns that index into a neighbour or into this header. Items are cached per
 * column index and get runtime IDs built from this header's id and a running counter.
 */
using System.Windows.Automation.Provider;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation
{
    public class DataGridColumnHeaderAutomationProvider : IRawElementProviderFragmentRoot,
        IDataGridFragmentRoot
    {
        /// <summary>
        /// Receives parent and sibling navigation requests for this header, keyed by boundObject.
        /// </summary>
        private readonly IDataGridFragmentRoot root;
        private readonly int id;
        private readonly ControlDataGrid owner;
        /// <summary>
        /// Key that identifies this header to the root when asking for its parent or siblings.
        /// </summary>
        private readonly object boundObject;
        /// <summary>
        /// Item providers keyed by column index, so repeated navigation to the same index yields
        /// the same provider.
        /// </summary>
        private readonly WeakDictionary<int, IRawElementProviderFragment> cachedProviders = new WeakDictionary<int, IRawElementProviderFragment>();
        /// <summary>
        /// Incremented only when a new item provider is built, giving each a distinct last
        /// runtime-ID part.
        /// </summary>
        private int idCounter;

        public DataGridColumnHeaderAutomationProvider(IDataGridFragmentRoot root, ControlDataGrid owner, object boundObject, int id)
        {
            this.root = root;
            this.owner = owner;
            this.id = id;
            this.boundObject = boundObject;
        }

        public UiaRect BoundingRectangle
        {
            get
            {
                // The header occupies the full control width and the shown header height at the
                // control's top-left, so only the origin needs converting to screen coordinates.
                var relRect = new Rectangle(0, 0, owner.Width, owner.ShownColumnHeaderHeight);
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
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == 30003) //UIA_ControlTypePropertyId
            {
                return 50034; //UIA_HeaderControlTypeId
            }
            return null;
        }

        public int[] GetRuntimeId()
        {
            // Items build their IDs from this id, so a header with id 7 has {3, 7} and its first
            // created item has {3, 7, 1}.
            return new[] {3, id};
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                case NavigateDirection.NextSibling:
                case NavigateDirection.PreviousSibling:
                    // This element's parent and siblings belong to the root's tree, so the
                    // question is passed up with the key the root knows this header by.
                    return root.NavigateFromChild(direction, boundObject);
                case NavigateDirection.FirstChild:
                    if (owner.Columns.Count == 0)
                    {
                        return null;
                    }
                    return GetProviderForColumn(0);
                case NavigateDirection.LastChild:
                    if (owner.Columns.Count == 0)
                    {
                        return null;
                    }
                    return GetProviderForColumn(owner.Columns.Count - 1);
                default:
                    return null;
            }
        }

        public void SetFocus()
        { }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            // UI Automation supplies screen coordinates, which are truncated to integers and
            // mapped to client space before hit-testing a column.
            var localPoint = owner.PointToClient(new Point((int) x, (int) y));
            var column = owner.GetColumn(localPoint);
            if (column != null)
            {
                return GetProviderForColumn(column.Index);
            }
            return null;
        }

        public IRawElementProviderFragment GetFocus()
        {
            return root;
        }

        /// <summary>
        /// A column not in the grid gives IndexOf -1, which GetProviderForColumn rejects with null.
        /// </summary>
        public IRawElementProviderFragment GetProviderForObject(object obj)
        {
            if (obj is DataGridColumn)
            {
                return GetProviderForColumn(owner.Columns.IndexOf((DataGridColumn)obj));
            }
            return null;
        }

        // ReSharper disable once UnusedParameter.Global
        public IRawElementProviderFragment GetProviderForObject(int dataSourceIndex)
        {
            return null;
        }

        public IRawElementProviderFragment NavigateFromChild(NavigateDirection direction, object child)
        {
            // Only boxed int column indexes, as sent by the item providers, are understood here.
            if (!(child is int))
            {
                return null;
            }
            var index = (int) child;
            switch (direction)
            {
                case NavigateDirection.PreviousSibling:
                    if (index > 0)
                    {
                        return GetProviderForColumn(index - 1);
                    }
                    break;
                case NavigateDirection.NextSibling:
                    // The last column has no next sibling: with 3 columns, index 2 fails 2 < 2 and
                    // falls through to null.
                    if (index < owner.Columns.Count - 1)
                    {
                        return GetProviderForColumn(index + 1);
                    }
                    break;
                case NavigateDirection.Parent:
                    // Every column item's parent is this header element.
                    return this;
            }
            return null;
        }

        private IRawElementProviderFragment GetProviderForColumn(int columnIndex)
        {
            // Out-of-range indexes, including -1 from a failed lookup, yield no provider.
            if (columnIndex < 0 || columnIndex >= owner.Columns.Count)
            {
                return null;
            }
            IRawElementProviderFragment cachedProvider;
            if (cachedProviders.TryGetValue(columnIndex, out cachedProvider))
            {
                return cachedProvider;
            }
            // The counter advances before use, so the first provider built gets 1.
            idCounter++;
            cachedProvider = new DataGridColumnHeaderItemAutomationProvider(this, owner, boundObject, columnIndex,
                new[] { id, idCounter });
            // The cache is keyed by position rather than by column, so a provider answers for
            // whatever column is at that index when it is queried.
            cachedProviders[columnIndex] = cachedProvider;
            return cachedProvider;
        }
    }
}
