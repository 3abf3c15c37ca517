using System.CodeDom.Compiler;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client
{
    public partial class SlackUserPrefs
    {
        /// <summary>
        /// Channels that this user has configured overrides for.
        /// </summary>
        public partial class Channel
        {
            // "desktop": "mention"
            public string desktop { get; set; }
            // "mobile": "mention"
            public string mobile { get; set; }
            // "muted": false,
            public bool muted { get; set; }
            // "suppress_at_channel": false
            public bool suppress_at_channel { get; set; }
        }
    }
}
