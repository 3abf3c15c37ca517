namespace RenriVel.Accounts
{
    using RenriVel.Collections;

    /// <summary>
    ///     Abortable account interface that offers the Abort functionality.
    /// </summary>
    interface IAbortableAccount : IAccount
    {
        /// <summary>
        /// Declared without a modifier, so the interface is internal to this assembly.
        /// </summary>
        void Abort();

        /// <summary>
        /// Asynchronous counterpart of Abort.
        /// </summary>
        void AbortAsync();
    }
}
