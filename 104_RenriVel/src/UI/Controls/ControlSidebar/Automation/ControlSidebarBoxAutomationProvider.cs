/*
 * UI Automation root provider for a single sidebar box that adds the expand/collapse pattern. The
 * box's Expanded flag is reported as the pattern state, and automation requests to expand or
 * collapse call the box's own Expand and Collapse.
 */
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.ControlSidebar.Automation
{
    public class ControlSidebarBoxAutomationProvider : Common.UI.Automation.UiaRootControlBase<ControlSidebarBox>,
        IExpandCollapseProvider
    {
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public override object GetPatternProvider( int patternId )
        {
            // The provider answers the expand/collapse pattern itself; every other pattern id
            // falls through to the base provider.
            if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
                return this;

            return base.GetPatternProvider( patternId );
        }

        public ExpandCollapseState ExpandCollapseState => Owner.Expanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed;

        public void Expand()
        {
            Owner.Expand();
        }

        public void Collapse()
        {
            Owner.Collapse();
        }

        public ControlSidebarBoxAutomationProvider( ControlSidebarBox owner )
            : base( owner, ControlType.Pane.Id )
        {}
    }
}
