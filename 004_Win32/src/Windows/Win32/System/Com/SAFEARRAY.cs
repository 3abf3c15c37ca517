using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct SAFEARRAY
{
    /// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY.cDims"]/*' />
    public ushort cDims;

    /// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY.fFeatures"]/*' />
    public ADVANCED_FEATURE_FLAGS fFeatures;

    /// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY.cbElements"]/*' />
    public uint cbElements;

    /// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY.cLocks"]/*' />
    public uint cLocks;

    /// <include file='SAFEARRAY.xml' path='doc/member[@name="SAFEARRAY.pvData"]/*' />
    public unsafe void* pvData;

    /// <include file='SAFEARRAY.rgsabound.xml' path='doc/member[@name="SAFEARRAY.rgsabound"]/*' />
    public VariableLengthInlineArray<SAFEARRAYBOUND> rgsabound;

    /// <summary>The size of the structure, in bytes, with an inline array of size <paramref name="count"/></summary>
    public static unsafe int SizeOf(int count)
    {
        var size = sizeof(SAFEARRAY);
        if (count > 1)
        {
            size += checked((count - 1) * sizeof(SAFEARRAYBOUND));
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }
        return size;
    }
}
