using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe struct EXCEPINFO
{
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.wCode"]/*' />
    public ushort wCode;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.wReserved"]/*' />
    public ushort wReserved;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.bstrSource"]/*' />
    public BSTR bstrSource;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.bstrDescription"]/*' />
    public BSTR bstrDescription;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.bstrHelpFile"]/*' />
    public BSTR bstrHelpFile;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.dwHelpContext"]/*' />
    public uint dwHelpContext;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.pvReserved"]/*' />
    public void* pvReserved;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.pfnDeferredFillIn"]/*' />
    public delegate* unmanaged[Stdcall]<EXCEPINFO*, HRESULT> pfnDeferredFillIn;
    /// <include file='EXCEPINFO.xml' path='doc/member[@name="EXCEPINFO.scode"]/*' />
    public int scode;
}
