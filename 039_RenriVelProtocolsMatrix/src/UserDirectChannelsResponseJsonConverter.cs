/*
 * Reads and writes the direct-channel data as a bare JSON object mapping each string key to a list
 * of strings. Both directions go through the source-generated DictionaryOfLists metadata, and no
 * wrapper object is involved.
 */
using System;
using System.Collections.Generic;

using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public sealed class UserDirectChannelsResponseJsonConverter :
    JsonConverter<UserDirectChannelsResponse>
{
    public override UserDirectChannelsResponse Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // A JSON null yields null, which is replaced by an empty dictionary with ordinal keys, so
        // DirectChannels is never null after a read.
        Dictionary<string, List<string>> directChannels =
            JsonSerializer.Deserialize(
                ref reader,
                MatrixJsonSourceGenerationContext.Default.DictionaryOfLists) ??
            new Dictionary<string, List<string>>(StringComparer.Ordinal);

        return new UserDirectChannelsResponse
        {
            DirectChannels = directChannels,
        };
    }

    public override void Write(
        Utf8JsonWriter writer,
        UserDirectChannelsResponse value,
        JsonSerializerOptions options)
    {
        // Writes the dictionary itself, so the output is the same shape that Read accepts.
        JsonSerializer.Serialize(
            writer,
            value.DirectChannels,
            MatrixJsonSourceGenerationContext.Default.DictionaryOfLists);
    }
}
