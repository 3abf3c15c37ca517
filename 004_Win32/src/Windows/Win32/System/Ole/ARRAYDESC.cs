using System.CodeDom.Compiler;
using Windows.Win32.System.Com;

namespace Windows.Win32.System.Ole;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct ARRAYDESC
{
    public TYPEDESC tdescElem;

    public ushort cDims;

    public VariableLengthInlineArray<SAFEARRAYBOUND> rgbounds;

    public static unsafe int SizeOf(int count)
    {
        int size = sizeof(ARRAYDESC);
        if (count > 1)
        {
            size += checked((count - 1) * sizeof(global::Windows.Win32.System.Com.SAFEARRAYBOUND));
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }

        return size;
    }
}
