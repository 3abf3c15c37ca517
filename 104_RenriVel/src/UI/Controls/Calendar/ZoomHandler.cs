using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar;

/// <summary>
/// Mouse-wheel deltas are summed and turned into single zoom steps of +1 or -1.
/// </summary>
internal class ZoomHandler
{
    public delegate void ZoomDelegate(Int32 steps);

    public ZoomHandler(ZoomDelegate zoomDelegate)
    {
        this.zoomDelegate = zoomDelegate;
    }

    private DateTime mouseWheelBegin = DateTime.MinValue;
    private Int32 mouseWheelTotal = 0;
    // The threshold where the zoom actually occurs
    private Int32 mouseWheelZoomThreshold = 20;
    private ZoomDelegate zoomDelegate;

    public virtual void MouseWheel(object sender, MouseEventArgs e)
    {
        DateTime now = DateTime.Now;
        
        // Accumulate only if the last wheel event happened less than 1s ago.
        // If passed reset the accumulator, this makes this action more accessible
        if (now - mouseWheelBegin >= TimeSpan.FromSeconds(1))
        {
            // The delta is assigned here and added again on the next line, so the first event
            // after a pause counts twice. For example, one 120 notch gives 240.
            mouseWheelTotal = e.Delta;
        }
        
        mouseWheelTotal += e.Delta;
        
        Int32 direction = mouseWheelTotal > mouseWheelZoomThreshold ? 1
            : mouseWheelTotal < -mouseWheelZoomThreshold ? -1
            : 0;
        
        if (direction != 0)
        {
            zoomDelegate(direction);
            // The total is reset after each step, so one large delta makes only one zoom step.
            mouseWheelTotal = 0;
            (e as HandledMouseEventArgs)?.Handled = true;
        }

        mouseWheelBegin = now;
    }
}
