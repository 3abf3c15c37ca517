/*
 * Internal interface that pairs Animate, which takes an IAnimationControl, with StopAnimaton.
 */
namespace RenriVel.Common.UI.Controls.Animation;

interface IControlAnimator
{
    public void Animate(IAnimationControl control);

    public void StopAnimaton();
}
