using System;
using RenriVel.Mail;
using RenriVel.Storage.Application;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    ///  Change a mail's subject
    /// </summary>
    public class ChangeSubjectAction : ISieveAction
    {
        /// <summary>
        /// The text of the subject change
        /// </summary>
        public string Text { get; init; }

        /// <summary>
        /// The type of change to perform
        /// </summary>
        public SubjectChangeType Change { get; init; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="changeType">The change type</param>
        public ChangeSubjectAction(string text, SubjectChangeType changeType)
        {
            Text = text;
            Change = changeType;
        }

        /// <inheritdoc />
        public void Perform(Func<string, Folder> getFolderByPath)
        {
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // This fixed text identifies the action, for example in logs.
            return "change-subject";
        }
    }
}
