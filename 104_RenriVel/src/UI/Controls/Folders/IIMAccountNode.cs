/*
 * A tree node that exposes its IIMAccount.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls.Folders
{
    public interface IIMAccountNode
    {
        IIMAccount IMAccount { get; }
    }
}
