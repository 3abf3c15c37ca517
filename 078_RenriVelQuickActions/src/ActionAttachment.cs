/*
 * A named file payload for attachment actions; ToString shows only the name, so lists display the
 * file name.
 */
namespace RenriVel.QuickActions
{
    public class ActionAttachment
    {
        public string Name { get; set; }

        public byte[] Data { get; set; }

        public ActionAttachment(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
