namespace RenriVel.Commands
{
	/// <summary>
    /// Priority of command/operation
    /// </summary>
    public enum OperationPriority
    {
    	/// <summary>
    	/// Foreground command/operation
    	/// </summary>
        Foreground,
        /// <summary>
        /// Normal command/operation
        /// </summary>
        Normal,
        /// <summary>
        /// Background command/operation
        /// </summary>
        Background
    }
}
