namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// Texts of the IceWarp TeamChat protocol shown by the client.
    /// </summary>
    internal static class IceWarpChatResources
    {
        /// <summary>
        /// Name of the IceWarp chat service, shown after the account name.
        /// </summary>
        internal static string TeamChat => "TeamChat";
    }
}
