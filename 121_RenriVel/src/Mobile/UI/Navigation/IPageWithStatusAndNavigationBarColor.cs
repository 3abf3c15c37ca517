/*
 * Lets a page supply the colors for its status, navigation and bottom bars.
 */
namespace RenriVel.Mobile.UI.Navigation;

public interface IPageWithStatusAndNavigationBarColor
{
    Color StatusBarColor { get; }

    Color NavigationBarColor { get; }

    Color BottomBarColor { get; }
}
