namespace RenriVel.Json
{
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.Dictionary<string, RenriVel.Accounts.NotificationSetting>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SignaturePresetDto))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SigningEncryptionPresetJson))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(TemplatePresetPresetDto))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.KeyValueEnvelope<RenriVel.Json.Upgrade.LicensingAccount>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.KeyValueEnvelope<RenriVel.Json.Upgrade.IMAPAccount>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.KeyValueEnvelope<RenriVel.Json.Upgrade.CredentialsV3>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.LicensingAccount))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.IMAPAccount))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RenriVel.Json.Upgrade.CredentialsV3))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(UnknownAccountConfiguration))]
    internal partial class JsonSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
