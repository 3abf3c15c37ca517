/*
 * IceWarp chat messages context that adds nothing beyond its base class.
 */
namespace RenriVel.Protocols.IceWarp.Chat
{
    class IceWarpMessagesContext : IM.ChatMessagesContext
    {
        public IceWarpMessagesContext()
        {

        }
    }
}
