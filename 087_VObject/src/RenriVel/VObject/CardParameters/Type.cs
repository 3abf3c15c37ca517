/*
 * Represents the TYPE card parameter as a multi-valued parameter, and a single string is wrapped
 * into a one-element array. Implicit conversions go both ways between Type and either string or
 * string arrays, and each one passes null through as null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CardParameters
{
    public class Type : MultiValueParameter
    {
        /// <summary>
        /// For example, new Type("home") stores the array { "home" }.
        /// </summary>
        public Type(string value) : base("TYPE", new string[] { value })
        {
        }

        public Type(string[] values) : base("TYPE", values)
        {
        }

        [return: NotNullIfNotNull("value")]
        public static implicit operator Type(string value)
        {
            if (value == null) return null;
            return new Type(value);
        }

        [return: NotNullIfNotNull("type")]
        public static implicit operator string(Type type)
        {
            if (type == null) return null;
            return type.Value;
        }

        [return: NotNullIfNotNull("values")]
        public static implicit operator Type(string[] values)
        {
            if (values == null) return null;
            return new Type(values);
        }

        /// <summary>
        /// Uses the null-conditional operator, so a null Type gives a null array.
        /// </summary>
        [return: NotNullIfNotNull("type")]
        public static implicit operator string[](Type type)
        {
            return type?.Values;
        }
    }
}
