namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// The UI Automation property identifiers the item views' providers answer, by short name.
    /// </summary>
    public static class UIAutomationPropertyIDs
    {
        public const int ControlType = UiaElementPropertyIds.UIA_ControlTypePropertyId;
        public const int HasKeyboardFocus = UiaElementPropertyIds.UIA_HasKeyboardFocusPropertyId;
        public const int IsKeyboardFocusable = UiaElementPropertyIds.UIA_IsKeyboardFocusablePropertyId;
        public const int IsEnabled = UiaElementPropertyIds.UIA_IsEnabledPropertyId;
        public const int IsOffscreen = UiaElementPropertyIds.UIA_IsOffscreenPropertyId;
        public const int PositionInSet = UiaElementPropertyIds.UIA_PositionInSetPropertyId;
        public const int SizeOfSet = UiaElementPropertyIds.UIA_SizeOfSetPropertyId;
    }

    /// <summary>
    /// The UI Automation control pattern identifiers (UIA_*PatternId), by short name.
    /// </summary>
    public static class UIAutomationPatternIDs
    {
        public const int InvokePattern = 10000;
        public const int SelectionPattern = 10001;
        public const int ScrollPattern = 10004;
        public const int SelectionItemPattern = 10010;
        public const int ScrollItemPattern = 10017;
    }

    /// <summary>
    /// The UI Automation control type identifiers, by short name.
    /// </summary>
    public static class UIAutomationControlTypeIDs
    {
        public const int ListItem = UiaControlTypeIds.UIA_ListItemControlTypeId;
    }
}
