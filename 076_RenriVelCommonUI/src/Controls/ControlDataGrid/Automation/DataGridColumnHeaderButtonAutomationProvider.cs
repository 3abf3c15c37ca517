/*
 * Exposes one column header of a ControlDataGrid to UI Automation as a fragment under a shared
 * grid root. Sibling and parent navigation is handed to the root's NavigateFromChild with this
 * column's index. Bounds and header text are read from the owner's column list on each query, so
 * later changes to widths or text show up without rebuilding the provider.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Automation;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation
{
	public class DataGridColumnHeaderButtonAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, IInvokeProvider
	{
		private IDataGridFragmentRoot root;
		private int[] ids;
		private ControlDataGrid owner;
		private object boundObject;
		private int columnIndex;
		public UiaRect BoundingRectangle
		{
			get
			{
				DataGridColumn dataGridColumn = this.owner.Columns[this.columnIndex];
				int width = 0;
				// Widths of every column left of this one are summed for the x offset; e.g. widths
				// 80 and 60 before column 2 give x = 140. The rectangle is relative to the grid at
				// y = 0, with height ShownColumnHeaderHeight, until PointToScreen moves its
				// origin.
				for (int i = 0; i < this.columnIndex; i++)
				{
					width += this.owner.Columns[i].Width;
				}
				Rectangle rectangle = new Rectangle(width, 0, dataGridColumn.Width, owner.ShownColumnHeaderHeight);
				return RenriVel.Common.UI.Automation.Utils.ToUiaRect(new Rectangle(this.owner.PointToScreen(rectangle.Location), rectangle.Size));
			}
		}
		public IRawElementProviderFragmentRoot FragmentRoot
		{
			get
			{
				return this.root;
			}
		}
		public ProviderOptions ProviderOptions
		{
			get
			{
				return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
			}
		}
		public IRawElementProviderSimple HostRawElementProvider
		{
			get
			{
				return null;
			}
		}
		public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
		{
			return null;
		}
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public object GetPatternProvider(int patternId)
		{
			// The provider returns itself for just this one pattern id and null for all others.
			if (patternId == 10000)
			{
				return this;
			}
			return null;
		}
		public object GetPropertyValue(int propertyId)
		{
			// Only two property ids get an answer: one a fixed value, the other the column's
			// current Text; any other id yields null.
			if (propertyId == 30003)
			{
				return 50000;
			}
			if (propertyId != 30005)
			{
				return null;
			}
			return this.owner.Columns[this.columnIndex].Text;
		}
		public int[] GetRuntimeId()
		{
			return ids;
		}
		public IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			return this.root.NavigateFromChild(direction, this.columnIndex);
		}
		public void SetFocus()
		{
		}
		public void Invoke()
		{
		}
		public DataGridColumnHeaderButtonAutomationProvider(IDataGridFragmentRoot root, ControlDataGrid owner, object boundObject, int columnIndex, int[] ids)
		{
			this.root = root;
			this.owner = owner;
			this.boundObject = boundObject;
			this.columnIndex = columnIndex;
			// The runtime id is the caller's ids with 3 put in front, built into a new array
			// rather than keeping the caller's.
			List<int> list = new List<int>
			{
				3
			};
			list.AddRange(ids);
			this.ids = list.ToArray();
		}
	}
}
