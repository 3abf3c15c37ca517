using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.DirectWrite;

/// <summary>Provides information about a glyph cluster.</summary>
/// <remarks>
/// <para>For more information, see the remarks for <a href="https://learn.microsoft.com/windows/desktop/api/dwrite/ns-dwrite-dwrite_cluster_metrics">DWRITE_CLUSTER_METRICS</a>.</para>
/// </remarks>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DWRITE_CLUSTER_METRICS
{
	public float width;
	public ushort length;
	public ushort _bitfield;
	public bool canWrapLineAfter { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x1) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)(value ? (_bitfield | 0x1) : (_bitfield & ~0x1)); }
	public bool isWhitespace { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x2) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)(value ? (_bitfield | 0x2) : (_bitfield & ~0x2)); }
	public bool isNewline { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x4) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)(value ? (_bitfield | 0x4) : (_bitfield & ~0x4)); }
	public bool isSoftHyphen { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x8) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)(value ? (_bitfield | 0x8) : (_bitfield & ~0x8)); }
	public bool isRightToLeft { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (_bitfield & 0x10) != 0; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)(value ? (_bitfield | 0x10) : (_bitfield & ~0x10)); }
	public ushort padding { [MethodImpl(MethodImplOptions.AggressiveInlining)] readonly get => (ushort)((_bitfield >> 5) & 0x7ff); [MethodImpl(MethodImplOptions.AggressiveInlining)] set => _bitfield = (ushort)((_bitfield & ~(0x7ff << 5)) | ((value & 0x7ff) << 5)); }
}
