using System.CodeDom.Compiler;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Periodic processing scope
    /// </summary>
    public enum PeriodicProcessingScope
    {
        /// <summary>
        /// Rules aren't processed
        /// </summary>
        None,

        /// <summary>
        /// All accounts are processed
        /// </summary>
        AllAccounts,

        /// <summary>
        /// The specified accounts are processed
        /// </summary>
        SpecificAccounts
    }
}
