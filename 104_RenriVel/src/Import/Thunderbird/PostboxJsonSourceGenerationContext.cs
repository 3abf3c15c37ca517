using System.Collections.Generic;
using System.Text.Json.Serialization;
using Category = RenriVel.Importers.Thunderbird.PostboxObjects.Category;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    /// Source-generated reading of the Postbox JSON files (tags, signatures and responses).
    /// </summary>
    [JsonSerializable(typeof(Category))]
    [JsonSerializable(typeof(List<Signature>))]
    internal partial class PostboxJsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
