/*
 * Lets any caller create an instance with new; construction sets no state.
 */
namespace RenriVel.Emoji
{
    public partial class JoyPixelsShortCodes
    {
        public JoyPixelsShortCodes() { }
    }
}
