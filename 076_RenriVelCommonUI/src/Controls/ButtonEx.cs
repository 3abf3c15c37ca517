using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's push button: a <see cref="Button"/> that keeps the system look
    /// (<see cref="ButtonBase.UseVisualStyleBackColor"/>) unless a form sets otherwise.
    /// </summary>
    public class ButtonEx : Button
    {
        public ButtonEx()
        {
            UseVisualStyleBackColor = true;
        }
    }
}
