/*
 * Empty internal attribute type that serves only as a marker.
 */
using System;
using System.Security.Cryptography;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
