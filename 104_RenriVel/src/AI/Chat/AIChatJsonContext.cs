namespace RenriVel.AI.Chat;

[System.Text.Json.Serialization.JsonSourceGenerationOptions(UseStringEnumConverter = true)]
[System.Text.Json.Serialization.JsonSerializable(typeof(AIProviderProfile))]
[System.Text.Json.Serialization.JsonSerializable(typeof(AIProviderProfileDocument))]
internal sealed partial class AIChatJsonContext : System.Text.Json.Serialization.JsonSerializerContext
{
}
