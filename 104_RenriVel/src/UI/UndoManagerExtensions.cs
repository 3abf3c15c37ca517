using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using System.Reflection;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI
{
    /// <summary>
    /// Provides extension methods for <see cref="UndoManager.UndoManager"/>.
    /// </summary>
    internal static class UndoManagerExtensions
    {
        /// <summary>
        /// Undoes the last action with error handling.
        /// </summary>
        /// <param name="undoManager">The undo manager.</param>
        public static void UndoWithUIExceptionHandling(this UndoManager.UndoManager undoManager)
        {
            // A failure other than an OperationException is not caught here, because the filter
            // returns false and the exception keeps propagating to the caller unchanged.
            try
            {
                // When the undo step is reached through reflection, its OperationException arrives
                // wrapped in a TargetInvocationException, which is why HandleError unwraps it.
                undoManager.Undo();
            }
            catch (Exception ex) when (HandleError(ex) is true)
            {
                // Handled in the filter
            }
        }

        /// <summary>
        /// Redoes the last undone action with error handling.
        /// </summary>
        /// <param name="undoManager">The undo manager.</param>
        public static void RedoWithUIExceptionHandling(this UndoManager.UndoManager undoManager)
        {
            try
            {
                undoManager.Redo();
            }
            catch (Exception ex) when (HandleError(ex) is true)
            {
                // Handled in the filter
            }
        }

        /// <summary>
        /// Handles errors by displaying error messages to the user.
        /// </summary>
        /// <param name="ex">The exception to handle.</param>
        /// <returns>
        /// <see langword="true"/> if the exception was handled; otherwise, <see langword="false"/>.
        /// </returns>
        private static bool HandleError(Exception ex)
        {
            // If an OperationException was thrown in the Execute or Unexecute methods (through indirect calls)
            if (ex is TargetInvocationException tx &&
                tx.InnerException is OperationException ox)
            {
                // The message box is shown inside the exception filter, before any stack
                // unwinding, so the warning appears while the failing call is still on the stack.
                MessageBox.Show(ox.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Returning true makes the filter select the empty catch block, so the exception
                // ends here.
                return true;
            }
            // If an OperationException was thrown in the Execute or Unexecute methods (thrown directly)
            else if (ex is OperationException oe)
            {
                MessageBox.Show(oe.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return true;
            }

            // Any other exception, including a TargetInvocationException with a different inner
            // exception, is left to propagate.
            return false;
        }
    }
}
