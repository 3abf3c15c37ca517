using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <summary>
///  <para>
///   This interface maps names to type descriptors, that is, TYPEDESCs. This is similar to the way a compiler binds a
///   reference in a program. This interface is implemented by the object supplied by
///   <b><c>ITypeInfo::GetTypeComp</c></b>.
///  </para>
/// </summary>
/// <remarks>
///  <para>
///   The local memory pointed to by <i>ppTypeDesc</i> belongs to the implementation and cannot be relied upon after the
///   next call to <b>ITypeComp::Bind</b> or the object is released.
///  </para>
///  <para>
///   Parameter resolution: If the name specified is the name of a parameter, the parameter will be returned as the value
///   of the <b>ptdesc</b> member of the structure returned in the <i>desc</i> parameter. If further type information is
///   known about the parameter, the type will be described via the <b>lptdesc</b> member of <b>ptdesc</b>.
///  </para>
/// </remarks>
[Guid("00020403-0000-0000-C000-000000000046")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "No need to check again")]
[SuppressMessage("Interoperability", "SYSLIB1096:Convert to 'GeneratedComInterface'", Justification = "Generator issue")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ITypeComp_unmanaged : IComIID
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

    /// <inheritdoc cref="Bind(PWSTR, uint, ushort, ITypeInfo_unmanaged**, DESCKIND*, BINDPTR_unmanaged*)" />
    [OverloadResolutionPriority(1)]
    public void Bind(PWSTR szName, uint lHashVal, ushort wFlags, out ITypeInfo_unmanaged* ppTInfo, out DESCKIND pDescKind, out BINDPTR_unmanaged pBindPtr)
    {
        fixed (DESCKIND* pDescKindLocal = &pDescKind)
        {
            Bind(szName, lHashVal, wFlags, out ppTInfo, pDescKindLocal, out pBindPtr);
        }
    }

    public static readonly Guid IID_Guid = new(0x00020403, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

    /// <content>
    /// Contains the VTable
    /// </content>
    [StructLayout(LayoutKind.Sequential)]
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ITypeComp_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeComp_unmanaged*, uint> AddRef_2;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeComp_unmanaged*, uint> Release_3;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeComp_unmanaged*, PWSTR, uint, ushort, ITypeInfo_unmanaged**, DESCKIND*, BINDPTR_unmanaged*, HRESULT> Bind_4;

        internal unsafe delegate* unmanaged[Stdcall]<ITypeComp_unmanaged*, PWSTR, uint, ITypeInfo_unmanaged**, ITypeComp_unmanaged**, HRESULT> BindType_5;
    }
}
