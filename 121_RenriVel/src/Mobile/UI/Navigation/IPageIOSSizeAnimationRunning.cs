/*
 * Flags on a page that tell whether an iOS keyboard or rotation animation is running.
 */
namespace RenriVel.Mobile.UI.Navigation;

public interface IPageIOSSizeAnimationRunning
{
    bool IOsKeyboardAnimationRunning { get; set; }

    bool IOsRotateAnimationRunning { get; set; }
}
