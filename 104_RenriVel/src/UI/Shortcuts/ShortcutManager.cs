using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;

namespace RenriVel.UI.Shortcuts;

/// <summary>
/// The user's keyboard shortcuts. A group is the full type name of a window; its shortcuts are the
/// logical ones of CustomShortcutList and the menu items named in the Shortcuts resources (key
/// "menuItem_X.ShortcutKeys"). A custom binding is kept in the settings under the shortcut's
/// SettingsKey: no value means the default, -1 means no key, a positive value is the Keys value.
/// </summary>
public static class ShortcutManager
{
    private const string MenuItemKeySuffix = ".ShortcutKeys";
    private const string SettingsKeyPrefix = "Shortcuts.";

    private static readonly KeysConverter keysConverter = new KeysConverter();

    public static event EventHandler<ShortcutsChangedEventArgs> ShortcutsChanged;

    /// <summary>
    /// All shortcuts of every group, as new instances with the stored custom data.
    /// </summary>
    public static BindableList<Shortcut> GetAllShortcuts()
    {
        var shortcuts = new BindableList<Shortcut>();
        foreach (var group in CustomShortcutList.GroupOrder.Keys)
        {
            foreach (var shortcut in GetShortcuts(group))
                shortcuts.Add(shortcut);
        }
        return shortcuts;
    }

    /// <summary>
    /// The shortcuts that have a custom binding stored (a key of their own or no key).
    /// </summary>
    public static List<Shortcut> GetModifiedShortcuts()
    {
        return GetAllShortcuts().Where(s => s.Data != 0).ToList();
    }

    public static int GetShortcutOrder(string group)
    {
        // Groups without an order come after the ordered ones.
        return CustomShortcutList.GroupOrder.TryGetValue(group, out var order) ? order : CustomShortcutList.GroupOrder.Count + 1;
    }

    public static void SaveShortcutData(Shortcut shortcut)
    {
        Program.Settings.SetValue(shortcut.SettingsKey, shortcut.Data);
    }

    /// <summary>
    /// Removes the stored binding, so the shortcut uses its default again.
    /// </summary>
    public static void ResetShortcutData(Shortcut shortcut)
    {
        Program.Settings.DeleteValue(shortcut.SettingsKey);
    }

    public static void OnShortcutsChanged(IEnumerable<Shortcut> shortcutsChanged)
    {
        ShortcutsChanged?.Invoke(null, new ShortcutsChangedEventArgs(shortcutsChanged));
    }

    /// <summary>
    /// The keys of a logical shortcut of the window type: the custom binding, (Keys)(-1) when the
    /// user removed its key, else the default of CustomShortcutList (Keys.None when it has none).
    /// </summary>
    public static Keys GetCustomShortcut(Type formType, string key)
    {
        int data = Program.Settings.GetValue(GetSettingsKey(formType.FullName, key), 0);
        if (data > 0 || data == -1)
            return (Keys)data;

        return CustomShortcutList.CustomShortcuts.TryGetValue(formType.FullName, out var defaults) && defaults.TryGetValue(key, out var keys)
            ? keys
            : Keys.None;
    }

    /// <summary>
    /// Gives the menu items of a new window the custom keys stored for its group.
    /// </summary>
    public static void ChangeShortcutsForForm(Form form)
    {
        ApplyShortcuts(form, GetShortcuts(form.GetType().FullName).Where(s => s.Data != 0));
    }

    /// <summary>
    /// Sets the keys of the window's menu items named by the shortcuts of its group; the other
    /// shortcuts are left to the window.
    /// </summary>
    public static void ApplyShortcuts(Form form, IEnumerable<Shortcut> shortcuts)
    {
        var formType = form.GetType();
        foreach (var shortcut in shortcuts)
        {
            if (shortcut.Group != formType.FullName || !shortcut.Key.EndsWith(MenuItemKeySuffix, StringComparison.Ordinal))
                continue;

            var field = formType.GetField(shortcut.Key.Substring(0, shortcut.Key.Length - MenuItemKeySuffix.Length),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field?.GetValue(form) is ToolStripMenuItem menuItem)
                menuItem.ShortcutKeys = GetEffectiveKeys(shortcut);
        }
    }

    /// <summary>
    /// Whether <paramref name="keyData"/> is the menu item's shortcut: its custom binding when one
    /// is stored, else the keys the item has.
    /// </summary>
    public static bool IsValidMenuShortcut(Type formType, ToolStripMenuItem menuItem, Keys keyData)
    {
        if (keyData == Keys.None)
            return false;

        int data = Program.Settings.GetValue(GetSettingsKey(formType.FullName, menuItem.Name + MenuItemKeySuffix), 0);
        Keys keys = data == -1 ? Keys.None : data > 0 ? (Keys)data : menuItem.ShortcutKeys;
        return keys == keyData;
    }

    /// <summary>
    /// Clicks the first enabled item, the given one or one below it at any depth, whose shortcut
    /// is <paramref name="keyData"/>.
    /// </summary>
    public static bool FindAndClickOnMenuItemWithShortcut(ToolStripMenuItem item, Keys keyData)
    {
        if (keyData == Keys.None || !item.Enabled)
            return false;

        if (item.ShortcutKeys == keyData)
        {
            item.PerformClick();
            return true;
        }

        return FindAndClickOnMenuItemWithShortcut(item.DropDownItems, keyData);
    }

    public static bool FindAndClickOnMenuItemWithShortcut(ToolStripDropDown dropDown, Keys keyData)
    {
        return FindAndClickOnMenuItemWithShortcut(dropDown.Items, keyData);
    }

    private static bool FindAndClickOnMenuItemWithShortcut(ToolStripItemCollection items, Keys keyData)
    {
        foreach (var menuItem in items.OfType<ToolStripMenuItem>())
        {
            if (FindAndClickOnMenuItemWithShortcut(menuItem, keyData))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The text of a key combination, e.g. "Ctrl+Shift+M". <paramref name="isValid"/> tells
    /// whether the combination can be a shortcut: a key that is not only a modifier, that a menu
    /// item accepts and that is not one of the editing keys (copy, cut, paste, undo, redo, select
    /// all, close window).
    /// </summary>
    public static string GetSequenceString(int data, out bool isValid)
    {
        var keys = (Keys)data;
        if (data <= 0)
        {
            isValid = false;
            return string.Empty;
        }

        isValid = ToolStripManager.IsValidShortcut(keys) &&
                  !(keys.IsCopy() || keys.IsCut() || keys.IsPaste() || keys.IsUndo() || keys.IsRedo() || keys.IsSelectAll() || keys.IsCloseWindow());

        return keysConverter.ConvertToString(keys) ?? string.Empty;
    }

    private static IEnumerable<Shortcut> GetShortcuts(string group)
    {
        var resources = global::RenriVel.Resources.UI.Shortcuts.ResourceManager;
        var groupResourceName = group.Replace('.', '_');
        var groupName = resources.GetString(groupResourceName) ?? group;
        var groupNameInvariant = resources.GetString(groupResourceName, CultureInfo.InvariantCulture) ?? group;

        var shortcuts = new List<Shortcut>();

        void add(string key, int defaultData, string name)
        {
            var settingsKey = GetSettingsKey(group, key);
            shortcuts.Add(new Shortcut(group, key, settingsKey, defaultData)
            {
                Data = Program.Settings.GetValue(settingsKey, 0),
                Name = name ?? key,
                GroupName = groupName,
                GroupNameInvariant = groupNameInvariant
            });
        }

        if (CustomShortcutList.CustomShortcuts.TryGetValue(group, out var logicalShortcuts))
        {
            foreach (var logicalShortcut in logicalShortcuts)
                add(logicalShortcut.Key, (int)logicalShortcut.Value, resources.GetString(groupResourceName + "_" + logicalShortcut.Key));
        }

        // The menu items that can be bound are those the resources give a name; their default is
        // the key the window's own resources give the item.
        var formType = typeof(ShortcutManager).Assembly.GetType(group);
        if (formType != null)
        {
            var formResources = new ComponentResourceManager(formType);
            foreach (var field in formType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!typeof(ToolStripMenuItem).IsAssignableFrom(field.FieldType))
                    continue;

                var key = field.Name + MenuItemKeySuffix;
                var name = resources.GetString((group + "." + key).Replace('.', '_'));
                if (name == null)
                    continue;

                add(key, (int)GetDefaultMenuItemKeys(formResources, key), name);
            }
        }

        return shortcuts;
    }

    private static Keys GetDefaultMenuItemKeys(ComponentResourceManager formResources, string key)
    {
        try
        {
            return formResources.GetObject(key) is Keys keys ? keys : Keys.None;
        }
        catch (MissingManifestResourceException)
        {
            // A window without resources of its own has no default keys.
            return Keys.None;
        }
    }

    private static Keys GetEffectiveKeys(Shortcut shortcut)
    {
        if (shortcut.Data == -1)
            return Keys.None;
        return (Keys)(shortcut.Data > 0 ? shortcut.Data : shortcut.DefaultData);
    }

    private static string GetSettingsKey(string group, string key)
    {
        return SettingsKeyPrefix + group + "." + key;
    }
}
