namespace InternetProtocol
{
    /// <summary>
    /// Defines a custom protocol definition.
    /// </summary>
	public interface IProtocolFactory
	{
        /// <summary>
        /// Gets a reference to a IInternetProtocol instance.
        /// </summary>
        /// <returns>A reference to the class implementing IInternetProtocol object.</returns>
		object GetIInternetProtocol();
        /// <summary>
        /// Gets a reference to a IInternetProtocolInfo instance.
        /// </summary>
        /// <returns>A reference to the class implementing IInternetProtocolInfo interface</returns>
		object GetIInternetProtocolInfo();
	}
}
