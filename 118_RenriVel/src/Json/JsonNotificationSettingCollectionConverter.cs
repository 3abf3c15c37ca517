/*
 * Converts a notification setting collection to and from a JSON object keyed by string, using
 * source-generated dictionary metadata in both directions.
 */
using RenriVel.Accounts;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Json;

public class JsonNotificationSettingCollectionConverter : JsonConverter<NotificationSettingCollection>
{
    public override NotificationSettingCollection Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Requests for any other type, including derived ones, throw.
        if (typeToConvert != typeof(NotificationSettingCollection))
        {
            throw new InvalidOperationException($"{nameof(JsonNotificationSettingCollectionConverter)} is unable to read type {typeToConvert}.");
        }

        var notificationSettingDictionary = JsonSerializer.Deserialize(ref reader, JsonSourceGenerationContext.Default.DictionaryStringNotificationSetting);
        var notificationSettingCollection = new NotificationSettingCollection();

        // A JSON null gives a null dictionary, which is treated as empty, so an empty collection
        // is returned.
        foreach (var (key, value) in notificationSettingDictionary ?? [])
        {
            notificationSettingCollection.Add(key, value);
        }

        return notificationSettingCollection;
    }

    public override void Write(Utf8JsonWriter writer, NotificationSettingCollection value, JsonSerializerOptions options)
    {
        // Copies each key with its indexed value into a dictionary that the generated metadata can
        // write.
        var dictionary = value.Keys.ToDictionary(k => k, k => value[k]);
        JsonSerializer.Serialize(writer, dictionary, JsonSourceGenerationContext.Default.DictionaryStringNotificationSetting);
    }
}
