namespace RenriVel.Protocols.Common
{
    using System;
    using RenriVel.Commands;

    /// <summary>
    /// Stores data from the <see cref="IFolderManager.DeleteCompleted"/>
    /// event.
    /// </summary>
    public class FolderDeleteCompletionEventArgs : RenriVel.Commands.CompletionEventArgs
    {
        /// <summary>
        /// Only the exception constructor sets this field, so instances built from a status or from
        /// other completion arguments always report false.
        /// </summary>
        private bool isPermanentError;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FolderDeleteCompletionEventArgs"/> class using the
        /// specified arguments.
        /// </summary>
        /// <param name="completionEventArgs">
        /// The arguments of the completion event.
        /// </param>
        public FolderDeleteCompletionEventArgs(
            RenriVel.Commands.CompletionEventArgs completionEventArgs) :
            base(completionEventArgs)
        {
            // Carries over the status and any exception of the given arguments; the
            // permanent-error flag stays false.
            ;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FolderDeleteCompletionEventArgs"/> class with
        /// the specified exception condition.
        /// </summary>
        /// <param name="exception">
        /// The exception that faulted the operation.
        /// </param>
        /// <param name="isPermanentError">
        /// <c>true</c> if the error is permanent; otherwise, <c>false</c>.
        /// </param>
        public FolderDeleteCompletionEventArgs(
            Exception exception, bool isPermanentError) :
            base(exception)
        {
            // Callers use this to tell a failure that retrying will not cure from a transient one.
            this.isPermanentError = isPermanentError;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FolderDeleteCompletionEventArgs"/> class with
        /// the specified status.
        /// </summary>
        /// <param name="completionStatus">
        /// The completion status.
        /// </param>
        public FolderDeleteCompletionEventArgs(
            CompletionStatus completionStatus) :
            base(completionStatus)
        {
            // A status-only completion, such as success or abort, never reports a permanent error.
            ;
        }

        /// <summary>
        /// Gets a value indicating whether the error is permanent.
        /// </summary>
        /// <returns><c>true</c> if the error is permanent; otherwise,
        /// <c>false</c>.</returns>
        public bool IsPermanentError
        {
            get
            {
                return this.isPermanentError;
            }
        }
    }
}
