/*
 * Lets a page be told to reload its toolbar items.
 */
namespace RenriVel.Mobile.UI.Pages;

interface IReloadToolbarPage
{
    void ReloadToolbar();
}
