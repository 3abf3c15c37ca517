/*
 * Loads the Items scratch rows for one account, item type and sub type, and exposes their ulong
 * values as IDs in repository order. On save it deletes those same rows, but only once processed
 * is set.
 */
using System.Collections.Generic;

namespace RenriVel.Mac.Spotlight
{
  public class ItemsScratch : Scratch
  {
    public ulong[] IDs = [];
    public SubType subType;
    public string accountId;
    public ItemType itemType;
    public bool processed;
    List< IScratchPadItem > items;

    public override void Load(IScratchPad scratchPad)
    {
      items = scratchPad.Repository?.GetItems(ScratchType.Items, accountId, itemType, subType, 50);
      IDs = new ulong[items.Count];
      for (int i = 0; i < items.Count; i++)
        IDs[i] = items[i].UlongValue;
    }
    
    public override void Save(IScratchPad scratchPad)
    {
      if (!processed || items == null)
        return;
      scratchPad.Repository?.Remove(this, items);
    }
  }
}
