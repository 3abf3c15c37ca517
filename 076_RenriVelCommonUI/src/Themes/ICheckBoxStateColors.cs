/*
 * Three read/write colours for one checkbox state: background fill, thin outer border and
 * checkmark.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    public interface ICheckBoxStateColors
    {
        [Description("Base background color of the checkbox")]
        Color Background { get; set; }

        [Description("Outer thin border outline color of the checkbox")]
        Color Border { get; set; }

        [Description("Color of the checkmark of the checkbox")]
        Color Checkmark { get; set; }
    }
}
