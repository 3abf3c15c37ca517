using System;
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace RenriVel.Accounts.AutoDiscover
{
    /// <summary>
    /// Sorts response content types into XML or JSON; the media type is compared
    /// case-insensitively, and parameters such as charset are ignored.
    /// </summary>
    public static class MediaTypeHeaderValueExtensions
    {
        /// <summary>
        ///     The collection of media types that is matching <see cref="application/xml"/> media type.
        /// </summary>
        private static readonly HashSet<string> xmlContent = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "text/xml", "application/xml"
        };

        /// <summary>
        ///     The collection of media types that is matching <see cref="application/json"/> media type.
        /// </summary>
        private static readonly HashSet<string> jsonContent = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "text/json", "application/json"
        };

        /// <summary>
        ///     Determines whether the specified instance has an XML media type.
        /// </summary>
        /// <param name="mediaType">The media type to check for.</param>
        /// <returns>
        /// <c>true</c> if the media type is XML; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsXml(this MediaTypeHeaderValue mediaType)
        {
            return IsOfType(mediaType, xmlContent);
        }

        /// <summary>
        ///     Determines whether the specified instance has a JSON media type.
        /// </summary>
        /// <param name="mediaType">The media type to check for.</param>
        /// <returns>
        /// <c>true</c> if the media type is JSON; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsJson(this MediaTypeHeaderValue mediaType)
        {
            return IsOfType(mediaType, jsonContent);
        }

        /// <summary>
        ///     Determines whether the specified <paramref name="mediaType"/> is of one of the listed
        ///     <paramref name="types"/>.
        /// </summary>
        /// <param name="mediaType">The media type to check for.</param>
        /// <param name="types">The list of matching types.</param>
        /// <returns>
        /// <c>true</c> if the media type can be found in collection of matching types; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsOfType(this MediaTypeHeaderValue mediaType, ICollection<string> types)
        {
            // A null media type value matches neither set; passing a null header object throws
            // NullReferenceException.
            return types.Contains(mediaType.MediaType);
        }
    }
}
