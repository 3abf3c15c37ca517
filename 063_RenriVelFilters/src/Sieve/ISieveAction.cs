#nullable enable
using System;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// Represents a SIEVE action
    /// http://tools.ietf.org/html/rfc3028 section 2.10
    /// </summary>
    public interface ISieveAction
    {
        /// <summary>
        /// Performs the action on the specified mail message.
        /// </summary>
        void Perform(Func<string, Folder?> getFolderByPath);

        /// <summary>
        /// ToString is redeclared so that every action has to supply its script name.
        /// </summary>
        string ToString();
    }
}
