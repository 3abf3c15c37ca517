/*
 * Queries match the flags column against category flags, a type shifted left sixteen bits, or the
 * shortcut column.
 */
namespace RenriVel.Storage.Category.Query;

using RenriVel.Storage.Query;

#pragma warning disable CS9107

public class CategoryFlagsQuery(CategoryObjectFlags value) : FlagsQuery("flags", (ulong) value);

public class CategoryTypeQuery(ulong type) : FlagsQuery(type << 16);

public class ShortcutQuery(int key) : FieldQuery<ulong>("shortcut", (ulong) key);
