namespace RenriVel.Objects
{
    /// <summary>
    /// An object whose changes can be batched between begin and end of an update.
    /// </summary>
    public interface IUpdatableObject
    {
        /// <summary>
        /// Opens a batch of changes that EndUpdate closes.
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// Closes the batch; its bool result reports the outcome to the caller.
        /// </summary>
        bool EndUpdate();
    }
}
