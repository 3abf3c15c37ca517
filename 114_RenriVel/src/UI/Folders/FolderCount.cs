/*
 * Holds an immutable folder count with its kind and turns it into display text. A count of zero or
 * less, or kind None, shows as an empty string, and Recent counts gain a plus sign.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.Folders;

public class FolderCount : IEquatable<FolderCount>
{
	/// <summary>
	/// Sentinel of -1 with kind None, so HasValue is false and it prints as empty.
	/// </summary>
	public static FolderCount None { get; } = new FolderCount(-1, FolderCountKind.None);

	public int Count { get; }

	public FolderCountKind Kind { get; }

	public FolderCount(int count, FolderCountKind kind)
	{
		Count = count;
		Kind = kind;
	}

	public bool HasValue => Count > 0 && Kind != FolderCountKind.None;

	public static FolderCount All(int count) => new FolderCount(count, FolderCountKind.All);

	public static FolderCount Unread(int count) => new FolderCount(count, FolderCountKind.Unread);

	public static FolderCount Recent(int count) => new FolderCount(count, FolderCountKind.Recent);

	public override string ToString()
	{
		// Example: Recent(3) prints "+3", while All(3) prints "3".
		return HasValue
			? (Kind == FolderCountKind.Recent
				? Count.ToString("+0")
				: Count.ToString())
			: string.Empty;
	}

	public override bool Equals(object obj) => Equals(obj as FolderCount);

	public bool Equals(FolderCount other) => other is not null && Count == other.Count && Kind == other.Kind;

	public override int GetHashCode() => HashCode.Combine(Count, Kind);

	/// <summary>
	/// Yields only Count, so None converts to -1; a null argument throws.
	/// </summary>
	public static implicit operator int(FolderCount fc) => fc.Count;

	/// <summary>
	/// The default comparer handles nulls before calling Equals, so two nulls compare equal.
	/// </summary>
	public static bool operator ==(FolderCount left, FolderCount right) => EqualityComparer<FolderCount>.Default.Equals(left, right);

	public static bool operator !=(FolderCount left, FolderCount right) => !(left == right);
}
