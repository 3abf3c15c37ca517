/*
 * Holds a chat member's name and email, either of which may be null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// System.Text.Json reads and writes this type through this converter instead of default
    /// property mapping.
    /// </summary>
    [JsonConverter(typeof(ChannelMemberConverter))]
    public class IceWarpMember
    {
        public string? Name
        {
            get;
            set;
        }

        public string? Email
        {
            get;
            set;
        }
    }
}
