using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Keyboard shortcut tests shared by the forms and controls. The shortcut modifier (the
    /// "disjoint" modifier, Command on a Mac) is Control here.
    /// </summary>
    public static class KeysExtensions
    {
        /// <summary>
        /// The modifier the shortcuts are made with.
        /// </summary>
        public const Keys DisjointModifier = Keys.Control;

        /// <summary>
        /// The key without its modifiers.
        /// </summary>
        public static Keys Code(this Keys keys)
        {
            return keys & Keys.KeyCode;
        }

        /// <summary>
        /// The modifiers without the key.
        /// </summary>
        public static Keys Modifiers(this Keys keys)
        {
            return keys & Keys.Modifiers;
        }

        /// <summary>
        /// The keys as the Windows keyboard gives them; the other keyboards' forms (a Mac's
        /// Backspace used as Delete) are only told apart on those systems, so here they stay as
        /// they are.
        /// </summary>
        public static Keys Compat(this Keys keys)
        {
            return keys;
        }

        /// <summary>
        /// Whether the modifiers are exactly the shortcut modifier.
        /// </summary>
        public static bool IsDisjointModifier(this Keys modifiers)
        {
            return modifiers.Modifiers() == DisjointModifier;
        }

        /// <summary>
        /// Whether the shortcut modifier is held, with or without others.
        /// </summary>
        public static bool HasDisjointModifier(this Keys keys)
        {
            return (keys & DisjointModifier) == DisjointModifier;
        }

        /// <summary>
        /// Whether the shortcut modifier is held without Alt (Control+Alt types characters on some
        /// keyboards), with or without Shift.
        /// </summary>
        public static bool HasDisjointWithoutAltModifier(this Keys keys)
        {
            return keys.HasDisjointModifier() && (keys & Keys.Alt) != Keys.Alt;
        }

        /// <summary>
        /// Whether no modifier other than Shift is held, so the key types a character or moves in
        /// a text box rather than being a shortcut.
        /// </summary>
        public static bool IsPlain(this Keys keys)
        {
            return (keys.Modifiers() & ~Keys.Shift) == Keys.None;
        }

        /// <summary>
        /// Whether the control takes plain keys as text: a text box, an editable combo box or an
        /// up-down box that is not read-only.
        /// </summary>
        public static bool IsEditableEx(this Control control)
        {
            return control switch
            {
                TextBoxBase textBox => !textBox.ReadOnly,
                ComboBox comboBox => comboBox.DropDownStyle != ComboBoxStyle.DropDownList,
                UpDownBase upDown => !upDown.ReadOnly,
                _ => false,
            };
        }

        /// <summary>
        /// Whether the modifiers held while dropping make it a copy instead of a move.
        /// </summary>
        public static bool IsDragDropCopyModifier(this Keys modifiers)
        {
            return modifiers.HasDisjointModifier();
        }

        private static bool isShortcut(Keys keys, Keys code)
        {
            return keys.Code() == code && keys.Modifiers() == DisjointModifier;
        }

        public static bool IsCopy(this Keys keys)
        {
            return isShortcut(keys, Keys.C) || keys == (DisjointModifier | Keys.Insert);
        }

        public static bool IsCut(this Keys keys)
        {
            return isShortcut(keys, Keys.X) || keys == (Keys.Shift | Keys.Delete);
        }

        public static bool IsPaste(this Keys keys)
        {
            return isShortcut(keys, Keys.V) || keys == (Keys.Shift | Keys.Insert);
        }

        /// <summary>
        /// Paste as plain text: the paste shortcut with Shift.
        /// </summary>
        public static bool IsPastePlain(this Keys keys)
        {
            return keys == (DisjointModifier | Keys.Shift | Keys.V);
        }

        public static bool IsUndo(this Keys keys)
        {
            return isShortcut(keys, Keys.Z);
        }

        public static bool IsRedo(this Keys keys)
        {
            return isShortcut(keys, Keys.Y) || keys == (DisjointModifier | Keys.Shift | Keys.Z);
        }

        public static bool IsSelectAll(this Keys keys)
        {
            return isShortcut(keys, Keys.A);
        }

        /// <summary>
        /// Closes the window: the shortcut modifier with W, or with F4.
        /// </summary>
        public static bool IsCloseWindow(this Keys keys)
        {
            return isShortcut(keys, Keys.W) || isShortcut(keys, Keys.F4);
        }
    }
}
