namespace RenriVel.Storage.Category;

/// <summary>
/// Which category names the user sees.
/// </summary>
public static class CategoryUtils
{
  /// <summary>
  /// Category names the application keeps for itself start with a backslash (the global folders'
  /// "\Snoozed", "\WatchForReply" and "\Pinned", or a server's system keywords such as "\Flagged")
  /// and are not shown; neither is an empty name.
  /// </summary>
  public static bool IsCategoryVisibleInUI(string name) => !string.IsNullOrEmpty(name) && name[0] != '\\';
}
