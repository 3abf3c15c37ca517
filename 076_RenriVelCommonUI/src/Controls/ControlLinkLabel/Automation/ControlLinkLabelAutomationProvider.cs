/*
 * Exposes a link label to UI Automation as a hyperlink element that supports the Invoke pattern,
 * so assistive tools can activate it. Invoking the element clicks the label's first link.
 */
using RenriVel.Common.UI.Automation;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel.Automation
{
    public class ControlLinkLabelAutomationProvider : UiaSimpleControlBase<ControlLinkLabel>, IInvokeProvider
    {
        private const int HyperlinkControlTypeId = 50005;
        private const int InvokePatternId = 10000;

        private ControlLinkLabel label;

        public ControlLinkLabelAutomationProvider(ControlLinkLabel label) :
            base(label, HyperlinkControlTypeId)
        {
            this.label = label;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public override object GetPatternProvider(int patternId)
        {
            // Returns this provider for the invoke pattern ID, so Invoke below handles the
            // request; any other pattern ID is passed to the base class.
            if (patternId == InvokePatternId)
            {
                return this;
            }

            return base.GetPatternProvider(patternId);
        }

        public void Invoke()
        {
            // Only the first link in the collection is clicked. If the label has no links, Invoke
            // does nothing.
            Link? link = label.Links.FirstOrDefault();
            if (link is not null)
            {
                label.PerformClick(link);
            }
        }
    }
}
