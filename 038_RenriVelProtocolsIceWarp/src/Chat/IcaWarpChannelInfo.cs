/*
 * Nests a chat root subtype that adds a single channel property.
 */
using System.Collections.Concurrent;

namespace RenriVel.Protocols.IceWarp.Chat;
public class IcaWarpChannelInfo
{
    public class Rootobject : IceWarpChatRoot
    {
        public IceWarpChannel channel { get; set; }
    }
}
