/*
 * Represents one panel of the switcher as a UI Automation tab-item fragment that supports
 * selection. It reads layout, text and current-panel state from the root provider's owner. It gets
 * neighbouring tabs through root.getProviderForPanel, so siblings share the root's cached
 * instances. Selecting a tab activates its panel on the owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.Automation;

public class TabAutomationProvider : IRawElementProviderFragment, ISelectionItemProvider
{
    private readonly SwitchPanel panel;
    private readonly ControlPanelTabSwitcherAutomationProvider root;
    private readonly int id;

    public UiaRect BoundingRectangle
    {
        get
        {
            // The tab rectangle is in the owner's client coordinates and is shifted to screen
            // coordinates. For example, a tab at (10,0) sized 80x24, in an owner whose client
            // origin is at screen (200,300), reports (210,300,80,24). With no handle, the
            // rectangle is empty.
            var rect = root.Owner.GetTabRectangleForPanel(panel);

            return RenriVel.Common.UI.Automation.Utils.ToUiaRect(
                root.Owner.IsHandleCreated
                    ? new System.Drawing.Rectangle(root.Owner.PointToScreen(rect.Location), rect.Size)
                    : System.Drawing.Rectangle.Empty);
        }
    }

    public IRawElementProviderFragmentRoot FragmentRoot =>
        root;

    public ProviderOptions ProviderOptions =>
        ProviderOptions.ServerSideProvider | ProviderOptions.OverrideProvider | ProviderOptions.UseComThreading;

    public IRawElementProviderSimple HostRawElementProvider
    {
        get
        {
            // This is checked before reading panel.Handle, because in WinForms that getter creates
            // the handle when it does not exist yet.
            if (panel.IsDisposed || !panel.IsHandleCreated)
            {
                return null;
            }

            WinApi.Win32.UiaHostProviderFromHwnd(panel.Handle, out var prov);

            return prov;
        }
    }

    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public object GetPatternProvider(int patternId)
    {
        if (patternId == SelectionItemPatternIdentifiers.Pattern.Id)
        {
            return this;
        }

        return null;
    }

    public object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return 50019;
        }
        else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return panel.Text;
        }
        else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }

        return null;
    }

    public int[] GetRuntimeId()
    {
        // Pairs a fixed leading number with the id the root assigned, which differs for each
        // provider the root creates.
        return new[] {3, id};
    }

    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.PreviousSibling:
            {
                // Copies the owner's panels on each call so that IndexOf reflects the current
                // order; the first tab, at index 0, has no previous sibling.
                var arr = new List<SwitchPanel>(root.Owner.Panels);
                var idx = arr.IndexOf(panel);
                if (idx > 0)
                {
                    return root.getProviderForPanel(arr[idx - 1]);
                }
                else
                {
                    return null;
                }
            }
            case NavigateDirection.NextSibling:
            {
                var arr = new List<SwitchPanel>(root.Owner.Panels);
                var idx = arr.IndexOf(panel);
                // With three panels the last one has index 2, and 2 < 2 fails, so it gets null.
                if (idx < arr.Count - 1)
                {
                    return root.getProviderForPanel(arr[idx + 1]);
                }
                else
                {
                    return null;
                }
            }
            case NavigateDirection.Parent:
                return root;
        }

        return null;
    }

    public void SetFocus()
    {
        // Activates the panel first, then moves keyboard focus to the switcher.
        Select();
        root.Owner.Focus();
    }

    public void Select()
    {
        root.Owner.ActivatePanel(panel);
    }

    public void AddToSelection()
    {
        Select();
    }

    public void RemoveFromSelection()
    {
        // The selection is cleared, by activating no panel, only when this tab is current;
        // removing a tab that is not selected does nothing.
        if (IsSelected)
        {
            ((ControlPanelSwitcher) root.Owner).ActivatePanel((SwitchPanel) null);
        }
    }

    /// <summary>
    /// Compares by reference against the owner's current panel.
    /// </summary>
    public bool IsSelected => root.Owner.CurrentPanel == panel;

    public IRawElementProviderSimple SelectionContainer => root;

    public TabAutomationProvider(ControlPanelTabSwitcherAutomationProvider root, SwitchPanel panel, int id)
    {
        this.panel = panel;
        this.root = root;
        this.id = id;
    }
}
