/*
 * Exposes a panel switcher to UI Automation as a root fragment that offers the selection pattern
 * and gives out one child provider per panel. Child providers come from getProviderForPanel, which
 * caches them by panel and numbers each new one from idCounter. Navigation, selection queries and
 * window-handle overrides all go through that method, so a panel gets the same provider for as
 * long as its cache entry exists. Point hit-testing and focus lookup return null here.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;
using RenriVel.UI.Controls;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.Automation;

public class ControlPanelTabSwitcherAutomationProvider : UiaRootControlBase<ControlPanelTabSwitcher>,
    IRawElementProviderHwndOverride, ISelectionProvider
{
    /// <summary>
    /// Incremented before each new child provider is built, so the first gets 1 and the second gets
    /// 2. These ids feed each tab's runtime id.
    /// </summary>
    private int idCounter;

    private readonly WeakDictionary<SwitchPanel, TabAutomationProvider> cachedProviders =
        new WeakDictionary<SwitchPanel, TabAutomationProvider>();

    public ControlPanelTabSwitcherAutomationProvider(ControlPanelTabSwitcher owner) : base(owner,
        50018)
    {
    }

    public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
    {
        return null;
    }

    public override IRawElementProviderFragment GetFocus()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public override object GetPatternProvider(int patternId)
    {
        // This object answers only the selection pattern itself; every other pattern id goes to
        // the base class.
        if (patternId == SelectionPatternIdentifiers.Pattern.Id)
        {
            return this;
        }

        return base.GetPatternProvider(patternId);
    }

    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        // Only first and last child are handled here; the tab providers walk their own siblings,
        // and any other direction returns null.
        switch (direction)
        {
            case NavigateDirection.FirstChild:
                if (Owner.Panels.Count() > 0)
                {
                    return getProviderForPanel(Owner.Panels.First());
                }

                break;
            case NavigateDirection.LastChild:
                if (Owner.Panels.Count() > 0)
                {
                    return getProviderForPanel(Owner.Panels.Last());
                }

                break;
        }

        return null;
    }

    public override void SetFocus()
    {
        ((Control) Owner).Focus();
    }

    public bool CanSelectMultiple => false;

    public bool IsSelectionRequired => false;

    public IRawElementProviderSimple[] GetSelection()
    {
        var p = Owner.CurrentPanel;
        if (p != null)
        {
            var prov = getProviderForPanel(p);
            if (prov != null)
            {
                return new IRawElementProviderSimple[] {prov};
            }
        }

        // When no panel is current, this returns an empty array rather than null.
        return Array.Empty<IRawElementProviderSimple>();
    }

    public IRawElementProviderSimple GetOverrideProviderForHwnd(IntPtr hwnd)
    {
        if (hwnd != IntPtr.Zero)
        {
            // A panel's own window handle maps to its tab provider only when that panel belongs to
            // this switcher; any other handle gets null, meaning no override.
            if (Control.FromHandle(hwnd) is SwitchPanel panel && Owner.Panels.Contains(panel))
            {
                return getProviderForPanel(panel);
            }
        }

        return null;
    }

    internal TabAutomationProvider getProviderForPanel(SwitchPanel panel)
    {
        if (panel == null)
        {
            return null;
        }

        if (cachedProviders.TryGetValue(panel, out var p))
        {
            return p;
        }

        idCounter++;
        p = new TabAutomationProvider(this, panel, idCounter);
        cachedProviders[panel] = p;

        return p;
    }
}
