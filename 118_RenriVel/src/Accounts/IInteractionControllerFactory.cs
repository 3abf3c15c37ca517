namespace RenriVel.Accounts
{
    /// <summary>
    /// Gives the interaction controller an account talks to the user through.
    /// </summary>
    public interface IInteractionControllerFactory
    {
        /// <summary>
        /// The controller for the account of the configuration; a null configuration asks for the
        /// program's own controller (no account yet, e.g. during auto-discovery).
        /// </summary>
        IInteractionController GetController(IAccountConfiguration? configuration);
    }
}
