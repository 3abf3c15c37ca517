/*
 * Error object from a reply, with a type and a message; ToString joins them as "Type: Message".
 */
namespace FacebookAPI
{
    public class ResponseError
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public override string ToString()
        {
            return Type + ": " + Message;
        }
    }
}
