#nullable disable
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8597 // Thrown value may be null.
#pragma warning disable SYSLIB1220 // Optimize 'JsonPropertyInfo.AttributeProvider' getter with Expression Trees
namespace RenriVel.Protocols.RocketChat.Client
{
    using RenriVel.Accounts.IM;
    using RenriVel.Protocols.RocketChat.Client.Markdown;
    using System;
    using System.Buffers;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    internal partial class JsonSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the complete property list for ChatMessage against the given options and returns
        /// it. Each call allocates a fresh array and fresh JsonPropertyInfo objects tied to that
        /// options instance; nothing is cached here. There is no loop or reflection scan. To add a
        /// serialized property, write one more infoN block, store it in the next slot and raise the
        /// array size. To rename a wire member, change only its JsonPropertyName string; the CLR
        /// PropertyName and the reflection lookup must keep matching the real property.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ChatMessagePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The size 28 must equal the number of slots filled below, indices 0 through 27. A
            // larger size would leave trailing null entries in the returned list. A smaller one
            // would throw IndexOutOfRangeException as soon as a block writes past the end. The
            // slot order is also the order in which the serializer emits these members when it
            // writes a ChatMessage.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[28];

            // Slot 0, Id, travels as "_id". On reading, a JSON member named "_id" fills Id. On
            // writing, Id is emitted as "_id", so the CLR name never appears on the wire. A JSON
            // member spelled "Id" is not matched by this entry.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                // Every block in this method uses the same shape: a public, non-virtual property,
                // not a field. Converter null means the converter comes from the options for the
                // property's type. IgnoreCondition null leaves the options' default ignore rule in
                // charge, and NumberHandling null uses the options' number handling.
                // AttributeProviderFactory runs only if someone asks for the attribute provider.
                // It looks up the property by name among public and non-public instance members,
                // with its exact type and an empty index-parameter list, so an indexer can never
                // match.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Id,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Id = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = "_id",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo turns the plain value bag into a JsonPropertyInfo bound to these
            // options. The flag assignments that follow act on the returned object, so they must
            // come after this call and before the array is handed out.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // Marks "_id" as required. Deserializing a ChatMessage object whose JSON lacks an
            // "_id" member fails with a JsonException instead of leaving Id unset.
            properties[0].IsRequired = true;
            // Declares that the Id getter never returns null. When the options respect nullable
            // annotations, writing a ChatMessage whose Id is null throws instead of emitting
            // "_id": null. Without that option the flag has no effect on output.
            properties[0].IsGetNullable = false;
            // Declares that Id must not be set to null. Under options that respect nullable
            // annotations, the input {"_id": null} is rejected during reading. Otherwise null is
            // stored as is. Being required and being non-null are separate checks: an explicit
            // null still counts as present for the required check.
            properties[0].IsSetNullable = false;

            // Slot 1, MessageType, travels as "t". The generic argument is spelled
            // global::System.String here but is the same type as the string keyword, so it matches
            // the CreatePropertyInfo<string> call below. None of the flags are set afterwards, so
            // a missing "t" just leaves the property at whatever value a new ChatMessage starts
            // with, and null is accepted in both directions.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>()
            {
                // The getter and setter cast obj straight to ChatMessage, so passing any other
                // object type throws InvalidCastException. The null-forgiving value! in the setter
                // only quiets nullable analysis and has no runtime effect, especially with the
                // nullable context disabled for this file.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).MessageType,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).MessageType = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MessageType",
                JsonPropertyName = "t",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("MessageType", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // With no flags set after creation, "t" is optional and nullable, unlike "_id" in slot
            // 0.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // Slot 2, RoomId, travels as "rid" and gets the same treatment as Id: it is required
            // and non-null in both directions.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>()
            {
                // Identical to the Id block apart from the property name, getter, setter and wire
                // name. A copy-paste slip in the getter or setter target would silently read or
                // write the wrong property.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).RoomId,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).RoomId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RoomId",
                JsonPropertyName = "rid",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("RoomId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Register RoomId only after it is built; the three flag lines depend on properties[2]
            // being assigned here.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
            // A ChatMessage JSON object without "rid" is rejected on reading.
            properties[2].IsRequired = true;
            // Null RoomId refused on write when nullable annotations are honoured.
            properties[2].IsGetNullable = false;
            // "rid": null refused on read under the same option.
            properties[2].IsSetNullable = false;

            // Slot 3, CreatedAt, travels as "ts" and has type Timestamp. Timestamp is a value
            // type, since other slots wrap it in Nullable<>. So the property itself can never hold
            // null.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Accounts.IM.Timestamp>()
            {
                // Converter is null, so reading and writing "ts" depend on the options or this
                // context supplying a converter or metadata for Timestamp. This entry provides
                // none of its own.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).CreatedAt,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).CreatedAt = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CreatedAt",
                JsonPropertyName = "ts",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("CreatedAt", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Accounts.IM.Timestamp), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Same registration pattern, typed to Timestamp instead of string.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Accounts.IM.Timestamp>(options, info3);
            // Required, but without the IsGetNullable and IsSetNullable lines used for the string
            // slots, because a non-nullable struct cannot be null. For example, the input
            // {"_id":"a","rid":"r","msg":"hi","u":{}} has no "ts", so it fails deserialization.
            properties[3].IsRequired = true;

            // Slot 4, MessageText, travels as "msg". Like Id and RoomId it is a string that is
            // both required and declared non-null.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>()
            {
                // Only the names differ from the earlier string blocks. The wire name "msg" is
                // what incoming payloads must use for the message body.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).MessageText,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).MessageText = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MessageText",
                JsonPropertyName = "msg",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("MessageText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Added at index 4, so when a ChatMessage is written, "msg" follows "ts".
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // A payload without "msg" fails to deserialize.
            properties[4].IsRequired = true;
            // Writing a null MessageText throws when nullable annotations are respected.
            properties[4].IsGetNullable = false;
            // Reading "msg": null throws under the same option; otherwise null lands in
            // MessageText.
            properties[4].IsSetNullable = false;

            // Slot 5, Sender, travels as "u" and holds a nested UserRef object. How that inner
            // object's members map comes from UserRef's own metadata, not from this method.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.UserRef>()
            {
                // The getter returns the UserRef reference as stored; the setter assigns whatever
                // instance the serializer built for the nested "u" object.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Sender,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Sender = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Sender",
                JsonPropertyName = "u",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Sender", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.UserRef), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Creates the entry typed to UserRef, so the options must be able to resolve metadata
            // for that type.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.UserRef>(options, info5);
            // Sender is the last of the five required members; the required set is "_id", "rid",
            // "ts", "msg" and "u".
            properties[5].IsRequired = true;
            // A null Sender is refused on write when nullable annotations are honoured.
            properties[5].IsGetNullable = false;
            // "u": null is refused on read under that option, so a message with no sender object
            // cannot be materialised that way.
            properties[5].IsSetNullable = false;

            // Slot 6, Groupable, is a bool? travelling as "groupable". It accepts JSON true, false
            // or null, and null or a missing member both leave it without a value.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Boolean>>()
            {
                // The setter here has no value!, because a Nullable<bool> can take null directly.
                // The same holds for every bool?, int? and Timestamp? slot below.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Groupable,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Groupable = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Groupable",
                JsonPropertyName = "groupable",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Groupable", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Boolean>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional, with no flags, as is every slot from here to the end of the array.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Boolean>>(options, info6);

            // Slot 7, UpdatedAt, travels as "_updatedAt" and is a Timestamp?. Nullable<T> is
            // handled by wrapping the Timestamp converter, so JSON null maps to no value and any
            // other token goes through the same conversion as "ts".
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>()
            {
                // Apart from the nullable wrapper, this matches the CreatedAt block. The
                // difference is that missing or null is allowed here.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).UpdatedAt,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).UpdatedAt = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UpdatedAt",
                JsonPropertyName = "_updatedAt",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("UpdatedAt", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Registered typed to Nullable<Timestamp>, and this must match the
            // JsonPropertyInfoValues generic argument above.
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>(options, info7);

            // Slot 8, EditedAt, travels as "editedAt", with the same nullable timestamp handling
            // as UpdatedAt.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>()
            {
                // Leading underscore on "_updatedAt" but not on "editedAt". Wire names must be
                // matched exactly as written here, not derived from a naming policy.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).EditedAt,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).EditedAt = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EditedAt",
                JsonPropertyName = "editedAt",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("EditedAt", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional nullable timestamp; an absent "editedAt" leaves EditedAt without a value.
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>(options, info8);

            // Slot 9, Markdown, travels as "md" and is an array of MarkdownNode. Each element is
            // read and written through MarkdownNode's metadata. JSON null gives a null array, and
            // [] gives a zero-length array.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode[]>()
            {
                // The setter replaces the whole array at once. Elements are not merged into an
                // existing array.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Markdown,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Markdown = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Markdown",
                JsonPropertyName = "md",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Markdown", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Registered typed to the array type, so the options need collection metadata for
            // MarkdownNode[].
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.Markdown.MarkdownNode[]>(options, info9);

            // Slot 10, UserMentions, travels as "mentions" and holds an array of UserMentionInfo
            // objects.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.UserMentionInfo[]>()
            {
                // Same block shape; the wire name "mentions" does not follow the CLR name, so
                // renaming the property does not change the JSON member.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).UserMentions,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).UserMentions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UserMentions",
                JsonPropertyName = "mentions",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("UserMentions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.UserMentionInfo[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional; a message without "mentions" leaves UserMentions at its initial value.
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.UserMentionInfo[]>(options, info10);

            // Slot 11, ChannelMentions, travels as "channels" rather than a name derived from the
            // property, and holds ChannelMentionInfo elements.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.ChannelMentionInfo[]>()
            {
                // Same pattern as slot 10, with the element type changed to ChannelMentionInfo.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ChannelMentions,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ChannelMentions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ChannelMentions",
                JsonPropertyName = "channels",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("ChannelMentions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.ChannelMentionInfo[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional, like the other collection slots.
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.ChannelMentionInfo[]>(options, info11);

            // Slot 12, Files, travels as "files" and holds FileRef elements.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.FileRef[]>()
            {
                // The getter and setter pass the FileRef array reference through unchanged.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Files,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Files = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Files",
                JsonPropertyName = "files",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Files", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.FileRef[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional, and null is allowed in both directions.
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.FileRef[]>(options, info12);

            // Slot 13, Reactions, travels as "reactions" and is a Dictionary keyed by string. It
            // is read from a JSON object whose member names become the keys, each value being a
            // RocketChatMessageReaction. For example, {"a":{...},"b":{...}} yields two entries
            // keyed "a" and "b".
            var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.Dictionary<string, global::RenriVel.Protocols.RocketChat.Client.RocketChatMessageReaction>>()
            {
                // The setter stores the dictionary the serializer built; an existing dictionary on
                // the instance is replaced, not added to.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Reactions,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Reactions = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Reactions",
                JsonPropertyName = "reactions",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Reactions", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.Dictionary<string, global::RenriVel.Protocols.RocketChat.Client.RocketChatMessageReaction>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Registered typed to the exact dictionary type, whose key and value metadata must
            // both be resolvable from the options.
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.Dictionary<string, global::RenriVel.Protocols.RocketChat.Client.RocketChatMessageReaction>>(options, info13);

            // Slot 14, Attachments, travels as "attachments" and holds MessageAttachment elements.
            var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.MessageAttachment[]>()
            {
                // Same shape as the other array slots, differing only in the element type and wire
                // name.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Attachments,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Attachments = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Attachments",
                JsonPropertyName = "attachments",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Attachments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.MessageAttachment[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional; JSON null yields a null Attachments array.
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.MessageAttachment[]>(options, info14);

            // Slot 15, Urls, travels as "urls" and holds MessageUrl elements.
            var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.MessageUrl[]>()
            {
                // The element type MessageUrl carries its own metadata; this entry only decides
                // where the array sits on ChatMessage.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Urls,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Urls = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Urls",
                JsonPropertyName = "urls",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Urls", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.MessageUrl[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional array slot.
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.MessageUrl[]>(options, info15);

            // Slot 16, Role, is an optional string travelling as "role". Unlike the strings in
            // slots 0, 2 and 4, it has no required or non-null flags.
            var info16 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>()
            {
                // Apart from its names, this block is identical to MessageType's.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Role,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Role = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Role",
                JsonPropertyName = "role",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Role", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Without flags, a missing "role" and "role": null are both accepted.
            properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info16);

            // Slot 17, StarredUsers, travels as "starred" and is a List of UserId. A JSON array
            // fills a new list element by element, through UserId's metadata.
            var info17 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::RenriVel.Protocols.RocketChat.Client.UserId>>()
            {
                // The setter swaps in the list the serializer built; null stays null.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).StarredUsers,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).StarredUsers = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StarredUsers",
                JsonPropertyName = "starred",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("StarredUsers", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.List<global::RenriVel.Protocols.RocketChat.Client.UserId>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Registered typed to List<UserId>, matching the value bag's generic argument.
            properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::RenriVel.Protocols.RocketChat.Client.UserId>>(options, info17);

            // Slot 18, Pinned, is a bool? travelling as "pinned"; missing or null means no value.
            var info18 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Boolean>>()
            {
                // Nullable value-type setter, so there is no null-forgiving operator.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Pinned,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Pinned = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Pinned",
                JsonPropertyName = "pinned",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Pinned", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Boolean>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional flag slot.
            properties[18] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Boolean>>(options, info18);

            // Slot 19, PinnedAt, is a Timestamp? travelling as "pinnedAt", handled like
            // "_updatedAt" and "editedAt".
            var info19 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>()
            {
                // Same nullable timestamp block with different names.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).PinnedAt,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).PinnedAt = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PinnedAt",
                JsonPropertyName = "pinnedAt",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("PinnedAt", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional; JSON null leaves PinnedAt without a value.
            properties[19] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>(options, info19);

            // Slot 20, PinnedBy, travels as "pinnedBy" and has the same UserRef type as Sender.
            // Unlike Sender, it is neither required nor declared non-null, so a message that was
            // never pinned can omit it or send null.
            var info20 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.UserRef>()
            {
                // The getter and setter move the UserRef reference as is, just as for Sender.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).PinnedBy,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).PinnedBy = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PinnedBy",
                JsonPropertyName = "pinnedBy",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("PinnedBy", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.UserRef), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No flags follow, which is the only difference from the Sender registration in slot
            // 5.
            properties[20] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.UserRef>(options, info20);

            // Slot 21, Content, travels as "content" and holds a nested MessageContent object
            // described by that type's own metadata.
            var info21 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::RenriVel.Protocols.RocketChat.Client.MessageContent>()
            {
                // Same block shape, with the type changed to MessageContent.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Content,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Content = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Content",
                JsonPropertyName = "content",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Content", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::RenriVel.Protocols.RocketChat.Client.MessageContent), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional nested object; absent or null leaves Content unset.
            properties[21] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::RenriVel.Protocols.RocketChat.Client.MessageContent>(options, info21);

            // Slot 22, RepliesCount, is an int? travelling as "tcount". With NumberHandling null,
            // the options decide what is accepted. Under strict handling only a JSON number such
            // as 3 is read, while a quoted "3" needs AllowReadingFromString in the options.
            var info22 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Int32>>()
            {
                // JSON null gives no value. A number outside the int range fails to convert rather
                // than wrapping.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).RepliesCount,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).RepliesCount = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RepliesCount",
                JsonPropertyName = "tcount",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("RepliesCount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Int32>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Registered typed to Nullable<int>.
            properties[22] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Int32>>(options, info22);

            // Slot 23, LastReplyTime, is a Timestamp? travelling as "tlm".
            var info23 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>()
            {
                // Same nullable timestamp handling as the other optional time slots.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).LastReplyTime,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).LastReplyTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LastReplyTime",
                JsonPropertyName = "tlm",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("LastReplyTime", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional; absent "tlm" leaves LastReplyTime without a value.
            properties[23] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::RenriVel.Accounts.IM.Timestamp>>(options, info23);

            // Slot 24, ThreadId, is an optional string travelling as "tmid". Unlike Id and RoomId,
            // it may be missing or null.
            var info24 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String>()
            {
                // Same string block pattern; only the names and wire name "tmid" differ.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ThreadId,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ThreadId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ThreadId",
                JsonPropertyName = "tmid",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("ThreadId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // No flags, so "tmid" is optional.
            properties[24] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info24);

            // Slot 25, ThreadShow, is a bool? travelling as "tshow".
            var info25 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Boolean>>()
            {
                // Nullable bool setter, taking null directly.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ThreadShow,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ThreadShow = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ThreadShow",
                JsonPropertyName = "tshow",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("ThreadShow", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Boolean>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional flag slot.
            properties[25] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Boolean>>(options, info25);

            // Slot 26, Hidden, is a bool? travelling as "_hidden", with a leading underscore on
            // the wire.
            var info26 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Boolean>>()
            {
                // Same pattern as the other bool? slots; a JSON member spelled "hidden" would not
                // match this entry.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Hidden,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).Hidden = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Hidden",
                JsonPropertyName = "_hidden",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("Hidden", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Nullable<global::System.Boolean>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Optional, like every slot after index 5.
            properties[26] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Boolean>>(options, info26);

            // Slot 27, ReplyUsers, is a string array travelling as "replies". It is unrelated to
            // the "tcount" member that fills RepliesCount, so the two can disagree in a payload.
            var info27 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.String[]>()
            {
                // The last block; its index, 27, is the upper bound that the array size of 28 has
                // to cover.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage),
                Converter = null,
                Getter = static (obj) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ReplyUsers,
                Setter = static (obj, value) => ((global::RenriVel.Protocols.RocketChat.Client.ChatMessage)obj).ReplyUsers = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ReplyUsers",
                JsonPropertyName = "replies",
                AttributeProviderFactory = static () => typeof(global::RenriVel.Protocols.RocketChat.Client.ChatMessage).GetProperty("ReplyUsers", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.String[]), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Fills the final slot, so every index from 0 to 27 now holds an entry.
            properties[27] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.String[]>(options, info27);
            // Returns the filled array; the same objects, still bound to the options passed in, go
            // to the caller.
            return properties;
        }
    }
}
#pragma warning restore CS0162
#pragma warning restore CS0219
#pragma warning restore CS8597
#pragma warning restore SYSLIB1220
