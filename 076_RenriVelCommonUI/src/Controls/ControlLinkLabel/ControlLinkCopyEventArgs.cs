/*
 * Event data for copying a link. The Link is fixed, while TextToCopy starts with the supplied text
 * and a handler may replace it.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel;

public class ControlLinkCopyEventArgs : EventArgs
{
    private Link link;
    private string textToCopy;

    public Link Link { get { return link; } }

    public string TextToCopy
    {
        get { return textToCopy; }
        set { textToCopy = value; }
    }

    public ControlLinkCopyEventArgs(Link mylink, string textToCopy)
    {
        link = mylink;
        this.textToCopy = textToCopy;
    }
}
