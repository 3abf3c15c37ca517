/*
 * Wraps an integer row count that converts to and from int, tests as a bool and compares against
 * int.
 */
using System.Numerics;

namespace RenriVel.Storage.Data
{
	public readonly struct RowCount
	{
		public int Value { get; }

		public RowCount(int value) => Value = value;

		public static implicit operator RowCount(int value) => new RowCount(value);

		/// <summary>
		/// True only for a positive count; zero and negative values are false.
		/// </summary>
		public static implicit operator bool(RowCount count) => count.Value > 0;

		public static implicit operator int(RowCount count) => count.Value;

		public static bool operator >(RowCount left, int right) => left.Value > right;
		
		public static bool operator >=(RowCount left, int right) => left.Value >= right;
		
		public static bool operator <(RowCount left, int right) => left.Value < right;
		
		public static bool operator <=(RowCount left, int right) => left.Value <= right;
		
		public static bool operator ==(RowCount left, int right) => left.Value == right;
		
		public static bool operator !=(RowCount left, int right) => left.Value != right;

		/// <summary>
		/// Equal only to another RowCount with the same value; a boxed int is never equal.
		/// </summary>
		public override bool Equals(object? obj) => (obj is RowCount row) && this.Value == row.Value;

		public override int GetHashCode() => HashCode.Combine(this.Value);

		public override string ToString() => this.Value.ToString();
    }
}
