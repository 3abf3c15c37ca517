/*
 * Plain message record with a sender, a recipient list, the creation time kept as text, and the
 * message body.
 */
using System.Collections.Generic;

namespace FacebookAPI.Entities
{
    public class Message
    {
        public string ID { get; set; }

        public string Created_time { get; set; }

        public UserID From { get; set; }

        public List<UserID> to { get; set; }

        public string MessageText { get; set; }
    }
}
