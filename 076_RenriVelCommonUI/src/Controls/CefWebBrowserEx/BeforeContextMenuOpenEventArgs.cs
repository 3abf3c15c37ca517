/*
 * Event data for a context menu that is about to open. It carries a cancel flag, a point, and a
 * managed snapshot of CEF's context-menu parameters. ContextMenuParams.Create copies each field of
 * a CefContextMenuParams into plain properties, so handlers can read them without holding the
 * native object.
 */
using System;
using System.Drawing;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public class BeforeContextMenuOpenEventArgs : EventArgs
{
    bool cancel;
    Point point;
    ContextMenuParams parameters;

    /// <summary>
    /// Starts false. Handlers set it to signal cancellation back to the code that raised the event.
    /// </summary>
    public bool Cancel
    {
        get => cancel;
        set => cancel = value;
    }

    /// <summary>
    /// The setter is internal, so only this assembly can change the point after construction.
    /// </summary>
    public Point Point
    {
        get => point;
        internal set => point = value;
    }

    public ContextMenuParams Params
    {
        get => parameters;
        set => parameters = value;
    }

    public BeforeContextMenuOpenEventArgs(ContextMenuParams parameters, Point point)
    {
        this.parameters = parameters;
        this.point = point;
    }
}

/// <summary>
/// Every setter is internal, so code outside this assembly gets a read-only view filled in by
/// Create.
/// </summary>
public class ContextMenuParams
{
    public int X { get; internal set; }
    public int Y { get; internal set; }
    public CefContextMenuTypeFlags ContextMenuType { get; internal set; }
    public string? LinkUrl { get; internal set; }
    public string? UnfilteredLinkUrl { get; internal set; }
    public string? SourceUrl { get; internal set; }
    public bool HasImageContents { get; internal set; }
    public string? PageUrl { get; internal set; }
    public string? FrameUrl { get; internal set; }
    public string? FrameCharset { get; internal set; }
    public CefContextMenuMediaType MediaType { get; internal set; }
    public CefContextMenuMediaStateFlags MediaState { get; internal set; }
    public string? SelectionText { get; internal set; }
    public bool IsEditable { get; internal set; }
    public bool IsSpellCheckEnabled { get; internal set; }
    public CefContextMenuEditStateFlags EditState { get; internal set; }

    /// <summary>
    /// Copies the values as they are at the time of the call. The snapshot holds only value types
    /// and immutable strings, so later changes to the native parameters do not reach it.
    /// </summary>
    public static ContextMenuParams Create(CefContextMenuParams parameters)
    {
        return new ContextMenuParams
        {
            X = parameters.X,
            Y = parameters.Y,
            ContextMenuType = parameters.ContextMenuType,
            LinkUrl = parameters.LinkUrl,
            UnfilteredLinkUrl = parameters.UnfilteredLinkUrl,
            SourceUrl = parameters.SourceUrl,
            HasImageContents = parameters.HasImageContents,
            PageUrl = parameters.PageUrl,
            FrameUrl = parameters.FrameUrl,
            FrameCharset = parameters.FrameCharset,
            MediaType = parameters.MediaType,
            MediaState = parameters.MediaState,
            SelectionText = parameters.SelectionText,
            IsEditable = parameters.IsEditable,
            IsSpellCheckEnabled = parameters.IsSpellCheckEnabled,
            EditState = parameters.EditState
        };
    }
}
