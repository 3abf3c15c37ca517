/*
 * Defines managed mirrors of DirectWrite enumerations and structures so their values and layouts
 * pass to and from native DirectWrite calls unchanged. Enum members carry the native numeric
 * values, and each struct lists its fields in native order. C# structs default to sequential
 * layout, so that order is the memory layout, and reordering, inserting or retyping a field breaks
 * interop. Raw pointer and PCWSTR fields refer to memory the struct does not manage, and BOOL
 * fields are four-byte integers rather than a one-byte bool.
 */
using System;
using System.Numerics;
using System.Drawing;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32.Graphics.DirectWrite
{
    /// <summary>
    /// Tells, for a text position, whether a line may break there, and neutral expresses no
    /// preference of its own.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_BREAK_CONDITION : int
    {

        DWRITE_BREAK_CONDITION_NEUTRAL = 0,
        DWRITE_BREAK_CONDITION_CAN_BREAK = 1,
        DWRITE_BREAK_CONDITION_MAY_NOT_BREAK = 2,
        DWRITE_BREAK_CONDITION_MUST_BREAK = 3,

    }

    /// <summary>
    /// A shared factory shares its cached font data with other components in the process, while an
    /// isolated one keeps its own, and the choice is fixed when the factory is created.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_FACTORY_TYPE : int
    {

        DWRITE_FACTORY_TYPE_SHARED = 0,
        DWRITE_FACTORY_TYPE_ISOLATED = 1,

    }

    /// <summary>
    /// Flow direction is the direction in which lines advance, and reading direction is the
    /// direction within a line. Both enums use 0 to 3 with different meanings (0 is top-to-bottom
    /// here but left-to-right for reading direction), so values must not be cast between them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_FLOW_DIRECTION
    {
        DWRITE_FLOW_DIRECTION_TOP_TO_BOTTOM = 0,
        DWRITE_FLOW_DIRECTION_BOTTOM_TO_TOP = 1,
        DWRITE_FLOW_DIRECTION_LEFT_TO_RIGHT = 2,
        DWRITE_FLOW_DIRECTION_RIGHT_TO_LEFT = 3,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_FONT_FEATURE
    {
        /// <summary>
        /// nameTag names an OpenType feature from the enum below, and parameter travels with it
        /// unchanged as a second 32-bit value.
        /// </summary>
        public DWRITE_FONT_FEATURE_TAG nameTag;
        public uint parameter;
    }

    /// <summary>Indicates what features are available in a given font. If a font contains a GSUB or GPOS table in the OpenType font, then the feature tag is added to the DWrite font.</summary>
    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/dwrite/ne-dwrite-dwrite_font_feature_tag">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_FONT_FEATURE_TAG : uint
    {
        /// <summary>
        /// Each value is sent to DirectWrite unaltered as the enum's uint, so the numbers must stay
        /// exactly as given, and a value outside this list still converts and is passed through.
        /// </summary>
        DWRITE_FONT_FEATURE_TAG_ALTERNATIVE_FRACTIONS = 1668441697,
        DWRITE_FONT_FEATURE_TAG_PETITE_CAPITALS_FROM_CAPITALS = 1668297315,
        DWRITE_FONT_FEATURE_TAG_SMALL_CAPITALS_FROM_CAPITALS = 1668493923,
        DWRITE_FONT_FEATURE_TAG_CONTEXTUAL_ALTERNATES = 1953259875,
        DWRITE_FONT_FEATURE_TAG_CASE_SENSITIVE_FORMS = 1702060387,
        DWRITE_FONT_FEATURE_TAG_GLYPH_COMPOSITION_DECOMPOSITION = 1886217059,
        DWRITE_FONT_FEATURE_TAG_CONTEXTUAL_LIGATURES = 1734962275,
        DWRITE_FONT_FEATURE_TAG_CAPITAL_SPACING = 1886613603,
        DWRITE_FONT_FEATURE_TAG_CONTEXTUAL_SWASH = 1752658787,
        DWRITE_FONT_FEATURE_TAG_CURSIVE_POSITIONING = 1936880995,
        DWRITE_FONT_FEATURE_TAG_DEFAULT = 1953261156,
        DWRITE_FONT_FEATURE_TAG_DISCRETIONARY_LIGATURES = 1734962276,
        DWRITE_FONT_FEATURE_TAG_EXPERT_FORMS = 1953527909,
        DWRITE_FONT_FEATURE_TAG_FRACTIONS = 1667330662,
        DWRITE_FONT_FEATURE_TAG_FULL_WIDTH = 1684633446,
        DWRITE_FONT_FEATURE_TAG_HALF_FORMS = 1718378856,
        DWRITE_FONT_FEATURE_TAG_HALANT_FORMS = 1852596584,
        DWRITE_FONT_FEATURE_TAG_ALTERNATE_HALF_WIDTH = 1953259880,
        DWRITE_FONT_FEATURE_TAG_HISTORICAL_FORMS = 1953720680,
        DWRITE_FONT_FEATURE_TAG_HORIZONTAL_KANA_ALTERNATES = 1634626408,
        DWRITE_FONT_FEATURE_TAG_HISTORICAL_LIGATURES = 1734962280,
        DWRITE_FONT_FEATURE_TAG_HALF_WIDTH = 1684633448,
        DWRITE_FONT_FEATURE_TAG_HOJO_KANJI_FORMS = 1869246312,
        DWRITE_FONT_FEATURE_TAG_JIS04_FORMS = 875589738,
        DWRITE_FONT_FEATURE_TAG_JIS78_FORMS = 943157354,
        DWRITE_FONT_FEATURE_TAG_JIS83_FORMS = 859336810,
        DWRITE_FONT_FEATURE_TAG_JIS90_FORMS = 809070698,
        DWRITE_FONT_FEATURE_TAG_KERNING = 1852990827,
        DWRITE_FONT_FEATURE_TAG_STANDARD_LIGATURES = 1634167148,
        DWRITE_FONT_FEATURE_TAG_LINING_FIGURES = 1836412524,
        DWRITE_FONT_FEATURE_TAG_LOCALIZED_FORMS = 1818455916,
        DWRITE_FONT_FEATURE_TAG_MARK_POSITIONING = 1802658157,
        DWRITE_FONT_FEATURE_TAG_MATHEMATICAL_GREEK = 1802659693,
        DWRITE_FONT_FEATURE_TAG_MARK_TO_MARK_POSITIONING = 1802333037,
        DWRITE_FONT_FEATURE_TAG_ALTERNATE_ANNOTATION_FORMS = 1953259886,
        DWRITE_FONT_FEATURE_TAG_NLC_KANJI_FORMS = 1801677934,
        DWRITE_FONT_FEATURE_TAG_OLD_STYLE_FIGURES = 1836412527,
        DWRITE_FONT_FEATURE_TAG_ORDINALS = 1852076655,
        DWRITE_FONT_FEATURE_TAG_PROPORTIONAL_ALTERNATE_WIDTH = 1953259888,
        DWRITE_FONT_FEATURE_TAG_PETITE_CAPITALS = 1885430640,
        DWRITE_FONT_FEATURE_TAG_PROPORTIONAL_FIGURES = 1836412528,
        DWRITE_FONT_FEATURE_TAG_PROPORTIONAL_WIDTHS = 1684633456,
        DWRITE_FONT_FEATURE_TAG_QUARTER_WIDTHS = 1684633457,
        DWRITE_FONT_FEATURE_TAG_REQUIRED_LIGATURES = 1734962290,
        DWRITE_FONT_FEATURE_TAG_RUBY_NOTATION_FORMS = 2036495730,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_ALTERNATES = 1953259891,
        DWRITE_FONT_FEATURE_TAG_SCIENTIFIC_INFERIORS = 1718511987,
        DWRITE_FONT_FEATURE_TAG_SMALL_CAPITALS = 1885564275,
        DWRITE_FONT_FEATURE_TAG_SIMPLIFIED_FORMS = 1819307379,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_1 = 825258867,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_2 = 842036083,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_3 = 858813299,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_4 = 875590515,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_5 = 892367731,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_6 = 909144947,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_7 = 925922163,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_8 = 942699379,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_9 = 959476595,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_10 = 808547187,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_11 = 825324403,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_12 = 842101619,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_13 = 858878835,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_14 = 875656051,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_15 = 892433267,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_16 = 909210483,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_17 = 925987699,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_18 = 942764915,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_19 = 959542131,
        DWRITE_FONT_FEATURE_TAG_STYLISTIC_SET_20 = 808612723,
        DWRITE_FONT_FEATURE_TAG_SUBSCRIPT = 1935832435,
        DWRITE_FONT_FEATURE_TAG_SUPERSCRIPT = 1936749939,
        DWRITE_FONT_FEATURE_TAG_SWASH = 1752397683,
        DWRITE_FONT_FEATURE_TAG_TITLING = 1819568500,
        DWRITE_FONT_FEATURE_TAG_TRADITIONAL_NAME_FORMS = 1835101812,
        DWRITE_FONT_FEATURE_TAG_TABULAR_FIGURES = 1836412532,
        DWRITE_FONT_FEATURE_TAG_TRADITIONAL_FORMS = 1684107892,
        DWRITE_FONT_FEATURE_TAG_THIRD_WIDTHS = 1684633460,
        DWRITE_FONT_FEATURE_TAG_UNICASE = 1667853941,
        DWRITE_FONT_FEATURE_TAG_VERTICAL_WRITING = 1953654134,
        DWRITE_FONT_FEATURE_TAG_VERTICAL_ALTERNATES_AND_ROTATION = 846492278,
        DWRITE_FONT_FEATURE_TAG_SLASHED_ZERO = 1869768058,
    }

    /// <summary>
    /// As a flags enum, simulations combine by OR: bold with oblique gives 1 | 2 = 3, and NONE (0)
    /// uses the face as designed.
    /// </summary>
    [Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_FONT_SIMULATIONS : int
    {
        DWRITE_FONT_SIMULATIONS_NONE = 0,
        DWRITE_FONT_SIMULATIONS_BOLD = 1,
        DWRITE_FONT_SIMULATIONS_OBLIQUE = 2,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_FONT_STYLE : int
    {

        DWRITE_FONT_STYLE_NORMAL = 0,
        DWRITE_FONT_STYLE_OBLIQUE = 1,
        DWRITE_FONT_STYLE_ITALIC = 2,

    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_GLYPH_OFFSET
    {
        /// <summary>
        /// advanceOffset shifts a glyph along the run's advance direction and ascenderOffset shifts
        /// it perpendicular to that, toward the ascender, without changing where the next glyph
        /// starts.
        /// </summary>
        public float advanceOffset;
        public float ascenderOffset;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_GLYPH_RUN
    {
        /// <summary>
        /// fontFace is a raw interface pointer, not a managed reference, so the runtime neither
        /// counts nor releases it, and it must stay alive while the run is in use.
        /// </summary>
        public unsafe void* fontFace;
        public float fontEmSize;
        /// <summary>Number of glyphs in the glyph run.</summary>
        public uint glyphCount;
        /// <summary>
        /// glyphIndices, glyphAdvances and glyphOffsets each point to glyphCount entries, and index
        /// i in each describes the same glyph; with glyphCount 3, glyphAdvances covers three
        /// floats.
        /// </summary>
        public unsafe ushort* glyphIndices;
        public unsafe float* glyphAdvances;
        public unsafe Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_OFFSET* glyphOffsets;
        public Windows.Win32.Foundation.BOOL isSideways;
        /// <summary>
        /// bidiLevel is the Unicode bidirectional embedding level: even levels such as 0 run left
        /// to right and odd levels such as 1 run right to left.
        /// </summary>
        public uint bidiLevel;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_GLYPH_RUN_DESCRIPTION
    {
        public PCWSTR localeName;
        public PCWSTR @string;
        public uint stringLength;
        public unsafe ushort* clusterMap;
        public uint textPosition;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_GLYPH_RUN_unmanaged
    {
        /// <summary>
        /// Carries the same fields as DWRITE_GLYPH_RUN in the same order, so the two share one
        /// memory layout, and a change to either must be made to both.
        /// </summary>
        public unsafe void* fontFace;
        public float fontEmSize;
        /// <summary>Number of glyphs in the glyph run.</summary>
        public uint glyphCount;
        public unsafe ushort* glyphIndices;
        public unsafe float* glyphAdvances;
        public unsafe Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_OFFSET* glyphOffsets;
        public Windows.Win32.Foundation.BOOL isSideways;
        public uint bidiLevel;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_INLINE_OBJECT_METRICS
    {
        /// <summary>
        /// baseline is the distance from the top of the inline object's box to the baseline it
        /// shares with the surrounding text.
        /// </summary>
        public float width;
        public float height;
        public float baseline;
        public Windows.Win32.Foundation.BOOL supportsSideways;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_LINE_METRICS
    {
        /// <summary>
        /// length counts every text position on the line, including trailing whitespace and the
        /// newline, which also counts as whitespace; for "abc  \r\n", length is 7,
        /// trailingWhitespaceLength is 4 and newlineLength is 2.
        /// </summary>
        public uint length;
        public uint trailingWhitespaceLength;
        public uint newlineLength;
        public float height;
        public float baseline;
        public Windows.Win32.Foundation.BOOL isTrimmed;
    }

    /// <summary>
    /// Default derives line height from the fonts, uniform applies the given height to every line,
    /// and proportional scales the font-derived height by the given factor.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_LINE_SPACING_METHOD : int
    {
        DWRITE_LINE_SPACING_METHOD_DEFAULT = 0,
        DWRITE_LINE_SPACING_METHOD_UNIFORM = 1,
        DWRITE_LINE_SPACING_METHOD_PROPORTIONAL = 2,
    }

    /// <summary>
    /// Natural uses ideal, resolution-independent glyph metrics, while the two GDI modes adjust
    /// metrics to match GDI classic or GDI natural text.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_MEASURING_MODE : int
    {

        DWRITE_MEASURING_MODE_NATURAL = 0,
        DWRITE_MEASURING_MODE_GDI_CLASSIC = 1,
        DWRITE_MEASURING_MODE_GDI_NATURAL = 2,

    }

    /// <summary>
    /// From-culture picks digits by locale, contextual picks them from the surrounding text, none
    /// keeps the stored digits, and national and traditional use the locale's native or traditional
    /// digit shapes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_NUMBER_SUBSTITUTION_METHOD
    {
        DWRITE_NUMBER_SUBSTITUTION_METHOD_FROM_CULTURE = 0,
        DWRITE_NUMBER_SUBSTITUTION_METHOD_CONTEXTUAL = 1,
        DWRITE_NUMBER_SUBSTITUTION_METHOD_NONE = 2,
        DWRITE_NUMBER_SUBSTITUTION_METHOD_NATIONAL = 3,
        DWRITE_NUMBER_SUBSTITUTION_METHOD_TRADITIONAL = 4,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_OVERHANG_METRICS
    {
        /// <summary>The distance from the left-most visible DIP to its left alignment edge.</summary>
        public float left;
        /// <summary>The distance from the top-most visible DIP to its top alignment edge.</summary>
        public float top;
        /// <summary>The distance from the right-most visible DIP to its right alignment edge.</summary>
        public float right;
        /// <summary>The distance from the bottom-most visible DIP to its bottom alignment edge.</summary>
        public float bottom;
    }

    /// <summary>
    /// Places the paragraph along the flow direction; for top-to-bottom flow, near is the top of
    /// the layout box, far is the bottom, and center lies midway.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_PARAGRAPH_ALIGNMENT
    {
        DWRITE_PARAGRAPH_ALIGNMENT_NEAR = 0,
        DWRITE_PARAGRAPH_ALIGNMENT_FAR = 1,
        DWRITE_PARAGRAPH_ALIGNMENT_CENTER = 2,
    }

    /// <summary>
    /// Gives the order of the colour stripes within a display pixel, and flat means the pixel has
    /// no such stripes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_PIXEL_GEOMETRY : int
    {

        DWRITE_PIXEL_GEOMETRY_FLAT = 0,
        DWRITE_PIXEL_GEOMETRY_RGB = 1,
        DWRITE_PIXEL_GEOMETRY_BGR = 2,

    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_READING_DIRECTION
    {
        DWRITE_READING_DIRECTION_LEFT_TO_RIGHT = 0,
        DWRITE_READING_DIRECTION_RIGHT_TO_LEFT = 1,
        DWRITE_READING_DIRECTION_TOP_TO_BOTTOM = 2,
        DWRITE_READING_DIRECTION_BOTTOM_TO_TOP = 3,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_SCRIPT_ANALYSIS
    {
        /// <summary>
        /// script is an identifier produced by script analysis and should be passed back unchanged,
        /// and NO_VISUAL in shapes marks text, such as control characters, that draws no glyphs.
        /// </summary>
        public ushort script;
        public Windows.Win32.Graphics.DirectWrite.DWRITE_SCRIPT_SHAPES shapes;
    }

    [Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_SCRIPT_SHAPES : int
    {
        DWRITE_SCRIPT_SHAPES_DEFAULT = 0,
        DWRITE_SCRIPT_SHAPES_NO_VISUAL = 1,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_STRIKETHROUGH
    {
        /// <summary>
        /// offset is measured from the baseline, and the direction, locale and measuring fields
        /// repeat the settings of the run that the line is drawn under.
        /// </summary>
        public float width;
        public float thickness;
        public float offset;
        public DWRITE_READING_DIRECTION readingDirection;
        public DWRITE_FLOW_DIRECTION flowDirection;
        public PCWSTR localeName;
        public DWRITE_MEASURING_MODE measuringMode;
    }

    /// <summary>
    /// Selects the alpha texture format: aliased 1x1 stores one byte per pixel and ClearType 3x1
    /// stores three, so a 10 by 4 pixel area needs 40 or 120 bytes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_TEXTURE_TYPE : int
    {
        DWRITE_TEXTURE_ALIASED_1x1 = 0,
        DWRITE_TEXTURE_CLEARTYPE_3x1 = 1,
    }

    /// <summary>
    /// Aligns text along the reading direction: leading is the start of a line (left for
    /// left-to-right text), trailing is the end, and justified stretches lines to fill the width.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum DWRITE_TEXT_ALIGNMENT
    {
        DWRITE_TEXT_ALIGNMENT_LEADING = 0,
        DWRITE_TEXT_ALIGNMENT_TRAILING = 1,
        DWRITE_TEXT_ALIGNMENT_CENTER = 2,
        DWRITE_TEXT_ALIGNMENT_JUSTIFIED = 3,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct DWRITE_TEXT_RANGE
    {
        /// <summary>The start text position of the range. Note that this is an absolute position within the text layout, e.g., not the offset of a string specified for the analysis.</summary>
        public uint startPosition;
        /// <summary>The number of text positions in the range.</summary>
        public uint length;
    }
}
