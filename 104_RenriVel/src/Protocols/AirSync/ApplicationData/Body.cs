/*
 * Serializable body element in the AirSyncBase namespace, holding a numeric body Type and the body
 * text in Data.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    [XmlRoot(ElementName = "Body", Namespace = "AirSyncBase:")]
    public class Body
    {
        [XmlElement(ElementName = "Type", Namespace = "AirSyncBase:")]
        public int Type;

        [XmlElement(ElementName = "Data", Namespace = "AirSyncBase:")]
        public string Data;
    }
}
