namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// UI Automation control type ids (UIAutomationClient.h) of the element kinds the kit's
    /// providers report.
    /// </summary>
    public static class AutomationControlTypes
    {
        public const int Button = 50000;
        public const int Calendar = 50001;
        public const int TreeItem = 50024;
        public const int Pane = 50033;
        public const int Header = 50034;
        public const int Table = 50036;
    }

    /// <summary>
    /// UI Automation property ids the kit's providers answer or raise changes of.
    /// </summary>
    public static class AutomationPropertyIds
    {
        public const int ControlType = 30003;
        public const int Name = 30005;
        public const int IsOffscreen = 30022;
        /// <summary>SelectionItem.IsSelected.</summary>
        public const int SelectionSelected = 30079;
    }

    /// <summary>
    /// UI Automation control pattern ids the kit's providers implement.
    /// </summary>
    public static class AutomationPatternIds
    {
        public const int Invoke = 10000;
        public const int Selection = 10001;
        public const int Grid = 10006;
        public const int Table = 10012;
    }

    /// <summary>
    /// UI Automation event ids the kit's providers raise.
    /// </summary>
    public static class AutomationEventIds
    {
        public const int InvokeInvokedEvent = 20009;
        public const int SelectionItemSelectedEvent = 20012;
    }
}
