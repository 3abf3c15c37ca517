/*
 * Shows a vertical strip of clickable letter rows for one alphabet, led by a "123" row, and raises
 * ItemClicked with the first character of the clicked row. Each layout pass runs RefreshItemHeight
 * to pick a row height and RecalculateItems to rebuild the row labels. When the space below the
 * script button cannot hold one row per letter, RecalculateItems merges neighbouring letters into
 * two- or three-letter rows. The script is picked from a context menu on that button: ChangeScript
 * swaps currentScript, lays the control out again, updates the menu check marks and stores the
 * script name in Program.Settings, and OnLoad restores that stored name. The paint and mouse
 * handlers share itemHeight, Padding.Top and hoveredItemIndex to map between pixels and rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Utils;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls;

/// <summary>
/// Paints all of its rows itself; its only child control is the script-change button added in
/// InitializeComponent.
/// </summary>
public class ControlLetterSelector : NonFlickeringUserControl
{
    /// <summary>
    /// Current row height in pixels, used by OnPaint to place rows and by the mouse handlers to
    /// turn a Y coordinate into a row index.
    /// </summary>
    private float itemHeight = 18;

    /// <summary>
    /// Minimum row height in unscaled units, as set through MinItemHeight.
    /// </summary>
    private float minItemHeight = 18;

    /// <summary>
    /// minItemHeight after ScaleUtils.Scale for this control. RefreshItemHeight uses it as a lower
    /// bound, and RecalculateItems uses it to count how many rows fit.
    /// </summary>
    private float minItemHeightScaled = 18;

    private Color hoverColor = Color.LightGray;

    /// <summary>
    /// Transparent means hovered rows keep ForeColor for their text (see OnPaint).
    /// </summary>
    private Color hoverForeColor = Color.Transparent;

    /// <summary>
    /// Colour of the one-pixel line drawn down the right edge.
    /// </summary>
    private Color borderColor = Color.Transparent;

    private bool stretchVertically = true;

    /// <summary>
    /// Index into itemNames of the row under the mouse, or -1 for none.
    /// </summary>
    private int hoveredItemIndex = -1;

    /// <summary>
    /// Row labels in display order. Index 0 is always "123", and the rest cover the script's
    /// letters in order.
    /// </summary>
    private List<string> itemNames;

    /// <summary>
    /// The script on show. It starts as Latin until OnLoad restores the saved one.
    /// </summary>
    private Script currentScript = Script.Latin;

    private IContainer components;
    private ControlToolStrip.ControlToolStripButton stripButton_changeScript;
    private ContextMenuStripEx contextMenuStrip_Scripts;
    private ToolStripMenuItemEx latinToolStripMenuItem;
    private ToolStripMenuItemEx cyrillicToolStripMenuItem;
    private ToolStripMenuItemEx arabicToolStripMenuItem;
    private ToolStripMenuItemEx thaiToolStripMenuItem;
    private ToolStripMenuItemEx vietnameseToolStripMenuItem;
    private ToolStripMenuItemEx greekToolStripMenuItem;

    /// <summary>
    /// The DefaultValue attributes tell the designer which value counts as unchanged; each setter
    /// repaints so the new colour shows at once.
    /// </summary>
    [DefaultValue(typeof(Color), "LightGray")]
    public Color HoverColor
    {
        get { return hoverColor; }
        set
        {
            hoverColor = value;
            Invalidate();
        }
    }

    [DefaultValue(typeof(Color), "Transparent")]
    public Color HoverForeColor
    {
        get { return hoverForeColor; }
        set
        {
            hoverForeColor = value;
            Invalidate();
        }
    }

    [DefaultValue(typeof(Color), "Transparent")]
    public Color BorderColor
    {
        get { return borderColor; }
        set
        {
            borderColor = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Setting this rescales the value for the control's DPI before RefreshItemHeight uses it as
    /// the lower bound.
    /// </summary>
    [DefaultValue(18.0)]
    public float MinItemHeight
    {
        get { return minItemHeight; }
        set
        {
            minItemHeight = value;
            minItemHeightScaled = ScaleUtils.Scale(this, minItemHeight);
            RefreshItemHeight();
            Invalidate();
        }
    }

    /// <summary>
    /// When true, rows grow to share the visible space among LetterCount + 1 rows; when false, they
    /// stay at the scaled minimum.
    /// </summary>
    [DefaultValue(true)]
    public bool StretchVertically
    {
        get { return stretchVertically; }
        set
        {
            stretchVertically = value;
            RefreshItemHeight();
        }
    }

    /// <summary>
    /// Raised on a click inside a row and carries that row's first character, so a merged row such
    /// as "ab" reports 'a' and the "123" row reports '1'.
    /// </summary>
    public event EventHandler<LetterSelectorEventArgs> ItemClicked;

    public ControlLetterSelector()
    {
        // itemNames must exist before InitializeComponent runs, because its closing PerformLayout
        // reaches OnLayout and RecalculateItems, which clears this list.
        itemNames = new List<string>();
        InitializeComponent();
        // UserPaint and double buffering let OnPaint draw every row, and ResizeRedraw repaints on
        // each resize, since row height and grouping depend on Height.
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        stripButton_changeScript.ImageList = MultiResImageResources.TimeZone;
        if (!UIUtils.DesignMode)
        {
            // The tags link each menu item to a static Script instance, and ChangeScript, OnLoad
            // and the menu handler all read them. In design mode they stay unset, so menu clicks
            // do nothing there.
            itemHeight = minItemHeightScaled = ScaleUtils.Scale(this, minItemHeight);
            latinToolStripMenuItem.Tag = Script.Latin;
            arabicToolStripMenuItem.Tag = Script.Arabic;
            cyrillicToolStripMenuItem.Tag = Script.Cyrillic;
            thaiToolStripMenuItem.Tag = Script.Thai;
            vietnameseToolStripMenuItem.Tag = Script.Vietnamese;
            greekToolStripMenuItem.Tag = Script.Greek;
        }
    }

    /// <summary>
    /// Makes script the shown alphabet. PerformLayout runs OnLayout, so the row height and labels
    /// are rebuilt for the new letter count before Invalidate repaints.
    /// </summary>
    private void ChangeScript(Script script)
    {
        currentScript = script;
        PerformLayout();
        Invalidate();
        foreach (ToolStripMenuItem item in contextMenuStrip_Scripts.Items)
        {
            // Tag is typed object, so this compares references; it matches because each menu item
            // holds one of the static Script instances.
            item.Checked = item.Tag == script;
        }

        // Only the name is stored; OnLoad maps it back to a Script by comparing it with the Name
        // of each menu item's tag.
        Program.Settings.SetLetterSelectorScript(script.Name);
    }

    /// <summary>
    /// Rebuilds itemNames so the rows fit the visible space. numLetters counts the "123" row plus
    /// one per letter, maxItems is how many minimum-height rows fit, and the shortfall sets how
    /// many pairs, and if needed triples, may be formed. Example: Latin has 26 letters, so 27 rows
    /// are wanted; with 360 px visible and an 18 px minimum, maxItems is 20 and numDoubleLetter is
    /// min(20, 7) = 7, so no triples.
    /// </summary>
    private void RecalculateItems()
    {
        itemNames.Clear();
        itemNames.Add("123");
        int numLetters = currentScript.LetterCount + 1;
        int maxItems = Math.Min(numLetters, (int)(GetVisibleSpace() / minItemHeightScaled));
        int numDoubleLetter = Math.Min(maxItems, numLetters - maxItems);
        int numTripleLetters = 0;
        // Triples are allowed only when pairs alone cannot close the gap and the pair count is at
        // most half of numLetters. numTripleLetters is then one more than the remaining shortfall.
        if (maxItems + numDoubleLetter < numLetters && numDoubleLetter <= numLetters / 2)
        {
            numTripleLetters = numLetters + 1 - (maxItems + numDoubleLetter);
        }

        // These thresholds are compared with each letter's priority. A letter starts a pair or
        // triple when its priority is at or below the matching threshold, and each merge raises
        // the thresholds so later letters qualify more easily.
        int slotsForDouble = numDoubleLetter;
        int slotsForTriple = numTripleLetters;
        int itemIndexStart = 0;
        int index = 0;
        // Walks the script's letters from index 0 to LetterCount - 1; the "123" row is not part of
        // the walk. Continuing the example, with slotsForDouble starting at 7 the Latin rows
        // become ab, cd, ef, gh, ij, k, l, m, n, op, q, r, s, t, uv, w, x, y, z, which with "123"
        // makes 20 rows.
        while (itemIndexStart < numLetters - 1)
        {
            string item;
            // Every table's triple priorities are at least 1, so when slotsForTriple is 0 no
            // triple is formed. The index check keeps itemIndexStart + 2 inside the list.
            if (currentScript[itemIndexStart].Priority.TriplePriority <= slotsForTriple &&
                    itemIndexStart < currentScript.LetterCount - 2)
            {
                item = $"{currentScript[itemIndexStart].Char}{currentScript[itemIndexStart + 1].Char}{currentScript[itemIndexStart + 2].Char}";
                itemIndexStart += 3;
                slotsForDouble += 2;
                slotsForTriple += 2;
            }
            else if (currentScript[itemIndexStart].Priority.DoublePriority <= slotsForDouble &&
                    itemIndexStart < currentScript.LetterCount - 1)
            {
                // In the pair branch, the index check keeps itemIndexStart + 1 in range, and each
                // pair adds one to slotsForDouble.
                item = $"{currentScript[itemIndexStart].Char}{currentScript[itemIndexStart + 1].Char}";
                itemIndexStart += 2;
                slotsForDouble++;
            }
            else
            {
                // A letter that meets neither threshold gets a row of its own, and so does the
                // last letter, since neither index check passes for it.
                item = $"{currentScript[itemIndexStart].Char}";
                itemIndexStart++;
            }

            itemNames.Add(item);
            index++;
        }
    }

    /// <summary>
    /// Picks the row height. With stretching, it is the visible space divided by one row per letter
    /// plus the "123" row, but never below the scaled minimum. Example: 540 px visible for Latin
    /// gives 540 / 27 = 20; 400 px gives about 14.8, so the minimum is used instead.
    /// </summary>
    private void RefreshItemHeight()
    {
        if (stretchVertically)
        {
            float newHeight = GetVisibleSpace() / (currentScript.LetterCount + 1f);
            if (newHeight >= minItemHeightScaled)
            {
                itemHeight = newHeight;
                return;
            }

            itemHeight = minItemHeightScaled;
        }
        else
        {
            itemHeight = minItemHeightScaled;
        }
    }

    /// <summary>
    /// The height left for rows: the control's height less the script button's height, the button's
    /// top margin and the top padding.
    /// </summary>
    private int GetVisibleSpace()
    {
        return Height - stripButton_changeScript.Height - Padding.Top
            - stripButton_changeScript.Margin.Top;
    }

    /// <summary>
    /// One letter of a script, plus the priorities that RecalculateItems compares with its running
    /// thresholds.
    /// </summary>
    public struct LetterRecord
    {
        public readonly char Char;

        public readonly LetterPriority Priority;

        public LetterRecord(char ch, LetterPriority priority)
        {
            Char = ch;
            Priority = priority;
        }
    }

    /// <summary>
    /// A lower value lets a letter start a pair or triple sooner in RecalculateItems. The value is
    /// compared with a running threshold and is not used as an index.
    /// </summary>
    public struct LetterPriority
    {
        public readonly int DoublePriority;

        public readonly int TriplePriority;

        public LetterPriority(int doublePriority, int triplePriority)
        {
            DoublePriority = doublePriority;
            TriplePriority = triplePriority;
        }
    }

    /// <summary>
    /// An ordered letter list whose order is the row order. ChangeScript persists the Name, and
    /// OnLoad matches instances by it.
    /// </summary>
    public class Script
    {
        private List<LetterRecord> letters;

        public Script(string name, List<LetterRecord> letters)
        {
            Name = name;
            this.letters = letters;
        }

        public string Name { get; private set; }

        public LetterRecord this[int i] => letters[i];

        /// <summary>
        /// ToArray returns a copy, so callers cannot change the underlying list through it.
        /// </summary>
        public IEnumerable<LetterRecord> Letters => letters.ToArray();

        public int LetterCount => letters.Count;

        /// <summary>
        /// Latin uses uneven priorities, for example 'u' has DoublePriority 1 and 'e' has
        /// TriplePriority 1, so those letters merge first. The later tables number their priorities
        /// in letter order, so earlier letters merge first.
        /// </summary>
        public static Script Latin = new Script("Latin", new List<LetterRecord>() {
            new LetterRecord('a', new LetterPriority(5, 3)),
            new LetterRecord('b', new LetterPriority(6, 5)),
            new LetterRecord('c', new LetterPriority(4, 6)),
            new LetterRecord('d', new LetterPriority(7, 4)),
            new LetterRecord('e', new LetterPriority(8, 1)),
            new LetterRecord('f', new LetterPriority(9, 7)),
            new LetterRecord('g', new LetterPriority(10, 8)),
            new LetterRecord('h', new LetterPriority(11, 9)),
            new LetterRecord('i', new LetterPriority(3, 10)),
            new LetterRecord('j', new LetterPriority(12, 11)),
            new LetterRecord('k', new LetterPriority(13, 12)),
            new LetterRecord('l', new LetterPriority(14, 13)),
            new LetterRecord('m', new LetterPriority(15, 14)),
            new LetterRecord('n', new LetterPriority(16, 15)),
            new LetterRecord('o', new LetterPriority(2, 16)),
            new LetterRecord('p', new LetterPriority(17, 2)),
            new LetterRecord('q', new LetterPriority(18, 17)),
            new LetterRecord('r', new LetterPriority(19, 18)),
            new LetterRecord('s', new LetterPriority(20, 19)),
            new LetterRecord('t', new LetterPriority(21, 20)),
            new LetterRecord('u', new LetterPriority(1, 21)),
            new LetterRecord('v', new LetterPriority(22, 22)),
            new LetterRecord('w', new LetterPriority(23, 23)),
            new LetterRecord('x', new LetterPriority(24, 24)),
            new LetterRecord('y', new LetterPriority(25, 25)),
            new LetterRecord('z', new LetterPriority(26, 26)),
        });

        public static Script Cyrillic = new Script("Cyrillic", new List<LetterRecord>() {
            new LetterRecord('а', new LetterPriority(1, 1)),
            new LetterRecord('б', new LetterPriority(2, 2)),
            new LetterRecord('в', new LetterPriority(3, 3)),
            new LetterRecord('г', new LetterPriority(4, 4)),
            new LetterRecord('д', new LetterPriority(5, 5)),
            new LetterRecord('е', new LetterPriority(6, 6)),
            new LetterRecord('ё', new LetterPriority(7, 7)),
            new LetterRecord('ж', new LetterPriority(8, 8)),
            new LetterRecord('з', new LetterPriority(9, 9)),
            new LetterRecord('и', new LetterPriority(10, 10)),
            new LetterRecord('й', new LetterPriority(11, 11)),
            new LetterRecord('к', new LetterPriority(12, 12)),
            new LetterRecord('л', new LetterPriority(13, 13)),
            new LetterRecord('м', new LetterPriority(14, 14)),
            new LetterRecord('н', new LetterPriority(15, 15)),
            new LetterRecord('о', new LetterPriority(16, 16)),
            new LetterRecord('п', new LetterPriority(17, 17)),
            new LetterRecord('р', new LetterPriority(18, 18)),
            new LetterRecord('с', new LetterPriority(19, 19)),
            new LetterRecord('т', new LetterPriority(20, 20)),
            new LetterRecord('у', new LetterPriority(21, 21)),
            new LetterRecord('ф', new LetterPriority(22, 22)),
            new LetterRecord('х', new LetterPriority(23, 23)),
            new LetterRecord('ц', new LetterPriority(24, 24)),
            new LetterRecord('ч', new LetterPriority(25, 25)),
            new LetterRecord('ш', new LetterPriority(26, 26)),
            new LetterRecord('щ', new LetterPriority(27, 27)),
            new LetterRecord('ъ', new LetterPriority(28, 28)),
            new LetterRecord('ь', new LetterPriority(29, 29)),
            new LetterRecord('э', new LetterPriority(30, 30)),
            new LetterRecord('ю', new LetterPriority(31, 31)),
            new LetterRecord('я', new LetterPriority(32, 32)),
        });

        public static Script Thai = new Script("Thai", new List<LetterRecord>() {
            new LetterRecord('ก', new LetterPriority(1, 1)),
            new LetterRecord('ข', new LetterPriority(2, 2)),
            new LetterRecord('ฃ', new LetterPriority(3, 3)),
            new LetterRecord('ค', new LetterPriority(4, 4)),
            new LetterRecord('ฅ', new LetterPriority(5, 5)),
            new LetterRecord('ฆ', new LetterPriority(6, 6)),
            new LetterRecord('ง', new LetterPriority(7, 7)),
            new LetterRecord('จ', new LetterPriority(8, 8)),
            new LetterRecord('ฉ', new LetterPriority(9, 9)),
            new LetterRecord('ช', new LetterPriority(10, 10)),
            new LetterRecord('ซ', new LetterPriority(11, 11)),
            new LetterRecord('ฌ', new LetterPriority(12, 12)),
            new LetterRecord('ญ', new LetterPriority(13, 13)),
            new LetterRecord('ฎ', new LetterPriority(14, 14)),
            new LetterRecord('ฐ', new LetterPriority(15, 15)),
            new LetterRecord('ฑ', new LetterPriority(16, 16)),
            new LetterRecord('ฒ', new LetterPriority(17, 17)),
            new LetterRecord('ณ', new LetterPriority(18, 18)),
            new LetterRecord('ด', new LetterPriority(19, 19)),
            new LetterRecord('ต', new LetterPriority(20, 20)),
            new LetterRecord('ถ', new LetterPriority(21, 21)),
            new LetterRecord('ท', new LetterPriority(22, 22)),
            new LetterRecord('ธ', new LetterPriority(23, 23)),
            new LetterRecord('น', new LetterPriority(24, 24)),
            new LetterRecord('บ', new LetterPriority(25, 25)),
            new LetterRecord('ป', new LetterPriority(26, 26)),
            new LetterRecord('ผ', new LetterPriority(27, 27)),
            new LetterRecord('ฝ', new LetterPriority(28, 28)),
            new LetterRecord('พ', new LetterPriority(29, 29)),
            new LetterRecord('ฟ', new LetterPriority(30, 30)),
            new LetterRecord('ภ', new LetterPriority(31, 31)),
            new LetterRecord('ม', new LetterPriority(32, 32)),
            new LetterRecord('ย', new LetterPriority(33, 33)),
            new LetterRecord('ร', new LetterPriority(34, 34)),
            new LetterRecord('ล', new LetterPriority(35, 35)),
            new LetterRecord('ว', new LetterPriority(36, 36)),
            new LetterRecord('ศ', new LetterPriority(37, 37)),
            new LetterRecord('ษ', new LetterPriority(38, 38)),
            new LetterRecord('ส', new LetterPriority(39, 39)),
            new LetterRecord('ห', new LetterPriority(40, 40)),
            new LetterRecord('ฬ', new LetterPriority(41, 41)),
            new LetterRecord('อ', new LetterPriority(42, 42)),
            new LetterRecord('ฮ', new LetterPriority(43, 43)),
        });

        public static Script Arabic = new Script("Arabic", new List<LetterRecord>() {
            new LetterRecord('ا', new LetterPriority(1, 1)),
            new LetterRecord('ب', new LetterPriority(2, 2)),
            new LetterRecord('ت', new LetterPriority(3, 3)),
            new LetterRecord('ث', new LetterPriority(4, 4)),
            new LetterRecord('ج', new LetterPriority(5, 5)),
            new LetterRecord('ح', new LetterPriority(6, 6)),
            new LetterRecord('خ', new LetterPriority(7, 7)),
            new LetterRecord('د', new LetterPriority(8, 8)),
            new LetterRecord('ذ', new LetterPriority(9, 9)),
            new LetterRecord('ر', new LetterPriority(10, 10)),
            new LetterRecord('ز', new LetterPriority(11, 11)),
            new LetterRecord('س', new LetterPriority(12, 12)),
            new LetterRecord('ش', new LetterPriority(13, 13)),
            new LetterRecord('ص', new LetterPriority(14, 14)),
            new LetterRecord('ض', new LetterPriority(15, 15)),
            new LetterRecord('ط', new LetterPriority(16, 16)),
            new LetterRecord('ظ', new LetterPriority(17, 17)),
            new LetterRecord('ع', new LetterPriority(18, 18)),
            new LetterRecord('غ', new LetterPriority(19, 19)),
            new LetterRecord('ف', new LetterPriority(20, 20)),
            new LetterRecord('ق', new LetterPriority(21, 21)),
            new LetterRecord('ك', new LetterPriority(22, 22)),
            new LetterRecord('ل', new LetterPriority(23, 23)),
            new LetterRecord('م', new LetterPriority(24, 24)),
            new LetterRecord('ن', new LetterPriority(25, 25)),
            new LetterRecord('ه', new LetterPriority(26, 26)),
            new LetterRecord('و', new LetterPriority(27, 27)),
            new LetterRecord('ي', new LetterPriority(28, 28)),
        });

        public static Script Greek = new Script("Greek", new List<LetterRecord>() {
            new LetterRecord('α', new LetterPriority(1, 1)),
            new LetterRecord('β', new LetterPriority(2, 2)),
            new LetterRecord('γ', new LetterPriority(3, 3)),
            new LetterRecord('δ', new LetterPriority(4, 4)),
            new LetterRecord('ε', new LetterPriority(5, 5)),
            new LetterRecord('ζ', new LetterPriority(6, 6)),
            new LetterRecord('η', new LetterPriority(7, 7)),
            new LetterRecord('θ', new LetterPriority(8, 8)),
            new LetterRecord('ι', new LetterPriority(9, 9)),
            new LetterRecord('κ', new LetterPriority(10, 10)),
            new LetterRecord('λ', new LetterPriority(11, 11)),
            new LetterRecord('μ', new LetterPriority(12, 12)),
            new LetterRecord('ν', new LetterPriority(13, 13)),
            new LetterRecord('ξ', new LetterPriority(14, 14)),
            new LetterRecord('ο', new LetterPriority(15, 15)),
            new LetterRecord('π', new LetterPriority(16, 16)),
            new LetterRecord('ρ', new LetterPriority(17, 17)),
            new LetterRecord('σ', new LetterPriority(18, 18)),
            new LetterRecord('τ', new LetterPriority(19, 19)),
            new LetterRecord('υ', new LetterPriority(20, 20)),
            new LetterRecord('φ', new LetterPriority(21, 21)),
            new LetterRecord('χ', new LetterPriority(22, 22)),
            new LetterRecord('ψ', new LetterPriority(23, 23)),
            new LetterRecord('ω', new LetterPriority(24, 24)),
        });

        public static Script Vietnamese = new Script("Vietnamese", new List<LetterRecord>() {
            new LetterRecord('a', new LetterPriority(1, 1)),
            new LetterRecord('ă', new LetterPriority(2, 2)),
            new LetterRecord('â', new LetterPriority(3, 3)),
            new LetterRecord('b', new LetterPriority(4, 4)),
            new LetterRecord('c', new LetterPriority(5, 5)),
            new LetterRecord('d', new LetterPriority(6, 6)),
            new LetterRecord('đ', new LetterPriority(7, 7)),
            new LetterRecord('e', new LetterPriority(8, 8)),
            new LetterRecord('ê', new LetterPriority(9, 9)),
            new LetterRecord('g', new LetterPriority(10, 10)),
            new LetterRecord('h', new LetterPriority(11, 11)),
            new LetterRecord('i', new LetterPriority(12, 12)),
            new LetterRecord('k', new LetterPriority(13, 13)),
            new LetterRecord('l', new LetterPriority(14, 14)),
            new LetterRecord('m', new LetterPriority(16, 16)),
            new LetterRecord('n', new LetterPriority(17, 17)),
            new LetterRecord('o', new LetterPriority(18, 18)),
            new LetterRecord('ô', new LetterPriority(19, 19)),
            new LetterRecord('ơ', new LetterPriority(20, 20)),
            new LetterRecord('p', new LetterPriority(21, 21)),
            new LetterRecord('q', new LetterPriority(22, 22)),
            new LetterRecord('r', new LetterPriority(23, 23)),
            new LetterRecord('s', new LetterPriority(24, 24)),
            new LetterRecord('t', new LetterPriority(25, 25)),
            new LetterRecord('u', new LetterPriority(26, 26)),
            new LetterRecord('ư', new LetterPriority(27, 27)),
            new LetterRecord('v', new LetterPriority(28, 28)),
            new LetterRecord('x', new LetterPriority(29, 29)),
            new LetterRecord('y', new LetterPriority(30, 30)),
        });
    }

    /// <summary>
    /// Rescales the minimum row height from the unscaled MinItemHeight value, so repeated scaling
    /// does not compound, then recomputes the row height.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        itemHeight = minItemHeightScaled = ScaleUtils.Scale(this, minItemHeight);
        RefreshItemHeight();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Detaches the handler that OnLoad attached to the ThemeManager instance; otherwise
            // its event would keep a delegate that points at this control.
            RenriVel.Common.UI.Themes.ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Outside design mode, this hooks theme changes, styles the script button, then restores the
    /// saved script, passing Latin's name to the settings lookup as the fallback. If no menu item's
    /// script matches the name, currentScript stays Latin and no menu item gets a check mark.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        if (!UIUtils.DesignMode)
        {
            RenriVel.Common.UI.Themes.ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;

            stripButton_changeScript.AllowImageInvert = true;
            stripButton_changeScript.ImageInvertBehavior |= ControlToolStrip.ImageInvertBehavior.NoDisabledImage;
            stripButton_changeScript.ForeColor = ForeColor;

            string name = Program.Settings.GetLetterSelectorScript(Script.Latin.Name);
            foreach (ToolStripMenuItem item in contextMenuStrip_Scripts.Items)
            {
                if (item.Tag is Script && ((Script)item.Tag).Name == name)
                {
                    ChangeScript((Script)item.Tag);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the button styling from OnLoad after a theme change, so the button's text colour
    /// follows the control's ForeColor.
    /// </summary>
    private void Instance_ThemeChanged(object sender, EventArgs e)
    {
        stripButton_changeScript.AllowImageInvert = true;
        stripButton_changeScript.ImageInvertBehavior |= ControlToolStrip.ImageInvertBehavior.NoDisabledImage;
        stripButton_changeScript.ForeColor = ForeColor;
    }

    /// <summary>
    /// Every layout pass, including the one ChangeScript forces, recomputes the row height and
    /// rebuilds itemNames from the current visible space.
    /// </summary>
    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        RefreshItemHeight();
        RecalculateItems();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using (SolidBrush hover = new SolidBrush(hoverColor))
        {
            for (int i = 0; i < itemNames.Count; i++)
            {
                // Row i starts at Padding.Top plus i row heights and spans the full width; both
                // position and height are truncated to whole pixels.
                Rectangle itemRect = new Rectangle(0, (int)(itemHeight * i + Padding.Top), Width, (int)itemHeight);
                if (i == hoveredItemIndex)
                {
                    e.Graphics.FillRectangle(hover, itemRect);
                }

                Color foreColor = ForeColor;
                // The hover text colour applies only when HoverForeColor is a non-transparent
                // colour; otherwise the hovered row keeps ForeColor.
                if (i == hoveredItemIndex && !hoverForeColor.IsTransparent())
                {
                    foreColor = hoverForeColor;
                }
                RenriVel.Common.UI.TextRendererEx.DrawText(e.Graphics, itemNames[i], Font, itemRect, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
        using (Pen pen = new Pen(borderColor))
        {
            // The border is a single vertical line in the rightmost pixel column, drawn after the
            // rows so it lies on top of them.
            e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// Maps the pointer's Y to a row with the same formula OnPaint uses, and repaints only when the
    /// row changes. Example: with Padding.Top 4 and itemHeight 20, a Y of 47 gives (47 - 4) / 20 =
    /// 2.15, truncated to row 2. An index past the last row becomes -1.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        int previousHover = hoveredItemIndex;
        int currentHover;
        if (e.Y < Padding.Top)
        {
            currentHover = -1;
        }
        else
        {
            currentHover = (int)((e.Y - Padding.Top) / itemHeight);
        }

        if (currentHover != previousHover)
        {
            if (currentHover < itemNames.Count)
            {
                hoveredItemIndex = currentHover;
            }
            else
            {
                hoveredItemIndex = -1;
            }
            Invalidate();
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        hoveredItemIndex = -1;
        Invalidate();
    }

    /// <summary>
    /// Uses the same Y-to-row mapping as OnMouseMove. Clicks above the padding or below the last
    /// row raise nothing.
    /// </summary>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        int currentHover;
        if (e.Y < Padding.Top)
        {
            currentHover = -1;
        }
        else
        {
            currentHover = (int)((e.Y - Padding.Top) / itemHeight);
        }

        if (currentHover >= 0 && currentHover < itemNames.Count)
        {
            ItemClicked?.Invoke(this, new LetterSelectorEventArgs(itemNames[currentHover][0]));
        }
    }

    private void stripButton_changeScript_Click(object sender, EventArgs e)
    {
        // Opens the script menu just below the button, positioned in the button's own coordinates.
        contextMenuStrip_Scripts.Show(stripButton_changeScript, new Point(0, stripButton_changeScript.Height));
    }

    private void contextMenuStrip_Scripts_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // Items without a Script tag are ignored; in design mode no item has one, because the tags
        // are never set there.
        var script = e.ClickedItem?.Tag as Script;
        if (script != null)
        {
            ChangeScript(script);
        }
    }

    /// <summary>
    /// Builds the script button and the six-entry script menu, applies the resources to them and to
    /// the control, and wires the button-click and menu-item-click handlers. Its final
    /// PerformLayout is why itemNames must already exist when this runs.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlLetterSelector));
        stripButton_changeScript = new ControlToolStrip.ControlToolStripButton();
        contextMenuStrip_Scripts = new ContextMenuStripEx(components);
        latinToolStripMenuItem = new ToolStripMenuItemEx();
        arabicToolStripMenuItem = new ToolStripMenuItemEx();
        cyrillicToolStripMenuItem = new ToolStripMenuItemEx();
        greekToolStripMenuItem = new ToolStripMenuItemEx();
        thaiToolStripMenuItem = new ToolStripMenuItemEx();
        vietnameseToolStripMenuItem = new ToolStripMenuItemEx();
        contextMenuStrip_Scripts.SuspendLayout();
        SuspendLayout();
        stripButton_changeScript.AllowRoundedCorners = false;
        resources.ApplyResources(stripButton_changeScript, "stripButton_changeScript");
        stripButton_changeScript.Name = "stripButton_changeScript";
        stripButton_changeScript.Style = ControlToolStrip.ButtonDisplayStyle.Image;
        stripButton_changeScript.Click += stripButton_changeScript_Click;
        contextMenuStrip_Scripts.Items.AddRange(new ToolStripItem[] { latinToolStripMenuItem, arabicToolStripMenuItem, cyrillicToolStripMenuItem, greekToolStripMenuItem, thaiToolStripMenuItem, vietnameseToolStripMenuItem });
        contextMenuStrip_Scripts.Name = "contextMenuStrip_Scripts";
        resources.ApplyResources(contextMenuStrip_Scripts, "contextMenuStrip_Scripts");
        contextMenuStrip_Scripts.ItemClicked += contextMenuStrip_Scripts_ItemClicked;
        latinToolStripMenuItem.Name = "latinToolStripMenuItem";
        resources.ApplyResources(latinToolStripMenuItem, "latinToolStripMenuItem");
        arabicToolStripMenuItem.Name = "arabicToolStripMenuItem";
        resources.ApplyResources(arabicToolStripMenuItem, "arabicToolStripMenuItem");
        cyrillicToolStripMenuItem.Name = "cyrillicToolStripMenuItem";
        resources.ApplyResources(cyrillicToolStripMenuItem, "cyrillicToolStripMenuItem");
        greekToolStripMenuItem.Name = "greekToolStripMenuItem";
        resources.ApplyResources(greekToolStripMenuItem, "greekToolStripMenuItem");
        thaiToolStripMenuItem.Name = "thaiToolStripMenuItem";
        resources.ApplyResources(thaiToolStripMenuItem, "thaiToolStripMenuItem");
        vietnameseToolStripMenuItem.Name = "vietnameseToolStripMenuItem";
        resources.ApplyResources(vietnameseToolStripMenuItem, "vietnameseToolStripMenuItem");
        Controls.Add(stripButton_changeScript);
        Name = "ControlLetterSelector";
        resources.ApplyResources(this, "$this");
        contextMenuStrip_Scripts.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
