/*
 * Two tree node interfaces: one exposes an account, the other a contact item.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls.Folders
{
    public interface IAccountTreeNode
    {
        Accounts.IAccount Account { get; }
    }

    public interface IChatContactNode
    {
        ContactItem Contact { get; }
    }
}
