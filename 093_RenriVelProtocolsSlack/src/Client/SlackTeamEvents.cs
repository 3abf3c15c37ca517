/*
 * Adds two SlackEvent subclasses: one holds a channel, the other a user string and a message event
 * item.
 */
namespace RenriVel.Protocols.Slack.Client
{
    public class ChannelEvent : SlackEvent
    {
        public SlackChannel.Channel channel { get; set; }
    }

    public class SlackStarEvent : SlackEvent
    {
        public string user { get; set; }
        public SlackMessageEvent item { get; set; }
    }
}
