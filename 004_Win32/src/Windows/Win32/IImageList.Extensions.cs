using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Runtime.InteropServices;
using System;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class UI_Controls_IImageList_Extensions
{
	public static void Add (this Windows.Win32.UI.Controls.IImageList @this, [global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hbmImage, [Optional][global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hbmMask, out int pi)
	{
		bool hbmImageAddRef = false;
		bool hbmMaskAddRef = false;
		try
		{
			Windows.Win32.Graphics.Gdi.HBITMAP hbmImageLocal;
			if (hbmImage is null)
				throw new ArgumentNullException(nameof (hbmImage));
			else
				hbmImage.DangerousAddRef(ref hbmImageAddRef);
			hbmImageLocal = (Windows.Win32.Graphics.Gdi.HBITMAP)hbmImage.DangerousGetHandle();
			Windows.Win32.Graphics.Gdi.HBITMAP hbmMaskLocal;
			if (hbmMask is null)
				hbmMaskLocal = new Windows.Win32.Graphics.Gdi.HBITMAP(0);
			else
			{
				hbmMask.DangerousAddRef(ref hbmMaskAddRef);
				hbmMaskLocal = (Windows.Win32.Graphics.Gdi.HBITMAP)hbmMask.DangerousGetHandle();
			}
			@this.Add (hbmImageLocal, hbmMaskLocal, out pi);
		}
		finally
		{
			if (hbmImageAddRef)
				hbmImage.DangerousRelease();
			if (hbmMaskAddRef)
				hbmMask.DangerousRelease();
		}
	}

	public static void ReplaceIcon (this Windows.Win32.UI.Controls.IImageList @this, int i, [global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hicon, out int pi)
	{
		bool hiconAddRef = false;
		try
		{
			Windows.Win32.UI.WindowsAndMessaging.HICON hiconLocal;
			if (hicon is null)
				throw new ArgumentNullException(nameof (hicon));
			else
				hicon.DangerousAddRef(ref hiconAddRef);
			hiconLocal = (Windows.Win32.UI.WindowsAndMessaging.HICON)hicon.DangerousGetHandle();
			@this.ReplaceIcon (i, hiconLocal, out pi);
		}
		finally
		{
			if (hiconAddRef)
				hicon.DangerousRelease();
		}
	}

	public static void Replace (this Windows.Win32.UI.Controls.IImageList @this, int i, [global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hbmImage, [Optional][global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hbmMask)
	{
		bool hbmImageAddRef = false;
		bool hbmMaskAddRef = false;
		try
		{
			Windows.Win32.Graphics.Gdi.HBITMAP hbmImageLocal;
			if (hbmImage is null)
				throw new ArgumentNullException(nameof (hbmImage));
			else
				hbmImage.DangerousAddRef(ref hbmImageAddRef);
			hbmImageLocal = (Windows.Win32.Graphics.Gdi.HBITMAP)hbmImage.DangerousGetHandle();
			Windows.Win32.Graphics.Gdi.HBITMAP hbmMaskLocal;
			if (hbmMask is null)
				hbmMaskLocal = new Windows.Win32.Graphics.Gdi.HBITMAP(0);
			else
			{
				hbmMask.DangerousAddRef(ref hbmMaskAddRef);
				hbmMaskLocal = (Windows.Win32.Graphics.Gdi.HBITMAP)hbmMask.DangerousGetHandle();
			}
			@this.Replace (i, hbmImageLocal, hbmMaskLocal);
		}
		finally
		{
			if (hbmImageAddRef)
				hbmImage.DangerousRelease();
			if (hbmMaskAddRef)
				hbmMask.DangerousRelease();
		}
	}

	public static void AddMasked (this Windows.Win32.UI.Controls.IImageList @this, [global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hbmImage, Windows.Win32.Foundation.COLORREF crMask, out int pi)
	{
		bool hbmImageAddRef = false;
		try
		{
			Windows.Win32.Graphics.Gdi.HBITMAP hbmImageLocal;
			if (hbmImage is null)
				throw new ArgumentNullException(nameof (hbmImage));
			else
				hbmImage.DangerousAddRef(ref hbmImageAddRef);
			hbmImageLocal = (Windows.Win32.Graphics.Gdi.HBITMAP)hbmImage.DangerousGetHandle();
			@this.AddMasked (hbmImageLocal, crMask, out pi);
		}
		finally
		{
			if (hbmImageAddRef)
				hbmImage.DangerousRelease();
		}
	}

	public static unsafe void Draw (this Windows.Win32.UI.Controls.IImageList @this, in Windows.Win32.UI.Controls.IMAGELISTDRAWPARAMS pimldp)
	{
		fixed (Windows.Win32.UI.Controls.IMAGELISTDRAWPARAMS* pimldpLocal = &pimldp)
			@this.Draw (pimldpLocal);
	}

	public static unsafe void GetIcon (this Windows.Win32.UI.Controls.IImageList @this, int i, uint flags, out DestroyIconSafeHandle picon)
	{
		picon = new(0, true);
		Windows.Win32.UI.WindowsAndMessaging.HICON piconLocal;
		@this.GetIcon (i, flags, &piconLocal);
		Marshal.InitHandle(picon, (nint)piconLocal);
	}

	public static unsafe void GetImageInfo (this Windows.Win32.UI.Controls.IImageList @this, int i, out Windows.Win32.UI.Controls.IMAGEINFO pImageInfo)
	{
		fixed (Windows.Win32.UI.Controls.IMAGEINFO* pImageInfoLocal = &pImageInfo)
			@this.GetImageInfo (i, pImageInfoLocal);
	}

	public static unsafe void Merge (this Windows.Win32.UI.Controls.IImageList @this, int i1, object punk2, int i2, int dx, int dy, in Guid riid, out void* ppv)
	{
		fixed (void** ppvLocal = &ppv) fixed (Guid* riidLocal = &riid)
			@this.Merge (i1, punk2, i2, dx, dy, riidLocal, ppvLocal);
	}

	public static unsafe void Clone (this Windows.Win32.UI.Controls.IImageList @this, in Guid riid, out void* ppv)
	{
		fixed (void** ppvLocal = &ppv) fixed (Guid* riidLocal = &riid)
			@this.Clone (riidLocal, ppvLocal);
	}

	public static unsafe void GetImageRect (this Windows.Win32.UI.Controls.IImageList @this, int i, out Windows.Win32.Foundation.RECT prc)
	{
		fixed (Windows.Win32.Foundation.RECT* prcLocal = &prc)
			@this.GetImageRect (i, prcLocal);
	}

	public static unsafe void SetBkColor (this Windows.Win32.UI.Controls.IImageList @this, Windows.Win32.Foundation.COLORREF clrBk, out Windows.Win32.Foundation.COLORREF pclr)
	{
		fixed (Windows.Win32.Foundation.COLORREF* pclrLocal = &pclr)
			@this.SetBkColor (clrBk, pclrLocal);
	}

	public static unsafe void GetBkColor (this Windows.Win32.UI.Controls.IImageList @this, out Windows.Win32.Foundation.COLORREF pclr)
	{
		fixed (Windows.Win32.Foundation.COLORREF* pclrLocal = &pclr)
			@this.GetBkColor (pclrLocal);
	}

	public static unsafe void GetDragImage (this Windows.Win32.UI.Controls.IImageList @this, out Point ppt, out Point pptHotspot, in Guid riid, out void* ppv)
	{
		fixed (void** ppvLocal = &ppv) fixed (Guid* riidLocal = &riid) fixed (Point* pptHotspotLocal = &pptHotspot) fixed (Point* pptLocal = &ppt)
			@this.GetDragImage (pptLocal, pptHotspotLocal, riidLocal, ppvLocal);
	}

	public static unsafe void GetDragImage (this Windows.Win32.UI.Controls.IImageList @this, in Guid riid, out void* ppv)
	{
		fixed (void** ppvLocal = &ppv) fixed (Guid* riidLocal = &riid)
		{
			@this.GetDragImage (null, null, riidLocal, ppvLocal);
		}
	}

	public static unsafe void GetItemFlags (this Windows.Win32.UI.Controls.IImageList @this, int i, out Windows.Win32.UI.Controls.IMAGE_LIST_ITEM_FLAGS dwFlags)
	{
		fixed (Windows.Win32.UI.Controls.IMAGE_LIST_ITEM_FLAGS* dwFlagsLocal = &dwFlags)
			@this.GetItemFlags (i, dwFlagsLocal);
	}
}
