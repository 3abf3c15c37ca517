/*
 * Event data that carries the object being dragged, set once at construction and exposed
 * read-only.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel;

public class ControlLinkBeginDrag : EventArgs
{
    private readonly object dragegdObj;

    public object DraggedObject => dragegdObj;

    public ControlLinkBeginDrag(object draggedObject)
    {
        dragegdObj = draggedObject;
    }
}
