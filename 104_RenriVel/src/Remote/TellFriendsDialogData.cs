/*
 * Two URLs for the tell-friends dialog: a background and a link.
 */
namespace RenriVel.Remote
{
    public struct TellFriendsDialogData
    {
        public string BackgroundURL;
        public string LinkURL;
    }
}
