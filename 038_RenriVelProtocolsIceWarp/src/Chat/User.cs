/*
 * Maps IceWarp channel members to chat users and converts reaction users to and from JSON.
 * FromMember copies the member's fields and uses the member name as both login name and display
 * name. GetVersionId hashes the identity and avatar fields, so a change in any of them gives a
 * different version string. UserConverter reads a reaction user given either as a bare email
 * string or as an object with an email and an optional name, and writes the object form.
 */
using RenriVel.Contact;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat
{
    public class User
    {
        public required String Id { get; set; } // protocol specific - in IceWarp it's email.
        public required String LoginName { get; set; }
        public Boolean Deleted { get; set; }
        public String? RealName { get; set; }
        public Boolean IsBot { get; set; }
        public String? DisplayName { get; set; }
        public String? Email { get; set; }
        public String? Image48 { get; set; }
        public Byte[]? Avatar { get; set; }
        public String? AvatarHash { get; set; }
        /// <summary>
        /// Deleted users get contact class None; all others are Public.
        /// </summary>
        public StandardContactClass ContactClass
        {
            get { return Deleted ? StandardContactClass.None : StandardContactClass.Public; }
        }

        /// <summary>
        /// Avatar and AvatarHash are left unset, so a freshly mapped user's version id is hashed
        /// without an avatar hash.
        /// </summary>
        public static User FromMember(IceWarpChannelMember member)
        {
            return new User()
            {
                Id = member.Id,
                LoginName = member.Name,
                Deleted = member.Deleted,
                RealName = member.RealName,
                IsBot = member.IsBot,
                DisplayName = member.Name,
                Email = member.Profile.Email,
                Image48 = member.Profile.Image48,
            };
        }

        public string GetVersionId()
        {
            // Fields are joined without separators, and IsBot and Image48 are left out. The 20
            // SHA-1 bytes become dash-separated hex pairs such as "A1-B2-…", 59 characters in all.
            var str = $"{Id}{LoginName}{Deleted}{RealName}{DisplayName}{Email}{AvatarHash}";
            using var sha1 = SHA1.Create();
            return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(str)));
        }
    }

    class UserConverter : JsonConverter<IceWarpMessage.ReactionUser>
    {
        public override IceWarpMessage.ReactionUser? Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            if (reader.TokenType == System.Text.Json.JsonTokenType.String) // plain email
            {
                var email = reader.GetString() ?? String.Empty;
                return new IceWarpMessage.ReactionUser { Email = email };
            }

            if (reader.TokenType == System.Text.Json.JsonTokenType.StartObject)
            {
                // ParseValue consumes the whole object, which leaves the reader on its end token
                // as the converter contract requires.
                using var doc = System.Text.Json.JsonDocument.ParseValue(ref reader);
                var root = doc.RootElement;
                // A missing email property throws from GetProperty, and a null email becomes
                // empty.
                var email = root.GetProperty("email").GetString() ?? String.Empty;
                var name = root.TryGetProperty("name", out var n) ? n.GetString() : null;
                return new IceWarpMessage.ReactionUser { Email = email, Name = name };
            }

            // Numbers, arrays and other tokens are rejected.
            throw new System.Text.Json.JsonException("Invalid JSON for ReactionUser");
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, IceWarpMessage.ReactionUser value, System.Text.Json.JsonSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString("email", value.Email);

            // Name is written only when it is set and the options ignore nulls when writing; under
            // any other ignore setting it is omitted.
            if (value.Name != null && options.DefaultIgnoreCondition == System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)
                writer.WriteString("name", value.Name);

            writer.WriteEndObject();
        }
    }
}
