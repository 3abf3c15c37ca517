using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Defines source (account/s combobox) item types
    /// </summary>
    public enum ComboItemType { AllAccountsItem, AccountItem }
}
