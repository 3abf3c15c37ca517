/*
 * Declares shell functions that parse a display name into an item ID list, bind to the item's
 * parent, get the shell allocator and fetch an image list. The managed overloads pin the string
 * and each in or out value and pass them to the raw imports. Overloads without the trailing out
 * parameter pass null for it. SHGetImageList takes its interface ID from the requested type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell.Common;

namespace Windows.Win32 {
  public static partial class PInvoke {
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    public static unsafe HRESULT SHParseDisplayName(string pszName, [Optional] System.Com.IBindCtx? pbc, out ITEMIDLIST* ppidl, uint sfgaoIn, out uint psfgaoOut) {
      // Three nested fixed statements pin the attribute output, the out ITEMIDLIST pointer and the
      // name, so the native call writes the new list's address into ppidl.
      fixed (uint* psfgaoOut_native = &psfgaoOut) {
        fixed (ITEMIDLIST** ppidl_native = &ppidl) {
          fixed (char* pszName_native = pszName) {
            return SHParseDisplayName((PCWSTR)pszName_native, pbc, ppidl_native, sfgaoIn, psfgaoOut_native);
          }
        }
      }
    }

    /// <summary>
    /// For callers who do not need the attributes. A null pointer is passed for psfgaoOut, so no
    /// attribute value is written back.
    /// </summary>
    [SupportedOSPlatform("windows5.1.2600")]
    public static unsafe HRESULT SHParseDisplayName(string pszName, [Optional] System.Com.IBindCtx? pbc, out ITEMIDLIST* ppidl, uint sfgaoIn) {
      fixed (ITEMIDLIST** ppidl_native = &ppidl) {
        fixed (char* pszName_native = pszName) {
          return SHParseDisplayName((PCWSTR)pszName_native, pbc, ppidl_native, sfgaoIn, (uint*)null);
        }
      }
    }

    [DllImport("SHELL32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    public static unsafe extern HRESULT SHParseDisplayName(PCWSTR pszName, [Optional] System.Com.IBindCtx? pbc, ITEMIDLIST** ppidl, uint sfgaoIn, [Optional] uint* psfgaoOut);

    /// <summary>
    /// Pins the in item list and the IID so the native call reads the caller's values in place.
    /// ppidlLast is pinned so it receives the pointer the native call returns for the last item.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe HRESULT SHBindToParent(in ITEMIDLIST pidl, in Guid riid, out object ppv, out ITEMIDLIST* ppidlLast) {
      fixed (ITEMIDLIST** ppidlLast_native = &ppidlLast) {
        fixed (Guid* riid_native = &riid) {
          fixed (ITEMIDLIST* pidl_native = &pidl) {
            return SHBindToParent(pidl_native, riid_native, out ppv, ppidlLast_native);
          }
        }
      }
    }

    /// <summary>
    /// Passes null for ppidlLast, for callers who want only the parent object.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    public static unsafe HRESULT SHBindToParent(in ITEMIDLIST pidl, in Guid riid, out object ppv) {
      fixed (Guid* riid_native = &riid) {
        fixed (ITEMIDLIST* pidl_native = &pidl) {
          return SHBindToParent(pidl_native, riid_native, out ppv, (ITEMIDLIST**)null);
        }
      }
    }

    [DllImport("SHELL32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern HRESULT SHBindToParent(ITEMIDLIST* pidl, Guid* riid, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out object ppv, [Optional] ITEMIDLIST** ppidlLast);

    [DllImport("SHELL32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    public static extern HRESULT SHGetMalloc(out System.Com.IMalloc ppMalloc);

    /// <summary>
    /// Same pattern as CoCreateInstance&lt;T&gt;: the IID comes from typeof(T).GUID and the
    /// returned object is cast to T. That cast yields null rather than throwing when the native
    /// call leaves the object null.
    /// </summary>
    [SupportedOSPlatform("windows5.1.2600")]
    public static unsafe HRESULT SHGetImageList<T>(int iImageList, out T ppvObj) where T : class {
      Guid __riid_native = typeof(T).GUID;
      object __ppvObj_local;
      var __retVal = SHGetImageList(iImageList, &__riid_native, out __ppvObj_local);
      ppvObj = (T)__ppvObj_local;
      return __retVal;
    }

    [DllImport("SHELL32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    public static unsafe extern HRESULT SHGetImageList(int iImageList, Guid* riid, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out object ppvObj);
  }
}
