using System.IO;

namespace RenriVel.UI.Avatars
{
    /// <summary>
    /// Conversation avatars loaded from the participants' pictures, kept as files in the
    /// participant avatar folder under the database location.
    /// </summary>
    public static class ParticipantAvatarLoader
    {
        /// <summary>
        /// An avatar that was loaded and written to its file.
        /// </summary>
        public sealed class LoadedAvatar
        {
            public LoadedAvatar(string avatarPath)
            {
                AvatarPath = avatarPath;
            }

            public string AvatarPath { get; }
        }

        /// <summary>
        /// The folder of the avatar files; caches store only the file name.
        /// </summary>
        public static class AvatarCache
        {
            public static string Location => Path.Combine(Program.DbLocation, "ParticipantAvatars");

            /// <summary>
            /// The full path of a stored avatar file name, or null without a name.
            /// </summary>
            public static string? EntryFileNameToAvatarPath(string? fileName)
                => string.IsNullOrEmpty(fileName) ? null : Path.Combine(Location, Path.GetFileName(fileName));
        }
    }
}
