using Microsoft.Graph.Models;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Represents an extended property which allows custom metadata to be attached
/// to messages and folders. The property can either use a numeric identifier or
/// a unique static name. However, the combinations are limited to:
/// <a href="https://learn.microsoft.com/en-us/graph/extensibility-overview?tabs=http#unique-identifiers-for-single-value-extended-properties">
/// GUID with an id
/// </a> or
/// <a href="https://learn.microsoft.com/en-us/graph/extensibility-overview?tabs=http#unique-identifiers-for-multi-value-extended-properties">
/// GUID with a name.
/// </a>
/// </summary>
internal class ExtendedProperty
{
    /// <summary>
    /// Exactly one of id or name is set by each constructor; group is optional only alongside an
    /// id.
    /// </summary>
    private readonly PropertyType propertyType;
    private readonly Guid? group;
    private readonly int? id;
    private readonly string? name;

    /// <summary>
    /// Initializes a new instance of the RenriVel.Protocols.MSGraph.ExtendedProperty
    /// class using the specified property type and an id.
    /// </summary>
    /// <param name="propertyType">
    /// The extended property type.
    /// </param>
    /// <param name="id">
    /// The globally unique numerical identifier of the extended property.
    /// </param>
    public ExtendedProperty(PropertyType propertyType, int id)
    {
        this.propertyType = propertyType;
        this.id = id;
    }

    /// <summary>
    /// Initializes a new instance of the RenriVel.Protocols.MSGraph.ExtendedProperty
    /// class using the specified property type, group identifier and an id.
    /// </summary>
    /// <param name="propertyType">
    /// The extended property type.
    /// </param>
    /// <param name="group">
    /// The property set for which the <paramref name="id"/> is unique.
    /// </param>
    /// <param name="id">
    /// The globally unique numerical identifier of the extended property.
    /// </param>
    public ExtendedProperty(PropertyType propertyType, Guid group, int id)
    {
        this.propertyType = propertyType;
        this.group = group;
        this.id = id;
    }

    /// <summary>
    /// Initializes a new instance of the RenriVel.Protocols.MSGraph.ExtendedProperty
    /// class using the specified property type, group identifier and a name.
    /// </summary>
    /// <param name="propertyType">
    /// The extended property type.
    /// </param>
    /// <param name="group">
    /// The property set for which the <paramref name="name"/> is unique.
    /// </param>
    /// <param name="name">
    /// The globally unique string identifier of the extended property.
    /// </param>
    public ExtendedProperty(PropertyType propertyType, Guid group, string name)
    {
        this.propertyType = propertyType;
        this.group = group;
        this.name = name;
    }

    /// <summary>
    /// Determines whether the specified System.Object instance is considered equal
    /// to this instance.
    /// </summary>
    /// <param name="obj">
    /// The object instance to compare.
    /// </param>
    /// <returns>
    /// True when the specified instance is a RenriVel.Protocols.MSGraph.ExtendedProperty
    /// instance and its value is equal to this instance, otherwise false.
    /// </returns>
    public override bool Equals(object? obj)
    {
        // Graph returns property ids as plain strings, so lookups compare against the formatted
        // identifier ignoring case.
        if (obj is string stringObject)
        {
            return ToString().Equals(stringObject, StringComparison.OrdinalIgnoreCase);
        }

        // Comparison with another instance goes through the identifier string and is
        // case-sensitive, unlike the string comparison above.
        return obj is ExtendedProperty && ToString().Equals(obj.ToString());
    }

    /// <summary>
    /// Returns the hash code for this RenriVel.Protocols.MSGraph.ExtendedProperty
    /// instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer hash code.
    /// </returns>
    public override int GetHashCode()
    {
        // Name is not part of the hash, so two name-based properties with the same type and group
        // share a hash code; equality still tells them apart.
        return HashCode.Combine(propertyType, group, id);
    }

    /// <summary>
    /// Returns the MS Graph identifier string of this extended property.
    /// </summary>
    /// <returns>
    /// The identifier string built from the property type, group and id or name.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Occurs when neither an id nor a name is set.
    /// </exception>
    public override string ToString()
    {
        if (id.HasValue)
        {
            if (group.HasValue)
            {
                // The id is written in hexadecimal, e.g. id 16 with a group gives "String {group}
                // Id 0x10".
                return $"{propertyType} {{{group}}} Id 0x{id:X}";
            }

            return $"{propertyType} 0x{id:X}";
        }

        if (name != null)
        {
            if (group.HasValue)
            {
                return $"{propertyType} {{{group}}} Name {name}";
            }

            // A name without a group cannot come from any constructor, since the name constructor
            // always sets a group.
            return $"{propertyType} 0x{name}";
        }

        // Reached only if neither id nor name is set, which no constructor allows.
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Returns an MS Graph query string used to expand the extended properties when doing
    /// a query on an MS Graph item.
    /// </summary>
    /// <param name="extendedProperties">
    /// The extended properties.
    /// </param>
    /// <returns>
    /// An MS Graph query string used to expand the extended properties when doing a query
    /// on an MS Graph item.
    /// </returns>
    internal static string ExtendedPropertiesExpandString(
        params ExtendedProperty[] extendedProperties)
    {
        // Each property becomes one equality clause on its identifier string; an empty sequence
        // gives an empty filter.
        string[] filterValues = extendedProperties
            .Select(e => $"id eq '{e}'").ToArray();

        // Clauses are joined with "or" so one expand returns every requested property.
        string filterText = string.Join(" or ", filterValues);

        return "singleValueExtendedProperties($filter=" + filterText + ")";
    }

    /// <summary>
    /// Get the value of the specified extended property.
    /// </summary>
    /// <typeparam name="T">
    /// The value type.
    /// </typeparam>
    /// <param name="properties">
    /// The extended properties.
    /// </param>
    /// <param name="property">
    /// The extended property to look for.
    /// </param>
    /// <param name="defaultValue">
    /// The default value assigned in case the extended property was not found.
    /// </param>
    /// <returns>
    /// The valuen of the given extended property. If it did not exist,
    /// then the default value is returned.
    /// </returns>
    internal static T GetExtendedPropertyValue<T>(
        IEnumerable<SingleValueLegacyExtendedProperty>? properties,
        ExtendedProperty property,
        T defaultValue)
    {
        // Only the first property whose id matches is used; a null collection behaves like no
        // match.
        SingleValueLegacyExtendedProperty? value = properties?.FirstOrDefault(
            p => property.Equals(p.Id));

        if (value == null)
        {
            return defaultValue;
        }

        // Both nullable and plain DateTime go through the same branch, since the boxed result
        // casts to either.
        if (typeof(T) == typeof(DateTime?) ||
            typeof(T) == typeof(DateTime))
        {
            // A missing value parses as an empty string, which throws instead of returning the
            // default.
            DateTime dateValue = DateTime.Parse(value.Value ?? "");

            // The Graph placeholder time is compared in UTC so a local-time parse of it is still
            // recognised.
            if (dateValue.ToUniversalTime() == GraphDefaultTimeUtc)
            {
                // The placeholder maps to DateTime's default value, not to defaultValue, even when
                // T is nullable.
                return (T)(object)new DateTime();
            }

            return (T)(object)dateValue;
        }
        else if (typeof(T) == typeof(int?) || typeof(T) == typeof(int))
        {
            // Parsed with the current culture; a non-numeric value throws.
            return (T)(object)int.Parse(value.Value ?? "");
        }
        else
        {
            // Other types use Convert.ChangeType, which cannot target nullable types and so throws
            // for them.
            return (T)Convert.ChangeType(value.Value ?? "", typeof(T));
        }
    }

    /// <summary>
    /// The GraphDefaultTimeUtc is a constant value defined by Microsoft Graph API when
    /// querying schedule items. It is NOT an error and must be interpreted as no value using
    /// the <see cref="ExtendedProperty" /> class.
    /// </summary>
    private static readonly DateTime GraphDefaultTimeUtc = new(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
