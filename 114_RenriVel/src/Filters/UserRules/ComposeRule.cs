using System;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    ///     Represents a rule containing the conditions and actions available for a mail
    ///     that is being written.
    /// </summary>
    [Serializable]
    public class ComposeRule : UIRule
    {
        #region Public constructors

        /// <summary>
        ///     Builds a new instance of the <see cref="ComposeRule" /> class.
        /// </summary>
        public ComposeRule()
        {
        }

        #endregion
    }
}
