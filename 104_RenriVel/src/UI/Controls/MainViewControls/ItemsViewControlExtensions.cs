/*
 * Adds to any IItemsViewControl a flagged-state check that stops reading the selection early.
 */
using System;
using System.Collections.Generic;

using RenriVel.Storage.Application;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls.MainViewControls
{
  #region ItemsViewControlExtensions

  /// <summary>
  /// Provides extension methods for <see cref="IItemsViewControl"/>.
  /// </summary>
  internal static class ItemsViewControlExtensions
  {
    public static void GetFlaggedStateLimited<TItem>(this IItemsViewControl control, IEnumerable<TItem> selectedItems,
      Int32 limit, out Boolean hasFlagged, out Boolean hasUnflagged)
      where TItem : IFlaggedItem
    {
      // Both flags stay false for an empty or all-null sequence, because null items are skipped
      // and not counted.
      hasFlagged = hasUnflagged = false;
      var cnt = 0;

      foreach (var current in selectedItems)
      {
        if (current == null)
          continue;

        if (current.Flagged) hasFlagged = true;
        else hasUnflagged = true;
        if (hasFlagged && hasUnflagged)
        {//Sorry, we have items with different flagged state.
          break;
        }

        // After limit same-state items, the next item sets both flags true and stops the loop;
        // with limit 2, the third item ends it.
        if (cnt == limit)
        {//List has exceeded limit.
          hasFlagged = hasUnflagged = true;
          break;
        }
        else cnt++;
      }
    }
  }

  #endregion
}
