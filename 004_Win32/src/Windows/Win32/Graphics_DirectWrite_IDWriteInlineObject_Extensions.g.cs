namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteInlineObject_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject.GetMetrics" />
    public static unsafe void GetMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_INLINE_OBJECT_METRICS metrics)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_INLINE_OBJECT_METRICS* pmetrics = &metrics)
        {
            @this.GetMetrics(pmetrics);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject.GetOverhangMetrics" />
    public static unsafe void GetOverhangMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_OVERHANG_METRICS overhangs)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_OVERHANG_METRICS* poverhangs = &overhangs)
        {
            @this.GetOverhangMetrics(poverhangs);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject.GetBreakConditions" />
    public static unsafe void GetBreakConditions(this Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_BREAK_CONDITION breakConditionBefore, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_BREAK_CONDITION breakConditionAfter)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_BREAK_CONDITION* pbreakConditionBefore = &breakConditionBefore)
        {
            fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_BREAK_CONDITION* pbreakConditionAfter = &breakConditionAfter)
            {
                @this.GetBreakConditions(pbreakConditionBefore, pbreakConditionAfter);
            }
        }
    }
}
#pragma warning restore
