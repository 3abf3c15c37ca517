/*
 * Gives a menu item the image list that OnlineStatusManager supplies for an online status.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.IM;
using RenriVel.UI.IM;

namespace RenriVel.UI.Controls.RightSpine;

static class Extensions
{
    public static void AssignImages(this ToolStripMenuItemEx item, OnlineStatus status, bool enableTemplate = false)
    {
        // Template use stays off unless the caller asks for it.
        item.CanUseImageAsTemplate = enableTemplate;

        item.ImageList = OnlineStatusManager.GetOnlineStatusImageList(status);
    }
}
