/*
 * Base control for an options page. It supplies default padding; overridable Apply, Close,
 * ValidateInput, Modified and avatar members; and a helper that lines up first-column labels
 * across table layouts. On load it walks its child controls and routes their change events to
 * ValueChanged. A host can therefore watch for edits without knowing which controls the page
 * contains.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.Common.UI;

public class OptionsControl : UserControl
{
    protected override Padding DefaultPadding
    {
        get
        {
            return new Padding(20, 10, 20, 10);
        }
    }
    public event EventHandler ValueChanged;

    /// <summary>
    /// Close, Apply and Modified throw in this base class, so any page on which a host calls them
    /// must override them.
    /// </summary>
    public virtual void Close(DialogResult result)
    {
        throw new NotImplementedException();
    }

    public virtual void Apply()
    {
        throw new NotImplementedException();
    }

    public virtual bool ValidateInput()
    {
        // Accepts all input unless a derived class overrides it.
        return true;
    }

    /// <summary>
    /// Makes two passes over all the given panels. The first clears each first-column label's
    /// minimum size and finds the widest preferred width plus left margin. The second sets every
    /// such label's minimum width to that total minus its own margin. For labels of 80 and 120 with
    /// a margin of 3, the width is 123 and both labels get a minimum of 120, so the second columns
    /// line up. Layout stays suspended across both passes.
    /// </summary>
    protected void AlignTableLayoutPanels(params TableLayoutPanel[] panels)
    {
        int width = 0;
        foreach (TableLayoutPanel tableLayout in panels)
        {
            tableLayout.SuspendLayout();
            for (int i = 0; i < tableLayout.RowCount; i += 1)
            {
                Control c = tableLayout.GetControlFromPosition(0, i);
                if (c is Label label)
                {
                    // Resets the minimum first, so a minimum set by an earlier call does not enter
                    // the measurement.
                    label.MinimumSize = new Size();
                    width = Math.Max(width, label.GetPreferredSize(new Size(int.MaxValue, int.MaxValue)).Width + label.Margin.Left);
                }
            }
        }
        foreach (TableLayoutPanel tableLayout in panels)
        {
            for (int i = 0; i < tableLayout.RowCount; i += 1)
            {
                Control c = tableLayout.GetControlFromPosition(0, i);
                if (c is Label label)
                {
                    label.MinimumSize = new Size(width - label.Margin.Left, 1);
                }
            }
            tableLayout.ResumeLayout();
        }
    }


    public virtual bool AvatarIsChanged
    {
        get
        {
            return false;
        }
    }

    public virtual Image GetAccountAvatar()
    {
        return null;
    }

    /// <summary>
    /// Without an override, this returns the enum's default value.
    /// </summary>
    protected virtual CredentialsModelTypes AccountCredentialsModel
    {
        get;
    }

    public virtual bool Modified
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Hooks the child events during load; controls added after this point are not hooked.
        AssignEvents(this);
    }

    /// <summary>
    /// Depth-first walk. A recognized input control gets its change handler, and its own children
    /// are not visited; any other control with children is searched recursively. Each handler
    /// forwards to OnValueChanged with the input control as the sender.
    /// </summary>
    private void AssignEvents(Control parent)
    {
        for (int i = 0; i < parent.Controls.Count; i += 1)
        {
            Control c = parent.Controls[i];
            if (c is ControlTextBox tb)
            {
                tb.TextChanged += Box_TextChanged;
                continue;
            }
            else if (c is ControlRadioButton rb)
            {
                rb.CheckedChanged += Radio_CheckedChanged;
                continue;
            }
            else if (c is ControlCheckBox cb)
            {
                cb.CheckedChanged += Check_CheckedChanged;
                continue;
            }
            else if (c is ComboBoxWithDataGrid cbx)
            {
                cbx.SelectedIndexChanged += Combo_SelectedIndexChanged;
                continue;
            }
            else if (c.Controls.Count > 0)
            {
                AssignEvents(c);
                continue;
            }
        }
    }

    /// <summary>
    /// Override this to react to edits; calling the base method raises ValueChanged.
    /// </summary>
    protected virtual void OnValueChanged(object sender, EventArgs e)
    {
        ValueChanged?.Invoke(sender, e);
    }

    private void Combo_SelectedIndexChanged(object sender, EventArgs e)
    {
        OnValueChanged(sender, e);
    }

    private void Check_CheckedChanged(object sender, EventArgs e)
    {
        OnValueChanged(sender, e);
    }

    private void Radio_CheckedChanged(object sender, EventArgs e)
    {
        OnValueChanged(sender, e);
    }

    private void Box_TextChanged(object sender, TextChangedEventArgs e)
    {
        OnValueChanged(sender, e);
    }



}
