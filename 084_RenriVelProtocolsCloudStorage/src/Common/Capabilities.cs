/*
 * Feature flags that a storage provider reports as supported.
 */
using System;

namespace RenriVel.Protocols.CloudStorage.Common
{
    [Flags]
    public enum Capabilities
    {
        /// <summary>
        /// The values are powers of two, so they combine with bitwise OR. For example,
        /// PasswordProtection | EditDocuments = 5.
        /// </summary>
        PasswordProtection = 1,
        ExpirationDate = 2,
        EditDocuments = 4
    }
}
