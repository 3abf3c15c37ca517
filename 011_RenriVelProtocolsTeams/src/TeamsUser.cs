/*
 * Holds a user's identity and avatar and derives two SHA-1 fingerprints from them. The Base64
 * avatar hash is computed once in the constructor, and the version id hashes the text fields
 * together with that avatar hash.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Protocols.Teams
{
    internal class TeamsUser
    {
        public TeamsUser(string id, string displayName, string mail, byte[] avatar)
        {
            Id = id;
            DisplayName = displayName;
            Mail = mail;
            Avatar = avatar;
            AvatarHash = ComputeHash(avatar);
        }

        public string Id { get; }

        public string DisplayName { get; }

        public string Mail { get; }

        public byte[] Avatar { get; }

        public string AvatarHash { get; }


        public string GetVersionId()
        {
            // Null fields concatenate as empty strings, and there is no separator, so ("ab","c")
            // and ("a","bc") hash alike.
            string input = Id + DisplayName + Mail + AvatarHash;

            using var sha1 = SHA1.Create();

            // BitConverter renders the 20-byte digest as hyphen-separated hex pairs.
            return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(input)));        
        }

        private static string ComputeHash(byte[] input)
        {
            // A missing avatar gives a null hash, which adds nothing to the version id.
            if (input == null)
            {
                return null;
            }

            using var sha1 = SHA1.Create();
            return Convert.ToBase64String(sha1.ComputeHash(input));
        }
    }
}
