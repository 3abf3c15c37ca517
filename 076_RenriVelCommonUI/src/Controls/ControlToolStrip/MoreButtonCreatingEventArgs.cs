/*
 * Event data holding a text, an image and an image list, each settable by handlers and null until
 * assigned, since the constructor sets none.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlToolStrip {
    public class MoreButtonCreatingEventArgs : EventArgs {
        public string Text {
            get;
            set;
        }

        public Image Image {
            get;
            set;
        }

        public RenriVel.Common.UI.ImageList.ImageList ImageList {
            get;
            set;
        }

        public MoreButtonCreatingEventArgs() {}
    }
}
