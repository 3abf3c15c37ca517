/*
 * A theme editor control whose only member is a plain Changed event.
 */
using System;

namespace RenriVel.ThemeEditor.UI.Controls.GlobalVisualizer
{
    public interface IGlobalVisualizerControl
    {
        event EventHandler Changed;
    }
}
