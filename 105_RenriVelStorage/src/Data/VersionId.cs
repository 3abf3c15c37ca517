using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Some repositories may have a primary key that is a string (e.g. server settings)
    /// or a long (e.g. folders). Some places work on a general basis like attachment
    /// repositories which have both, so this class is used for interoperability.
    /// </summary>
    public sealed class VersionId : IEquatable<VersionId>
	{
		private readonly object _value;

		/// <summary>
		/// Null strings are rejected so that Value and ToString never see null.
		/// </summary>
		public VersionId(string value) => _value = value ?? throw new ArgumentNullException(nameof(value));

		public VersionId(long value) => _value = value;

		public object Value => this._value;

		public bool IsString => this._value is string;

		public bool IsLong => this._value is long;

		public string StringValue => (string)_value;

		public long LongValue => (long)_value;

		[return: NotNullIfNotNull(nameof(value))]
		public static implicit operator VersionId?(string? value) => value == null ? null : new(value);

		public static implicit operator VersionId(long value) => new(value);

        [return: NotNullIfNotNull(nameof(id))]
		public static implicit operator string?(VersionId? id) => id?.StringValue;

		[return: NotNullIfNotNull(nameof(id))]
		public static implicit operator long?(VersionId? id) => id?.LongValue;

        /// <summary>
        /// Throws when the id holds a string, because LongValue casts unconditionally.
        /// </summary>
        public static implicit operator long(VersionId id) => id.LongValue;

		/// <summary>
		/// A string id and a long id never compare equal, even for "5" and 5, since object.Equals
		/// checks the boxed type.
		/// </summary>
		public bool Equals(VersionId? other) => (other is not null) && this._value.Equals(other._value);

		public override bool Equals(object? obj) => (obj is VersionId id) && Equals(id);

		public override int GetHashCode() => this._value.GetHashCode();

		public override string ToString() => this._value.ToString()!;

		/// <summary>
		/// Two null ids are equal; a null and a non-null id are not.
		/// </summary>
		public static bool operator ==(VersionId? left, VersionId? right) => (left is null) ? (right is null) : left.Equals(right);

		public static bool operator !=(VersionId? left, VersionId? right) => !(left == right);
    }
}
