/*
 * Tells the IMAP client which quirks to expect from each server type, and reads and writes the
 * server type as JSON. Each extension method only compares the enum value against a fixed set of
 * types, so a behavior switch keyed on the server type gets its answer here. ServerTypeConverter
 * hands the work to the standard string enum converter. It builds that converter lazily with the
 * options of the first call. Any read failure becomes Other, so an unknown or malformed stored
 * name does not stop deserialization.
 */
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Imap;
using RenriVel.Utils.Text;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Imap;

public static class ImapServerTypeExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsGmail(this ImapServerType type)
    {
        return type == ImapServerType.Gmail;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsIceWarp(this ImapServerType type)
    {
        return type == ImapServerType.IceWarp;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsYahoo(this ImapServerType type)
    {
        return type == ImapServerType.Yahoo;
    }

    /// <summary>
    /// This is not the complement of OutgoingMessageExpectedOnServer: a type such as Other returns
    /// false from both.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool OutgoingMessageNotExpectedOnServer(this ImapServerType type)
    {
        return type is ImapServerType.IceWarp or ImapServerType.WinGate;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool UseSimpleDownload(this ImapServerType type)
    {
        // MailRu and QQ are supposed to support BODY[]<partial>, but in fact
        // they sometimes split the returned data into multiple server responses
        // that do not inform the client of the correct(!) range of the message data.
        return type is ImapServerType.MailRu or ImapServerType.QQ or ImapServerType.Virgin or ImapServerType.ModusMail;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool UsePreciseChunking(this ImapServerType type)
    {
        return type is ImapServerType.iCloud or ImapServerType.SmarterMail;
    }

    /// <summary>
    /// Every type except MailRu reports pipelining support, including Other and any type added to
    /// the enum later.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool SupportsPipelining(this ImapServerType type)
    {
        return type is not ImapServerType.MailRu;
    }

    internal static bool SupportsAllMail(this ImapServerType type)
    {
        return type == ImapServerType.Gmail;
    }

    public static bool OutgoingMessageExpectedOnServer(this ImapServerType type)
    {
        return type is ImapServerType.Outlook or ImapServerType.Gmail;
    }

    public static bool DoesNotSupportAnnotate(this ImapServerType type)
    {
        return type is ImapServerType.iCloud or ImapServerType.Oracle;
    }

    public static bool DoesNotSupportMetadata(this ImapServerType type)
    {
        return type == ImapServerType.iCloud;
    }

    public static bool ForceRawSync(this ImapServerType type)
    {
        return type == ImapServerType.Seznam;
    }

    /// <summary>
    /// Unlisted types answer true here but false from KnownToSupportSearchBySize. For example,
    /// Gmail gives true from both, Yahoo gives false from both, and Other gives true here but false
    /// there.
    /// </summary>
    public static bool MightSupportSearchBySize(this ImapServerType type)
    {
        return type switch {
            ImapServerType.Kerio or ImapServerType.Yahoo or ImapServerType.Gmx or
            ImapServerType.Yandex or ImapServerType.Outlook or ImapServerType.iCloud => false,
            _ => true
        };
    }

    public static bool KnownToSupportSearchBySize(this ImapServerType type)
    {
        return type switch {
            ImapServerType.Gmail or ImapServerType.Zoho or ImapServerType.IceWarp or ImapServerType.ProtonMail or
            ImapServerType.Dovecot or ImapServerType.Cyrus => true,
            _ => false
        };
    }
}

public class ServerTypeConverter(): JsonConverter<ImapServerType>
{
    /// <summary>
    /// Inner string enum converter, created on the first Read or Write with that call's options and
    /// reused afterwards, even if a later call passes different options.
    /// </summary>
    JsonConverter<ImapServerType>? _converter;
    
    public override ImapServerType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
        _converter ??= (JsonConverter<ImapServerType>) new JsonStringEnumConverter<ImapServerType>().CreateConverter(typeof(ImapServerType), options)!;

        // Any exception from the inner converter, such as a stored name that matches no enum
        // member, yields Other instead of failing the whole deserialization.
        try {
            return _converter.Read(ref reader, typeToConvert, options);
        } catch {
            return ImapServerType.Other;
        }
    }

    public override void Write(Utf8JsonWriter writer, ImapServerType value, JsonSerializerOptions options) {
        _converter ??= (JsonConverter<ImapServerType>) new JsonStringEnumConverter<ImapServerType>().CreateConverter(typeof(ImapServerType), options)!;
        
        _converter.Write(writer, value, options);
    }
}
