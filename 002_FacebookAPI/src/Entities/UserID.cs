/*
 * Minimal id/name reference, used for message senders, message recipients and friend list entries.
 */
namespace FacebookAPI.Entities
{
    public class UserID
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
