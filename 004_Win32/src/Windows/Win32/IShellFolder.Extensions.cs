using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class UI_Shell_IShellFolder_Extensions
{
	[OverloadResolutionPriority (1)]
	public static unsafe void ParseDisplayName (this Windows.Win32.UI.Shell.IShellFolder @this, Windows.Win32.Foundation.HWND hwnd, Windows.Win32.System.Com.IBindCtx pbc, Windows.Win32.Foundation.PWSTR pszDisplayName, out Windows.Win32.UI.Shell.Common.ITEMIDLIST* ppidl, ref uint pdwAttributes)
	{
		fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST** ppidlLocal = &ppidl)
			@this.ParseDisplayName (hwnd, pbc, pszDisplayName, null, ppidlLocal, ref pdwAttributes);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void BindToObject<T_riid>(this Windows.Win32.UI.Shell.IShellFolder @this, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl, Windows.Win32.System.Com.IBindCtx pbc, out T_riid ppv) where T_riid : class
	{
		fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
		{
			var riid = typeof (T_riid).GUID;
			object ppvLocal;
			@this.BindToObject (pidlLocal, pbc, &riid, out ppvLocal);
			ppv = (T_riid)ppvLocal;
		}
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void BindToStorage<T_riid>(this Windows.Win32.UI.Shell.IShellFolder @this, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl, Windows.Win32.System.Com.IBindCtx pbc, out T_riid ppv) where T_riid : class
	{
		fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
		{
			var riid = typeof (T_riid).GUID;
			object ppvLocal;
			@this.BindToStorage (pidlLocal, pbc, &riid, out ppvLocal);
			ppv = (T_riid)ppvLocal;
		}
	}

	public static unsafe HRESULT CompareIDs (this Windows.Win32.UI.Shell.IShellFolder @this, Windows.Win32.Foundation.LPARAM lParam, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl1, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl2)
	{
		fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidl2Local = &pidl2) fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidl1Local = &pidl1)
			return @this.CompareIDs (lParam, pidl1Local, pidl2Local);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void CreateViewObject<T_riid>(this Windows.Win32.UI.Shell.IShellFolder @this, Windows.Win32.Foundation.HWND hwndOwner, out T_riid ppv) where T_riid : class
	{
		var riid = typeof (T_riid).GUID;
		object ppvLocal;
		@this.CreateViewObject (hwndOwner, &riid, out ppvLocal);
		ppv = (T_riid)ppvLocal;
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void GetUIObjectOf (this Windows.Win32.UI.Shell.IShellFolder @this, Windows.Win32.Foundation.HWND hwndOwner, uint cidl, Windows.Win32.UI.Shell.Common.ITEMIDLIST** apidl, in Guid riid, out object ppv)
	{
		fixed (Guid* riidLocal = &riid)
			@this.GetUIObjectOf (hwndOwner, cidl, apidl, riidLocal, null, out ppv);
	}

	public static unsafe void GetDisplayNameOf (this Windows.Win32.UI.Shell.IShellFolder @this, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl, Windows.Win32.UI.Shell.SHGDNF uFlags, out Windows.Win32.UI.Shell.Common.STRRET pName)
	{
		fixed (Windows.Win32.UI.Shell.Common.STRRET* pNameLocal = &pName) fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
			@this.GetDisplayNameOf (pidlLocal, uFlags, pNameLocal);
	}

	public static unsafe void SetNameOf (this Windows.Win32.UI.Shell.IShellFolder @this, [Optional] Windows.Win32.Foundation.HWND hwnd, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl, string pszName, Windows.Win32.UI.Shell.SHGDNF uFlags, out Windows.Win32.UI.Shell.Common.ITEMIDLIST* ppidlOut)
	{
		fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST** ppidlOutLocal = &ppidlOut) fixed (char* pszNameLocal = pszName) fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
			@this.SetNameOf (hwnd, pidlLocal, pszNameLocal, uFlags, ppidlOutLocal);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void SetNameOf (this Windows.Win32.UI.Shell.IShellFolder @this, [Optional] Windows.Win32.Foundation.HWND hwnd, in Windows.Win32.UI.Shell.Common.ITEMIDLIST pidl, string pszName, Windows.Win32.UI.Shell.SHGDNF uFlags)
	{
		fixed (char* pszNameLocal = pszName) fixed (Windows.Win32.UI.Shell.Common.ITEMIDLIST* pidlLocal = &pidl)
			@this.SetNameOf (hwnd, pidlLocal, pszNameLocal, uFlags, null);
	}
}
