/*
 * Holds one category in memory: its oid, optional unique id, flags, name, color, priority and
 * shortcut. Every constructor chains to the primary one. An oid of 0 is used for an item not yet
 * given a key.
 */
namespace RenriVel.Storage.Category.Data;

using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using Microsoft.Data.Sqlite;

public class CategoryRepositoryItem(ulong oid, string? uniqueId, CategoryObjectFlags flags,
    string name, int color, int priority, int shortcut)
    : RepositoryItem(oid), ICategoryRepositoryItem
{
  public CategoryRepositoryItem(ulong oid, CategoryObjectFlags flags, string name, int color,
      int priority, int shortcut)
      : this(oid, null, flags, name, color, priority, shortcut)
  {
  }

  /// <summary>
  /// Builds an item with oid 0 and no unique id.
  /// </summary>
  public CategoryRepositoryItem(CategoryObjectFlags flags, string name, int color, int priority,
      int shortcut)
      : this(0, flags, name, color, priority, shortcut)
  {
  }

  /// <summary>
  /// Copies the six stored values under a new oid. SynchronizationFlags is not copied and starts at
  /// 0.
  /// </summary>
  public CategoryRepositoryItem(ulong oid, ICategoryRepositoryItem item) : this(oid, item.UniqueId,
      item.Flags, item.Name, item.Color, item.Priority, item.Shortcut)
  {
  }

  public CategoryObjectFlags Flags { get; set; } = flags;
  /// <summary>
  /// WithoutColor and HasColor both read the WithoutColor flag, so one is always the negation of
  /// the other.
  /// </summary>
  public bool WithoutColor => Flags.HasFlag(CategoryObjectFlags.WithoutColor);
  public bool HasColor => !Flags.HasFlag(CategoryObjectFlags.WithoutColor);
  public ulong SynchronizationFlags { get; set; }
  public string? UniqueId { get; set; } = uniqueId;
  public string Name { get; set; } = name;
  public int Color { get; set; } = color;
  public int Priority { get; set; } = priority;
  public int Shortcut { get; set; } = shortcut;

  /// <summary>
  /// The copy gets oid 0, so storing it creates a new row instead of pointing at this one.
  /// </summary>
  public override IRepositoryItem Copy()
  {
    return new CategoryRepositoryItem(0, this);
  }

  public override string ToString() => Name;
}
