/*
 * Defines a category as the repository stores and returns it, with writable fields and two
 * read-only color checks derived from them.
 */
namespace RenriVel.Storage.Category.Data;

using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

public interface ICategoryRepositoryItem : IRepositoryItem
{
  CategoryObjectFlags Flags { get; set; }
  ulong SynchronizationFlags { get; set; }
  string? UniqueId { get; set; }
  string Name { get; set; }
  int Color { get; set; }
  int Priority { get; set; }
  int Shortcut { get; set; }

  bool WithoutColor { get; }
  bool HasColor { get; }
}
