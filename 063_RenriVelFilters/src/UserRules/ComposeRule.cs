using RenriVel.Filters.UI;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// The rule type used with compose windows
    /// </summary>
    public class ComposeRule : UIRule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ComposeRule()
        {
        }
    }
}
