/*
 * Exposes a ControlNumericUpDown to UI Automation as a spinner with the RangeValue pattern,
 * reading and writing its decimal Value, bounds and increment as doubles. The root owns two button
 * child providers, created in the constructor and tagged up and down. Navigation returns them as
 * first and last child.
 */
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Automation;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Controls.Automation
{
    public class ControlNumericUpDownAutomationProvider : UiaRootControlBase<ControlNumericUpDown>, IRangeValueProvider
    {
        /// <summary>
        /// Direction tags passed to the two button providers in the constructor.
        /// </summary>
        public const string BUTTON_DIRECTION_UP = "up";
        public const string BUTTON_DIRECTION_DOWN = "down";

        private ControlNumericUpDownButtonAutomationProvider upButtonProvider;
        private ControlNumericUpDownButtonAutomationProvider downButtonProvider;

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public override object GetPatternProvider(int patternId)
        {
            // Only RangeValue is added here; other patterns come from the base class.
            if (patternId == RangeValuePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return base.GetPatternProvider(patternId);
        }

        public override IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // This override answers only child navigation; parent and sibling lookups return null.
            switch (direction)
            {
                case NavigateDirection.FirstChild:
                    return upButtonProvider;
                case NavigateDirection.LastChild:
                    return downButtonProvider;
                case NavigateDirection.Parent:
                case NavigateDirection.NextSibling:
                case NavigateDirection.PreviousSibling:
                default:
                    return null;
            }
        }

        public void SetValue(double value)
        {
            // The double-to-decimal cast throws OverflowException for NaN, infinities or values
            // outside the decimal range.
            Owner.Value = (decimal)value;
        }

        public double Value => (double)Owner.Value;

        public bool IsReadOnly => Owner.ReadOnly;

        public double Maximum => (double)Owner.Maximum;

        public double Minimum => (double)Owner.Minimum;

        /// <summary>
        /// Both change sizes report the same Increment; an increment of 0.5 gives 0.5 for each.
        /// </summary>
        public double LargeChange => (double)Owner.Increment;

        public double SmallChange => (double)Owner.Increment;

        public ControlNumericUpDownAutomationProvider(ControlNumericUpDown upDown) : base(upDown, ControlType.Spinner.Id)
        {
            upButtonProvider = new ControlNumericUpDownButtonAutomationProvider(this, BUTTON_DIRECTION_UP);
            downButtonProvider = new ControlNumericUpDownButtonAutomationProvider(this, BUTTON_DIRECTION_DOWN);
        }
    }
}
