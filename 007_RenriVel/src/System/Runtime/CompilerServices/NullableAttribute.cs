/*
 * Declares the attributes that record nullable reference annotations for types, members and
 * parameters. They are marked with Embedded, and neither is inherited or may be applied twice to
 * one target.
 */
using System;
using Microsoft.CodeAnalysis;

namespace System.Runtime.CompilerServices {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    [Embedded]
    sealed class NullableAttribute : Attribute {
        /// <summary>
        /// One flag byte per annotated type position. The single-byte constructor wraps its value
        /// in a one-element array, and the array constructor stores the given array.
        /// </summary>
        public readonly byte[] NullableFlags;
        public NullableAttribute(byte a)
            => NullableFlags = new byte[] { a };
        public NullableAttribute(byte[] a)
            => NullableFlags = a;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    [Embedded]
    sealed class NullableContextAttribute : Attribute {
        /// <summary>
        /// Default nullable state that applies to the members of the annotated type or method.
        /// </summary>
        public readonly byte Flag;
        public NullableContextAttribute(byte a)
            => Flag = a;
    }
}
