using System.Text.Json.Serialization;

namespace RenriVel.Json;

/// <summary>
/// Keeps the type name that could not be resolved during JSON reading so it is not lost.
/// </summary>
public interface IUnknownJsonDeserializedType
{
    /// <summary>
    /// Stores all type information unknown during type deserialization step (see
    /// <see cref="RenriVel.Json.Converters.UnknownTypeJsonConverter"/>).
    /// </summary>
    [JsonIgnore]
    public string OriginalTypeName { get; set; }
}
