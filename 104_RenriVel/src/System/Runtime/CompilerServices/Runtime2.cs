/*
 * Internal definitions of the nullable annotation attributes. Each can be applied at most once per
 * target, and neither is inherited.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// The single-byte form is wrapped in a one-element array, so both constructors leave the
        /// flags in array form.
        /// </summary>
        public NullableAttribute(byte value)
        {
            NullableFlags = new byte[] { value };
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show through.
        /// </summary>
        public NullableAttribute(byte[] value)
        {
            NullableFlags = value;
        }
    }

    [AttributeUsage(AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Stores one default flag for the whole target; by the nullable metadata convention, 0
        /// means oblivious, 1 not-null and 2 nullable.
        /// </summary>
        public NullableContextAttribute(byte value)
        {
            Flag = value;
        }
    }
}
