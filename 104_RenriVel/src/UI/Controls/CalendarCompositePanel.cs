/*
 * Stacks an event-folder tree above a date selector with a top-docked splitter between them, and
 * keeps the split where the user last dragged it. Outside design mode, each resize calls
 * SetSplitterDistance, which places the splitter from a saved height, from the selector's
 * preferred size, or from this session's dragged height. The settingSplitterDistance flag marks
 * moves made by code, and the loaded flag ignores moves before OnLoad. splitter_SplitterMoved
 * records and saves only the user's drags after load.
 */
namespace RenriVel.UI.Controls;

public partial class CalendarCompositePanel : Common.UI.Controls.AutomationViewUserControl, Folders.IControlFoldersContainer
{
    public CalendarCompositePanel()
    {
        InitializeComponent();

        controlEventFolders1.TreeView.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
        // Keeps the splitter strip the same color as the selector below it, so the two read as one
        // area.
        controlDateSelector1.BackColorChanged += (s, e) => splitter.BackColor = controlDateSelector1.BackColor;
    }

    public Calendar.ControlDateSelector DateSelector => controlDateSelector1;
    public Folders.ControlFoldersBase ControlFolders => controlEventFolders1;
    public Folders.controlEventFolders EventFolders => controlEventFolders1;

    public override System.Drawing.Color BackColor
    {
        get => base.BackColor;
        set {
            base.BackColor = value;
            // The tree view is given the same color as the panel.
            controlEventFolders1.TreeView.BackColor = value;
        }
    }


    public void SetSplitterDistance()
    {
        settingSplitterDistance = true;

        if (userSplitterMoved == false) {
            // A saved height is passed to GetPreferredSizeForMultipleCalendars, and that preferred
            // height, not the saved number itself, sets the split.
            if (Program.Settings.TryGetLeftCalendarSplitterPosition(out int heightFromBottom)) {
                var preferredSize = controlDateSelector1.GetPreferredSizeForMultipleCalendars(new System.Drawing.Size(Width, heightFromBottom));
                // SplitPosition is distance from top.
                splitter.SplitPosition = Height - preferredSize.Height - Padding.Top;
            } else {
                // With nothing saved, the selector may claim the full height except
                // splitter.MinExtra. For example, Height 279, preferred height 174 and Padding.Top
                // 0 give a SplitPosition of 105.
                var preferredSize = controlDateSelector1.GetPreferredSize(new System.Drawing.Size(Width, Height - splitter.MinExtra));
                // SplitPosition is distance from top.
                splitter.SplitPosition = Height - preferredSize.Height - Padding.Top;
            }
        } else {
            // SplitPosition is distance from top.
            splitter.SplitPosition = Height - dateSelectorSetHeight;
        }

        settingSplitterDistance = false;
    }

    /// <summary>
    /// Height of the date selector measured up from the bottom, taken from the user's last drag.
    /// </summary>
    int dateSelectorSetHeight = 0;
    bool settingSplitterDistance = false;
    bool userSplitterMoved = false;
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        if (UIUtils.DesignMode == false) {
            SetSplitterDistance();
        }
    }

    bool loaded;
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        loaded = true;
    }

    private void splitter_SplitterMoved(object? sender, System.Windows.Forms.SplitterEventArgs e)
    {
        // Moves raised by SetSplitterDistance itself, or before the control has loaded, are not
        // treated as user choices.
        if (settingSplitterDistance == false && loaded) {
            userSplitterMoved = true;
            // Distance from bottom.
            dateSelectorSetHeight = Height - splitter.SplitPosition + Padding.Top;
            Program.Settings.SetLeftCalendarSplitterPosition(dateSelectorSetHeight);
        }
    }
}
