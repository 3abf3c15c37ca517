using System;


namespace RenriVel.UI.TaskDialog {

    /// <summary>
    /// Indicates the buttons in the Task Dialog that use the standard button labels (such as OK or Cancel)
    /// </summary>
    [Flags]
    public enum TaskDialogCommonButtons : int {

        /// <summary>
        /// No buttons will appear on the Task Dialog.
        /// </summary>
        None = 0,

        /// <summary>
        /// An OK button will appear on the Task Dialog.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// A Yes button will appear on the Task Dialog.
        /// </summary>
        Yes = 2,

        /// <summary>
        /// A No button will appear on the Task Dialog.
        /// </summary>
        No = 4,

        /// <summary>
        /// A Cancel button will appear on the Task Dialog.
        /// </summary>
        Cancel = 8,

        /// <summary>
        /// A Retry button will appear on the Task Dialog.
        /// </summary>
        Retry = 16,

        /// <summary>
        /// A Close button will appear on the Task Dialog.
        /// </summary>
        Close = 32
    }
}
