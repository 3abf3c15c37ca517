namespace RenriVel.UI.Controls.OperationsControls
{
    /// <summary>
    /// Represents the buttons for an operation in a dialog form
    /// </summary>
    public class OperationButton
    {
        /// <summary>
        /// The button ID of the operation
        /// </summary>
        public readonly int ButtonId;

        /// <summary>
        /// The text of the button
        /// </summary>
        public readonly string ButtonText;

        /// <summary>
        /// Creates new instance of <see cref="OperationButton"/>
        /// </summary>
        /// <param name="buttonId">The button ID of the operation</param>
        /// <param name="buttonText">The text of the button</param>
        public OperationButton(int buttonId, string buttonText)
        {
            // Both values are set only here and are readonly, so a button cannot be changed after
            // it is created.
            ButtonId = buttonId;
            ButtonText = buttonText;
        }
    }
}
