/*
 * Runs popup animations from text, with optional undo, or from a setup.
 */
namespace RenriVel.UI.Controls
{
    public interface IControlWithPopup
    {
        void RunAnimation(string text, bool undo = false);
        void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup);
    }
}
