using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace RenriVel.Mail.Classification;

public class MailClassificationConfiguration
{
    public required ImmutableHashSet<string> VisibleTabs { get; set; }

    public required ImmutableHashSet<string> OtherTabs { get; set; }

    /// <summary>
    /// JsonIgnore keeps this flag out of serialized JSON, so after deserializing it stays false
    /// until code sets it.
    /// </summary>
    [JsonIgnore]
    public bool Default { get; set; }

    /// <summary>
    /// Supports var (visible, other) = config, returning both tab sets as out values.
    /// </summary>
    public void Deconstruct(
        out ImmutableHashSet<string> visibleTabs,
        out ImmutableHashSet<string> otherTabs)
    {
        var v = VisibleTabs;
        var o = OtherTabs;

        visibleTabs = v;
        otherTabs = o;
    }

    /// <summary>
    /// Supports var (visible, other, isDefault) = config, adding the Default flag as a third value.
    /// </summary>
    public void Deconstruct(
        out ImmutableHashSet<string> visibleTabs,
        out ImmutableHashSet<string> otherTabs,
        out bool isDefault)
    {
        var v = VisibleTabs;
        var o = OtherTabs;
        var d = Default;

        visibleTabs = v;
        otherTabs = o;
        isDefault = d;
    }
}
