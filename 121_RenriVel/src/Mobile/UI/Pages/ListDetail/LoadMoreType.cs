/*
 * States of loading more items. Values start at 1, so the default zero matches none of them.
 */
namespace RenriVel.Mobile.UI.Pages.ListDetail;

public enum LoadMoreType
{
    Off = 1,
    InProgress = 2,
    Finished = 3
}
