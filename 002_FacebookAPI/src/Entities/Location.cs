/*
 * Plain id/name pair, used for a user's hometown and current location.
 */
namespace FacebookAPI.Entities
{
    public class Location
    {
        public string ID { get; set; }

        public string Name { get; set; }
    }
}
