using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.History;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static WinApi.Win32;

namespace RenriVel.UI.Controls.RightSpine;

/// <summary>
/// Provides support for dynamically showing a details form of a history item when the mouse hovers over an item that fits the condition (desired type of item, link to a mail, etc.)
/// </summary>
public class SidebarDetailsFormManager : BalloonManager
{
    /// <summary>
    /// Gets or sets a value indicating whether it waits for an balloon form to appear after the mouse hovers over an item.
    /// </summary>
    /// <value>
    ///   <c>true</c> if active; otherwise, <c>false</c>.
    /// </value>
    public bool Active { get; set; } = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="SidebarDetailsFormManager"/> class.
    /// </summary>
    /// <param name="dataGrid">The data grid where the mouse cursor hovers.</param>
    /// <param name="ctrl">The parent control.</param>
    public SidebarDetailsFormManager(ControlDataGrid dataGrid, Control ctrl) : base(ctrl)
    {
        this.dataGrid = dataGrid;
        dataGrid.HoveredRowChanged += dataGrid_HoveredRowChanged;
        dataGrid.MouseLeave += dataGrid_MouseLeave;
        dataGrid.Leave += dataGrid_Leave;
        dataGrid.DragEnter += dataGrid_DragEnter;
    }

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    public override void Dispose()
    {
        // The base is disposed first; the handlers are detached after it, and the grid reference
        // is cleared last so a second Dispose skips this block.
        base.Dispose();
        if (dataGrid != null)
        {
            dataGrid.HoveredRowChanged -= dataGrid_HoveredRowChanged;
            dataGrid.MouseLeave -= dataGrid_MouseLeave;
            dataGrid.Leave -= dataGrid_Leave;
            dataGrid.DragEnter -= dataGrid_DragEnter;
            dataGrid = null!;
        }
    }

    /// <summary>
    /// Occurs before an item's details form is shown.
    /// </summary>
    public event EventHandler<BalloonFormValueEventArgs>? SettingValue;
    protected virtual void OnSettingDetailsFormValue(BalloonFormValueEventArgs e)
    {
        SettingValue?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when determining the type of details form to create.
    /// </summary>
    public event EventHandler<BalloonFormTypeEventArgs>? SettingFormType;
    protected virtual void OnSettingDetailsFormType(BalloonFormTypeEventArgs e)
    {
        SettingFormType?.Invoke(this, e);
    }

    /// <summary>
    /// Adds a form type for a data type.
    /// </summary>
    /// <param name="formType">Type of the form.</param>
    /// <param name="dataType">Type of the data.</param>
    public void AddFormHandler(Type formType, Type dataType)
    {
        // The handler matches the data type and any subclass or implementation of it, since it
        // tests the runtime type of the item.
        AddFormHandler(formType, o => dataType.IsAssignableFrom(o.GetType()));
    }

    /// <summary>
    /// Adds a form type for a data  by comparing type with a predicate.
    /// </summary>
    /// <param name="formType">Type of the form.</param>
    /// <param name="predicate">The predicate to determine whether the specified data belongs to a data type of the specified form.</param>
    public void AddFormHandler(Type formType, Func<object, bool> predicate)
    {
        // Form types that do not derive from ControlBalloonDetail are dropped without any error.
        if (formType.IsSubclassOf(typeof(ControlBalloonDetail)) == true)
        {
            // The handlers are checked in the order they were added, and the first matching
            // predicate wins.
            formTypes.Add((formType, predicate));
        }
    }

    /// <summary>
    /// Set hovered item and show details form also.
    /// </summary>
    public void Update()
    {
        object? item = dataGrid?.GetItem(dataGrid.PointToClient(Control.MousePosition));

        // A balloon is prepared only when the item under the pointer changes, so repeated calls
        // over the same row do nothing.
        if (item != null && (item.Equals(lastItem) == false || lastItem == null))
        {
            lastItem = item;

            prepareDetailsForm(item);
        }
        else if (item == null)
        {
            ForceHideBalloon();
        }
    }


    private ControlDataGrid? dataGrid;
    private object? lastItem;
    private readonly List<(Type formType, Func<object, bool> predicate)> formTypes = [];

    private void dataGrid_Leave(object? sender, EventArgs e)
    {
        lastItem = null;
        tryHideBalloonForm();
    }
    private void dataGrid_MouseLeave(object? sender, EventArgs e)
    {
        lastItem = null;
    }
    private void dataGrid_DragEnter(object? sender, EventArgs e)
    {
        ForceHideBalloon();
    }

    private void dataGrid_HoveredRowChanged(object? sender, DataGridHoveredRowChangedEventArgs e)
    {
        if (Active == false)
        {
            return;
        }

        object? item = dataGrid!.HoveredItem;
        // A grid with zero height is treated like an empty hover, so no balloon is attached to a
        // collapsed grid.
        if (item != null && dataGrid.Height > 0)
        {
            if (item.Equals(lastItem) == false || lastItem == null)
            {
                lastItem = item;

                prepareDetailsForm(item);
            }
        }
        else
        {
            lastItem = null;
            var bounds = CurrentBalloonBounds;
            // The balloon stays open while the pointer or the last touch start is inside it, so
            // the user can move onto the balloon without closing it.
            if (bounds.Contains(Control.MousePosition) == false &&
                bounds.Contains(CommonTouchManager.LastTouchStartPosition) == false)
            {
                ForceHideBalloon();
            }
        }
    }

    private bool prepareDetailsForm(object item)
    {
        var e = new BalloonFormValueEventArgs(item);
        // For attachment history items, the mail is passed along as extra info to the balloon.
        if (item is AttachmentHistoryItem history)
        {
            e.AdditionalInfo = history.Mail;
        }
        OnSettingDetailsFormValue(e);

        if (e.Cancel == true)
        {
            tryHideBalloonForm();
            return false;
        }

        // A SettingValue handler may replace the item; the form type is then chosen for the
        // replacement, not for the hovered row.
        var newItem = e.NewValueSet == true ? e.NewValue : item;

        Type? type = null;
        foreach (var (formType, predicate) in formTypes)
        {
            if (predicate.Invoke(newItem) == true)
            {
                type = formType;
                break;
            }
        }

        var e2 = new BalloonFormTypeEventArgs(type, newItem);
        OnSettingDetailsFormType(e2);
        if (e2.Cancel == true)
        {
            tryHideBalloonForm();
            return false;
        }
        // A SettingFormType handler may override the type, including setting it to null, which
        // suppresses the balloon.
        if (e2.NewTypeSet == true)
        {
            type = e2.NewType;
        }

        if (type != null && dataGrid!.HoveredRow != -1)
        {
            var r2 = dataGrid.GetRowBoundaries(dataGrid.HoveredRow);
            var rct3 = new Rectangle(r2.Location, r2.Size);
            // The anchor rectangle is shrunk by one pixel on the left. For example, a row at X=0
            // with width 200 becomes X=1 with width 199.
            rct3.X = rct3.X + 1;
            rct3.Width = rct3.Width - 1;
            ShowBalloon(type,
                        newItem,
                        dataGrid,
                        rct3,
                        BalloonAlignment.Left,
                        e.AdditionalInfo);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Hide the balloon form when the conditions are right.
    /// </summary>
    protected override void tryHideBalloonForm()
    {
        if(timerShowTimeOut?.Enabled == true)
        {
            timerShowTimeOut?.Stop();
        }

        // Once the grid is disposed or detached from a form, there is nothing to measure against,
        // so the balloon is left as it is.
        if (dataGrid!.IsDisposed == true || dataGrid.ParentForm == null)
        {
            return;
        }

        if (IsBalloonShown == true)
        {
            var mousePosition = Control.MousePosition;

            var ptMouse = dataGrid.PointToClient(mousePosition);

            var rct = dataGrid.ClientRectangle;
            // The scroll bar strip is excluded, so a pointer over the scroll bar counts as outside
            // the grid.
            rct.Width = rct.Width - (SystemInformation.VerticalScrollBarWidth + 1);

            if (rct.Contains(ptMouse)==false)
            {
                var rct2 = CurrentBalloonBounds;
                if (rct2.Contains(mousePosition) == false)
                {
                    ForceHideBalloon();
                    return;
                }
            }
            
            nint currentHandle = WindowFromPoint((WinApi.POINT)Control.MousePosition);
            var ctrl = Control.FromChildHandle(currentHandle);
            // Context menus and drop-downs opened over the balloon or grid keep it open.
            if (ctrl is ContextMenuStrip or ToolStripDropDown)
            {
                return;
            }

            if(dataGrid.ToolTip.Active == true && IsTooltip(currentHandle))
            {
                return;
            }

            // A window that does not belong to this application hides the balloon.
            if (ctrl == null)
            {
                ForceHideBalloon();
                return;
            }

            var currentForm = ctrl.FindForm();
            // The balloon stays open only while the pointer is over the balloon itself or the
            // grid's own form.
            if (currentForm != CurrentBalloon && currentForm != dataGrid.FindForm())
            {
                ForceHideBalloon();
            }
        }
    }

    protected bool IsTooltip(nint hwnd)
    {
        // Where does the Handle come from when this information can't be publicly read?
        System.Reflection.PropertyInfo? pi = typeof(ToolTip).GetProperty("Handle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty);
        if (pi != null)
        {
            // A missing handle value is treated as 0, which matches only a null window handle.
            return hwnd == ((nint?)pi.GetValue(dataGrid!.ToolTip, null) ?? 0);
        }


        // Maybe it is stored as a field instead?
        System.Reflection.FieldInfo? fi = typeof(ToolTip).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
        if (fi != null)
        {
            if (fi.GetValue(dataGrid!.ToolTip) is Control ctrl)
            {
                return ctrl.Handle == hwnd;
            }
        }

        return false;
    }
}
