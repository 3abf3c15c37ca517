/*
 * Converts deserialized account configuration DTOs into the live account configuration types.
 * ToIAccountConfiguration picks a converter by the DTO's runtime type. Each
 * To...AccountConfiguration converter creates a default-constructed target and hands it to the
 * matching MapFrom...Dto method in the other part of this partial class, which fills it in and
 * returns it. The smaller converters at the end turn preset, credentials-model and notification
 * DTOs into their live counterparts, and the MapFrom methods call them while rebuilding nested
 * collections.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Security;

namespace RenriVel.BinaryAccountConfiguration
{
    public static partial class ManualMapper
    {
        /// <summary>
        /// Entry point for a single DTO of any kind. It is also called again for every child when
        /// nested account lists are rebuilt, so every account kind that can appear inside another
        /// account needs an arm in the switch below.
        /// </summary>
        public static IAccountConfiguration ToIAccountConfiguration(this Dto.IAccountConfiguration configDto)
        {
            // The arms test the DTO's runtime type. A DTO type with no arm falls through to the
            // discard arm and throws NotSupportedException naming its full type name, so a new
            // account kind needs both an arm here and a converter below.
            return configDto switch
            {
                Dto.MailAccountConfiguration dto => dto.ToMailAccountConfiguration(),
                Dto.AirSyncAccountConfiguration dto => dto.ToAirSyncAccountConfiguration(),
                Dto.CalDavAccountConfiguration dto => dto.ToCalDavAccountConfiguration(),
                Dto.ExchangeAccountConfiguration dto => dto.ToExchangeAccountConfiguration(),
                Dto.GdataCalendarAccountConfiguration dto => dto.ToGdataCalendarAccountConfiguration(),
                Dto.GdataContactsAccountConfiguration dto => dto.ToGdataContactsAccountConfiguration(),
                Dto.GdataSettingsAccountConfiguration dto => dto.ToGdataSettingsAccountConfiguration(),
                Dto.ImapAccountConfiguration dto => dto.ToImapAccountConfiguration(),
                Dto.JabberAccountConfiguration dto => dto.ToJabberAccountConfiguration(),
                Dto.OabAccountConfiguration dto => dto.ToOabAccountConfiguration(),
                Dto.Pop3AccountConfiguration dto => dto.ToPop3AccountConfiguration(),
                Dto.SmtpAccountConfiguration dto => dto.ToSmtpAccountConfiguration(),
                Dto.WebCalAccountConfiguration dto => dto.ToWebCalAccountConfiguration(),
                Dto.LicensingAccountConfiguration dto => dto.ToZaltaVexSettingsAccountConfiguration(),
                _ => throw new NotSupportedException($"Don't know how to convert {configDto.GetType().FullName} to {nameof(IAccountConfiguration)}.")
            };
        }

        /// <summary>
        /// Every converter has the same shape: build the target with its parameterless constructor,
        /// then let the MapFrom method overwrite the mapped members and return that same instance.
        /// Members the mapper never writes keep whatever the constructor gave them.
        /// </summary>
        public static MailAccountConfiguration ToMailAccountConfiguration(this Dto.MailAccountConfiguration dto) => (new MailAccountConfiguration()).MapFromMailAccountConfigurationDto(dto);
        public static Protocols.AirSync.AirSyncAccountConfiguration ToAirSyncAccountConfiguration(this Dto.AirSyncAccountConfiguration dto) => (new Protocols.AirSync.AirSyncAccountConfiguration()).MapFromAirSyncAccountConfigurationDto(dto);
        public static Protocols.CalDav.CalDavAccountConfiguration ToCalDavAccountConfiguration(this Dto.CalDavAccountConfiguration dto) => (new Protocols.CalDav.CalDavAccountConfiguration()).MapFromCalDavAccountConfigurationDto(dto);
        public static Protocols.Exchange.ExchangeAccountConfiguration ToExchangeAccountConfiguration(this Dto.ExchangeAccountConfiguration dto) => (new Protocols.Exchange.ExchangeAccountConfiguration()).MapFromExchangeAccountConfigurationDto(dto);
        public static Protocols.Gdata.GdataCalendarAccountConfiguration ToGdataCalendarAccountConfiguration(this Dto.GdataCalendarAccountConfiguration dto) => (new Protocols.Gdata.GdataCalendarAccountConfiguration()).MapFromGdataCalendarAccountConfigurationDto(dto);
        public static Protocols.Gdata.GdataContactsAccountConfiguration ToGdataContactsAccountConfiguration(this Dto.GdataContactsAccountConfiguration dto) => (new Protocols.Gdata.GdataContactsAccountConfiguration()).MapFromGdataContactsAccountConfigurationDto(dto);
        public static Protocols.Gdata.GdataSettingsAccountConfiguration ToGdataSettingsAccountConfiguration(this Dto.GdataSettingsAccountConfiguration dto) => (new Protocols.Gdata.GdataSettingsAccountConfiguration()).MapFromGdataSettingsAccountConfigurationDto(dto);
        public static Protocols.Imap.ImapAccountConfiguration ToImapAccountConfiguration(this Dto.ImapAccountConfiguration dto) => (new Protocols.Imap.ImapAccountConfiguration()).MapFromImapAccountConfigurationDto(dto);
        public static Protocols.Jabber.JabberAccountConfiguration ToJabberAccountConfiguration(this Dto.JabberAccountConfiguration dto) => (new Protocols.Jabber.JabberAccountConfiguration()).MapFromJabberAccountConfigurationDto(dto);
        public static Protocols.OfflineAddressBook.OabAccountConfiguration ToOabAccountConfiguration(this Dto.OabAccountConfiguration dto) => (new Protocols.OfflineAddressBook.OabAccountConfiguration()).MapFromOabAccountConfigurationDto(dto);
        public static Protocols.Pop3.Pop3AccountConfiguration ToPop3AccountConfiguration(this Dto.Pop3AccountConfiguration dto) => (new Protocols.Pop3.Pop3AccountConfiguration()).MapFromPop3AccountConfigurationDto(dto);
        public static Protocols.Smtp.SmtpAccountConfiguration ToSmtpAccountConfiguration(this Dto.SmtpAccountConfiguration dto) => (new Protocols.Smtp.SmtpAccountConfiguration()).MapFromSmtpAccountConfigurationDto(dto);
        public static Protocols.WebCal.WebCalAccountConfiguration ToWebCalAccountConfiguration(this Dto.WebCalAccountConfiguration dto) => (new Protocols.WebCal.WebCalAccountConfiguration()).MapFromWebCalAccountConfigurationDto(dto);
        /// <summary>
        /// The licensing DTO maps to the ZaltaVex settings type; the names differ between the two
        /// sides, so search for both when tracing this account kind.
        /// </summary>
        public static Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration ToZaltaVexSettingsAccountConfiguration(this Dto.LicensingAccountConfiguration dto) => (new Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration()).MapFromLicensingAccountConfigurationDto(dto);

        /// <summary>
        /// The arguments are positional, so their order must match the SigningEncryptionPreset
        /// constructor's parameter order. Each DTO field is passed through unchanged.
        /// </summary>
        public static SigningEncryptionPreset ToSigningEncryptionPreset(this Dto.SigningEncryptionPreset dto) => new SigningEncryptionPreset(dto.SignMessages, dto.EncryptMessages, dto.IncludeCertificates, dto.SmimeEncryptionCertificateThumbprint, dto.PgpEncryptionCertificateThumbprint, dto.SigningCertificateThumbprint);
        /// <summary>
        /// The fourth constructor argument has no DTO counterpart and is passed as its type's
        /// default value.
        /// </summary>
        public static SignaturePreset ToSignaturePreset(this Dto.SignaturePreset dto) => new SignaturePreset(dto.New, dto.Reply, dto.Forward, default);
        public static TemplatePreset ToTemplatePreset(this Dto.TemplatePreset dto) => new TemplatePreset(dto.New, dto.Reply, dto.Forward);
        /// <summary>
        /// Values are translated one by one rather than cast. A DTO value outside the three listed
        /// members throws NotSupportedException instead of becoming an unnamed enum value.
        /// </summary>
        public static CredentialsModelTypes ToCredentialsModelTypes(this Dto.CredentialsModelTypes dto) => dto switch
        {
            Dto.CredentialsModelTypes.UseAccountDefaults => CredentialsModelTypes.UseAccountDefaults,
            Dto.CredentialsModelTypes.UseBindingAccount => CredentialsModelTypes.UseBindingAccount,
            Dto.CredentialsModelTypes.Anonymous => CredentialsModelTypes.Anonymous,
            _ => throw new NotSupportedException($"Don't know how to convert {dto} to {nameof(CredentialsModelTypes)}.")
        };
        /// <summary>
        /// Unlike the credentials model, the three notification values are converted by explicit
        /// enum casts, which keep the underlying number. A DTO value with no matching member
        /// becomes an unnamed value rather than failing. SoundFile is copied as it is.
        /// </summary>
        public static NotificationSetting ToNotificationSetting(this Dto.NotificationSetting dto) => new NotificationSetting { Popup = (RenriVel.Accounts.NotificationSettingValue)dto.Popup, Icon = (RenriVel.Accounts.NotificationSettingValue)dto.Icon, Sound = (RenriVel.Accounts.NotificationSettingValue)dto.Sound, SoundFile = dto.SoundFile };
    }
}
