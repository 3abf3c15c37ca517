/*
 * Holds scratch types for the Spotlight code. SimpleScratch keeps one ulong per combination of
 * scratch type, account, item type and sub type. Load takes the value of the first matching row.
 * Save inserts a row when none exists; otherwise it updates the first row if the value changed and
 * removes any further matching rows, leaving one. UlongQuery is a FieldQuery over ulong values.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Mac.Spotlight;

public class UlongQuery(string name, ulong value, Storage.Query.QueryMatchType match) : Storage.Query.FieldQuery< ulong >(name,value,match)
{}

public class SimpleScratch : Scratch
{
  public ScratchType scratchType;
  public string accountId;
  public ItemType? itemType;
  public SubType? subType;
  public ulong value;
  List< IScratchPadItem > items;
  
  public override void Load(IScratchPad scratchPad)
  {
    items = scratchPad.Repository?.GetItems(scratchType, accountId, itemType, subType, 50);
    // With no matching rows, value keeps whatever it held before Load.
    if (items.Count == 0)
      return;
    value = items[0].UlongValue;
  }

  public override void Save(IScratchPad scratchPad)
  {
    if (items == null)
      items = new List<IScratchPadItem>();
    if (items.Count == 0)
    {
      // An Oid of 0 marks the item as not yet stored.
      ScratchPadItem scratchPadItem = new (0UL){ ScratchType = scratchType, UlongValue = value };
      if (subType.HasValue)
        scratchPadItem.SubType = subType.Value;
      if (accountId != null)
        scratchPadItem.AccountId = accountId;
      if (itemType.HasValue)
        scratchPadItem.ItemType = itemType.Value;
      items.Add(scratchPadItem);
      scratchPad.Repository?.Add(this, items);
    }
    else
    {
      if (items[0].UlongValue != value)
      {
        items[0].UlongValue = value;
        scratchPad.Repository?.Modify(this, items, ["ulongValue"]);
      }
      if (items.Count <= 1)
        return;
      List<IScratchPadItem> targetList = items.GetRange(1, items.Count - 1);
      items.RemoveRange(1, items.Count - 1);
      scratchPad.Repository?.Remove(this, targetList);
    }
  }
}

public class DeleteDomainsScratch : Scratch{public string[] IDs;}
