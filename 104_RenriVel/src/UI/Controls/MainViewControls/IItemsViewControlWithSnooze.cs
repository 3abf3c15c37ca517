/*
 * Answers with one bool whether the selected items were ever snoozed.
 */
namespace RenriVel.UI.Controls.MainViewControls
{
    interface IItemsViewControlWithSnooze
    {
        bool SelectedItemsEverSnoozed();
    }
}
