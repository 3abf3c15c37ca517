using System.Text;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Exposes some methods of <see cref="StringBuilder"/>.
    /// </summary>
    internal static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends the string representation of multiple specified Unicode characters and 
        /// string representation of specified object to this instance.
        /// </summary>
        /// <param name="sb">The <see cref="StringBuilder"/> instance.</param>
        /// <param name="p0">Concatenated to <c>p1</c> and <c>p2</c>.</param>
        /// <param name="p1">Concatenated to <c>p0</c> and <c>p2</c>.</param>
        /// <param name="p2">Concatenated to <c>p0</c> and <c>p1</c>.</param>
        /// <returns>A reference to <c>sb</c>.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Enlarging the value of this instance would exceed the maximum capacity.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// Out of memory.
        /// </exception>
        public static StringBuilder AppendLine(this StringBuilder sb, string p0, string p1, string p2)
            => sb.Append(p0).Append(p1).AppendLine(p2);

        /// <summary>
        /// Appends the string representation of multiple specified Unicode characters and 
        /// string representation of specified object to this instance.
        /// </summary>
        /// <param name="sb">The <see cref="StringBuilder"/> instance.</param>
        /// <param name="s0">Concatenated to <c>s1</c>, <c>s2</c>, and <c>s3</c>.</param>
        /// <param name="s1">Concatenated to <c>s0</c>, <c>s2</c>, and <c>s3</c>.</param>
        /// <param name="s2">Concatenated to <c>s0</c>, <c>s1</c>, and <c>s3</c>.</param>
        /// <param name="s3">Concatenated to <c>s0</c>, <c>s1</c>, and <c>s2</c>.</param>
        /// <returns>A reference to <c>sb</c>.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Enlarging the value of this instance would exceed the maximum capacity.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// Out of memory.
        /// </exception>
        public static StringBuilder AppendLine(this StringBuilder sb, string s0, string s1, string s2, string s3)
            => sb.Append(s0).Append(s1).Append(s2).AppendLine(s3);

        /// <summary>
        /// Appends the string representation of multiple specified Unicode characters and 
        /// string representation of specified object to this instance.
        /// </summary>
        /// <param name="sb">The <see cref="StringBuilder"/> instance.</param>
        /// <param name="p0">Concatenated to <c>p1</c> and <c>p2</c>.</param>
        /// <param name="p1">Concatenated to <c>p0</c> and <c>p2</c>.</param>
        /// <param name="p2">Concatenated to <c>p0</c> and <c>p1</c>.</param>
        /// <returns>A reference to <c>sb</c>.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Enlarging the value of this instance would exceed the maximum capacity.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// Out of memory.
        /// </exception>
        public static StringBuilder Append(this StringBuilder sb, string p0, string p1, string p2)
            => sb.Append(p0).Append(p1).Append(p2);

        /// <summary>
        /// Appends the string representation of multiple specified Unicode characters and 
        /// string representation of specified object to this instance.
        /// </summary>
        /// <param name="sb">The <see cref="StringBuilder"/> instance.</param>
        /// <param name="s0">Concatenated to <c>s1</c>, <c>s2</c>, and <c>s3</c>.</param>
        /// <param name="s1">Concatenated to <c>s0</c>, <c>s2</c>, and <c>s3</c>.</param>
        /// <param name="s2">Concatenated to <c>s0</c>, <c>s1</c>, and <c>s3</c>.</param>
        /// <param name="s3">Concatenated to <c>s0</c>, <c>s1</c>, and <c>s2</c>.</param>
        /// <returns>A reference to <c>sb</c>.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Enlarging the value of this instance would exceed the maximum capacity.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// Out of memory.
        /// </exception>
        public static StringBuilder Append(this StringBuilder sb, string s0, string s1, string s2, string s3)
            => sb.Append(s0).Append(s1).Append(s2).Append(s3);
    }
}
