/*
 * Property value for an account auto-responder. Its dates are exposed twice: as nullable DateTime
 * properties for code, and as string properties that the serializer reads and writes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class TAccountResponder : PropertyValue
{
    /// <summary>
    /// Default class name, written as its own element next to the responder fields.
    /// </summary>
    [XmlElement(ElementName = "classname")]
    public string ClassName { get; set; } = "TAccountResponder";
    
    [XmlElement(ElementName = "respondertype")]
    public int ResponderType { get; set; }
    
    [XmlElement(ElementName = "respondperiod")]
    public int? RespondPeriod { get; set; }
    
    [XmlElement(ElementName = "respondonlyiftome")]
    public int ReplyOnlyIfSentToMe { get; set; }
    
    [XmlIgnore]
    public DateTime? RespondBetweenFromDate { get; set; }
    
    [XmlElement(ElementName = "respondbetweenfrom")]
    public string RespondBetweenFrom
    {
        // Quoting the slashes keeps them literal whatever the culture's date separator. Month and
        // day are zero-padded, so 5 March is written as yyyy/03/05. A null date becomes an empty
        // string, so the element is still emitted.
        get => RespondBetweenFromDate?
                .ToString("yyyy'/'MM'/'dd") ??
               string.Empty;
        // Empty or null text clears the date. Other text goes through DateTime.Parse with the
        // current culture, so unparseable text throws FormatException during deserialization.
        set => RespondBetweenFromDate =
            string.IsNullOrEmpty(value) ? null : DateTime.Parse(value);
    }
    
    [XmlIgnore]
    public DateTime? RespondBetweenToDate { get; set; }
    
    [XmlElement(ElementName = "respondbetweento")]
    public string RespondBetweenTo
    {
        // Same format and empty-string handling as RespondBetweenFrom.
        get => RespondBetweenToDate?
                .ToString("yyyy'/'MM'/'dd") ??
               string.Empty;
        set => RespondBetweenToDate =
            string.IsNullOrEmpty(value) ? null : DateTime.Parse(value);
    }
}
