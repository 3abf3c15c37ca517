#pragma warning disable
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.Forms;

public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
{
    /// <summary>
    /// Currently active activeViewControl
    /// </summary>
    internal IMainViewControl ActiveViewControl => activeViewControl;

    /// <summary>
    /// Sidebar
    /// </summary>
    private ControlSidebar SideBar => rightSpine;

    /// <summary>
    /// If true, the application will not be allowed to uncollapse the sidebar.
    /// Even when you swipe or click on the toggle button
    /// </summary>
    [DefaultValue(false)]
    public bool LeftSidebarForceMinimized { get; set; }

    /// <summary>
    /// If true, the application will not be allowed to uncollapse the sidebar.
    /// Even when you swipe or click on the toggle button
    /// </summary>
    [DefaultValue(false)]
    public bool RightSidebarForceMinimized { get; set; }

    /// <summary>
    /// Reports only the search header's own Visible flag; no other condition is checked before
    /// FocusSearchHeader is called.
    /// </summary>
    internal bool CanFocusSearchHeader => controlSearchHeader.Visible;

    /// <summary>
    /// The result of Focus() is discarded, so callers cannot tell here whether focus was actually
    /// taken.
    /// </summary>
    internal void FocusSearchHeader() => controlSearchHeader.Focus();

    /// <summary>
    /// The height the main views give their own headers, so that they line up with the search header.
    /// </summary>
    internal int GetCommonHeaderHeight() => controlSearchHeader.Height;

    /// <summary>
    /// Raised to listeners when the main window is closing; the event arguments type is
    /// MainFormClosingEventArgs.
    /// </summary>
    public event EventHandler<MainFormClosingEventArgs> MainFormClosing;
}
