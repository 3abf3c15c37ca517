using System.CodeDom.Compiler;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Slack.Client
{
    public partial class SlackUserPrefs
    {
        /// <summary>
        /// Global settings.
        /// </summary>
        public partial class Global
        {
            /// <summary>
            /// Highlighted words.
            /// </summary>
            // "highlight_words": "mytext,mytext2,mytext3,mytext4"
            public string highlight_words { get; set; }
            /// <summary>
            /// Unknown type.
            /// </summary>
            // "audible_alert_sounds": ""
            public string audible_alert_sounds { get; set; }
            // "no_highlight_channels": "",
            public string[] no_highlight_channels { get; set; }
            // "mark_msgs_read_immediately": true,
            public bool mark_msgs_read_immediately { get; set; }
            // "start_scroll_at_oldest": true,
            public bool start_scroll_at_oldest { get; set; }
            // "obey_inline_img_limit": true,
            public bool obey_inline_img_limit { get; set; }
            // "expand_inline_imgs": true,
            public bool expand_inline_imgs { get; set; }
            // "expand_internal_inline_imgs": true,
            public bool expand_internal_inline_imgs { get; set; }
            // "expand_non_media_attachments": true,
            public bool expand_non_media_attachments { get; set; }
            // "show_typing": true,
            public bool show_typing { get; set; }
            // "pay_respects": true,
            public bool pay_respects { get; set; }
        }
    }
}
