using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <summary>
///  <para>
///   The <b>IUnknown</b> interface enables clients to retrieve pointers to other interfaces on a given object through the
///   <b><c>QueryInterface</c></b> method, and to manage the existence of the object through the <b><c>AddRef</c></b>
///   and <b><c>Release</c></b> methods. All other COM interfaces are inherited, directly or indirectly, from
///   <b>IUnknown</b>. Therefore, the three methods in the <b>IUnknown</b> interface are the first entries in the
///   <b>VTable</b> for every interface. For C++ classes, <b>IUnknown</b> can be implemented with multiple inheritance.
///   For more information, see Differences Between the COM Syntax for C++ and C.
///  </para>
/// </summary>
/// <remarks>
///  <para>
///   The descriptions of the methods inherited by all interfaces derived from <b><c>IUnknown</c></b> use the
///   prototypes in the reference documentation. The function prototypes for the methods inherited from
///   <b><c>IUnknown</c></b> are identical to the prototypes used in the reference documentation. Because the
///   procedure-call standards for C and C++ methods are the same, these prototypes can be used to call the COM methods
///   from C.
///  </para>
/// </remarks>
[Guid("00000000-0000-0000-C000-000000000046")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "No need to check again")]
[SuppressMessage("Interoperability", "SYSLIB1096:Convert to 'GeneratedComInterface'", Justification = "Generator issue")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IUnknown : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* pObject = null;
        try
        {
            Guid riid = typeof(T).GUID;
            HRESULT __retVal = QueryInterface(&riid, &pObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pObject)!;
            return __retVal;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(pObject);
        }
    }

    public static readonly Guid IID_Guid = new(0x00000000, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

    /// <content>
    /// Contains the VTable
    /// </content>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, Guid*, void**, HRESULT> QueryInterface_1;

        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, uint> AddRef_2;

        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, uint> Release_3;
    }
}
