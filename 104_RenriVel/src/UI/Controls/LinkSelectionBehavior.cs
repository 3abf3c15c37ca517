/*
 * Defines the left-click modes of the link label and the event data for starting a link drag.
 */
using System;

namespace RenriVel.UI.Controls
{
    public enum LinkSelectionBehavior
    {
        /// <summary>
        /// ClickWithLeftLink makes a left press raise LinkClicked; in the other modes a left press
        /// selects the link.
        /// </summary>
        ClickWithLeftLink,

        SelectLinkWithLeftLink,

        Custom
    }

    public class ControlLinkBeginDrag : EventArgs
    {
        private object dragegdObj;

        public object DraggedObject
        {
            get
            {
                return dragegdObj;
            }
        }

        public ControlLinkBeginDrag(object draggedObject)
        {
            dragegdObj = draggedObject;
        }
    }
}
