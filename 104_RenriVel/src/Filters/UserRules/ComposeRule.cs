namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Rule which will be applied after an email is composed.
    /// </summary>
    [System.Serializable]
    public class ComposeRule : UIRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComposeRule"/> class.
        /// </summary>
        public ComposeRule() : base()
        {
        }
	}
}
