/*
 * Holds one keyboard shortcut: its group, key and settings key, a fixed default value, and a
 * current value that can change. It turns the active value into display text through
 * ShortcutManager and caches that text, rebuilding it only after Data changes. Shortcuts sort by
 * the order ShortcutManager gives their group, then by Name.
 */
using System;

namespace RenriVel.UI.Shortcuts;

public class Shortcut : IComparable<Shortcut>
{
    private readonly int defaultData;
    private int data;
    private readonly string group;
    private readonly string key;
    private readonly string settingsKey;
    /// <summary>
    /// Starts true so that the first read of SequenceString builds the text.
    /// </summary>
    private bool isDirty = true;
    private string cachedSequenceString = string.Empty;

    public int DefaultData
    {
        get { return defaultData; }
    }

    public int Data
    {
        get { return data; }
        set { data = value; isDirty = true; }
    }

    public string Group
    {
        get { return group; }
    }

    public string Key
    {
        get { return key; }
    }

    public string SequenceString
    {
        get
        {
            if (isDirty)
            {
                isDirty = false;
                var isValid = true;
                // A Data of -1 shows no sequence. Any other value of 0 or below falls back to
                // DefaultData, so Data 0 with DefaultData 65 asks ShortcutManager for the text of
                // 65.
                if (Data == -1)
                {
                    cachedSequenceString = string.Empty;
                }
                else
                {
                    cachedSequenceString = ShortcutManager.GetSequenceString(Data > 0 ? Data : DefaultData, out isValid);
                }
            }
            return cachedSequenceString;
        }
    }

    public string SettingsKey
    {
        get { return settingsKey; }
    }

    public string Name { get; set; } = string.Empty;
    public string GroupName { get; set; } = string.Empty;
    public string GroupNameInvariant { get; set; } = string.Empty;

    public Shortcut(string group, string key, string settingsKey, int defaultData)
    {
        this.group = group;
        this.key = key;
        this.settingsKey = settingsKey;
        this.defaultData = defaultData;
    }

    public int Order
    {
        get { return ShortcutManager.GetShortcutOrder(Group); }
    }

    public override string ToString()
    {
        return string.Format("{0} : [{1}]", Name, SequenceString);
    }

    public int CompareTo(Shortcut other)
    {
        // A null other sorts before this shortcut.
        if (other == null)
        {
            return 1;
        }

        // When both groups have the same order, Name decides, compared with the current culture's
        // rules.
        if (Order == other.Order)
        {
            return string.Compare(Name, other.Name);
        }
        else
        {
            return Order - other.Order;
        }
    }
}
