/*
 * One mail rule as it is sent in rule commands: a numeric id, a title, an integer active flag and
 * the rule body as sieve text.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(ElementName = "item")]
public class TRulesInfoList
{
    /// <summary>
    /// Used by EditMyRuleCommand as the separate ruleid it sends alongside the settings.
    /// </summary>
    [XmlElement(ElementName = "ruleid")]
    public UInt64 RuleId { get; set; }
        
    [XmlElement(ElementName = "title")]
    public string Title { get; set; } = null!;
        
    [XmlElement(ElementName = "active")]
    public int Active { get; set; }
    
    [XmlElement(ElementName = "sieve")]
    public string SieveCode { get; set; } = null!;
}
