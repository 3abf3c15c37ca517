/*
 * Extends the UI Automation fragment root so a child provider can be looked up by its object or by
 * its data source index, and navigation can start from a child.
 */
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Controls.ControlDataGrid.Automation;
public interface IDataGridFragmentRoot : IRawElementProviderFragmentRoot
{
	IRawElementProviderFragment GetProviderForObject(object obj);
	IRawElementProviderFragment GetProviderForObject(int dataSourceIndex);

	IRawElementProviderFragment NavigateFromChild(System.Windows.Automation.NavigateDirection direction, object child);
}
