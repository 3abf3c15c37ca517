/*
 * UI Automation root provider for the sidebar that adds the expand/collapse pattern. The sidebar's
 * Minimized flag is reported as collapsed, and automation requests to expand or collapse become
 * the sidebar's own Expand and Minimize calls.
 */
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.ControlSidebar.Automation
{
    public class ControlSidebarAutomationProvider : Common.UI.Automation.UiaRootControlBase<ControlSidebar>,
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

        public ExpandCollapseState ExpandCollapseState => Owner.Minimized ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded;

        public void Expand()
        {
            Owner.Expand( true );
        }

        public void Collapse()
        {
            Owner.Minimize();
        }

        public ControlSidebarAutomationProvider( ControlSidebar owner )
            : base( owner, ControlType.Pane.Id )
        {}
    }
}
