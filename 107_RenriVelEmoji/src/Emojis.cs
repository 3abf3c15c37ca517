/*
 * Declares the partial Emojis class with a public, argument-free constructor.
 */
using System.Collections.Concurrent;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace RenriVel.Emoji
{
    public partial class Emojis
    {
        /// <summary>
        /// The body is empty, so construction runs only the class's field initializers, if any.
        /// </summary>
        public Emojis() { }
    }
}
