namespace RenriVel.Common.UI.Automation
{
    /// <summary>
    /// Lets a control choose whether it appears in the UI Automation control view, the content
    /// view, both or neither.
    /// </summary>
    public interface IUiaViewControl
    {
        /// <summary>
        /// Gets or sets value indicating whether given control will be visible
        /// in UIA control hierarchy.
        /// </summary>
        bool ShowInAutomationControlView{ get; set; }

        /// <summary>
        /// Gets or sets value indicating whether given control will be visible
        /// in UIA content hierarchy.
        /// </summary>
        bool ShowInAutomationContentView { get; set; }

    }
}
