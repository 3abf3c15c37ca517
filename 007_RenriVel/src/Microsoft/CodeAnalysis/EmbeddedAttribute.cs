/*
 * Declares an empty marker attribute for classes, structs, delegates and enums, which derived
 * types do not inherit.
 */
using System;

#pragma warning disable 1591

namespace Microsoft.CodeAnalysis {
    [System.AttributeUsageAttribute(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Delegate | System.AttributeTargets.Enum, Inherited = false)]
    sealed class EmbeddedAttribute : Attribute {
    }
}
