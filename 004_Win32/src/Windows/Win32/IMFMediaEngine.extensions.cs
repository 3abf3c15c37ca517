using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Media.MediaFoundation;

namespace Windows.Win32;

/// <summary>
/// These helpers wrap IMFMediaEngine calls that take or return BSTRs, or that take optional out
/// pointers.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Media_MediaFoundation_IMFMediaEngine_Extensions
{
	/// <summary>
	/// Sets the source of the media to play. This method preloads the resource.
	/// </summary>
	/// <param name="pUrl">URL of the resource.</param>
	// HRESULT SetSource([in] BSTR pUrl);
	public static void SetSource(this IMFMediaEngine @this, SafeHandle pUrl)
	{
		bool pUrlAddRefed = false;
		try
		{
			BSTR pUrlLocal;
			if (pUrl is not null)
			{
				pUrl.DangerousAddRef(ref pUrlAddRefed);
				pUrlLocal = (BSTR)pUrl.DangerousGetHandle();
			}
			else
			{
				// Unlike AddElement, a null URL is rejected here before any native call is made.
				// The finally block has nothing to release in that case, because the flag is still
				// false.
				throw new ArgumentNullException(nameof(pUrl));
			}
			@this.SetSource(pUrlLocal);
		}
		finally
		{
			if (pUrlAddRefed)
			{
				pUrl!.DangerousRelease();
			}
		}
	}

	/// <summary>
	/// Retrieves the URL of the current source.
	/// </summary>
	/// <param name="ppUrl">Receives the URL of the source resource.</param>
	// HRESULT GetCurrentSource([out] BSTR *ppUrl);
	public static unsafe void GetCurrentSource(this IMFMediaEngine @this, out SysFreeStringSafeHandle ppUrl)
	{
		// The handle is created empty first, then adopts the returned BSTR only after the call
		// succeeds, so the string is freed exactly once.
		ppUrl = new SysFreeStringSafeHandle(0, true);
		BSTR tempPpUrl;
		@this.GetCurrentSource(&tempPpUrl);
		Marshal.InitHandle(ppUrl, (nint)tempPpUrl);
	}

	/// <summary>
	/// Queries whether the media engine can play a specified audio or video type.
	/// </summary>
	/// <param name="type">MIME type. Optional codec and sample-entry parameters can be specified, as described below.</param>
	/// <param name="pAnswer">
	/// Receives a MF_MEDIA_ENGINE_CANPLAY enumeration type. This parameter is passed uninitialized.
	/// </param>
	// HRESULT CanPlayType([in] BSTR type, [out] MF_MEDIA_ENGINE_CANPLAY *pAnswer);
	public static unsafe void CanPlayType(this IMFMediaEngine @this, SafeHandle type, out MF_MEDIA_ENGINE_CANPLAY pAnswer)
	{
		bool typeAddRefed = false;
		try
		{
			fixed (MF_MEDIA_ENGINE_CANPLAY* pPAnswer = &pAnswer)
			{
				BSTR typeLocal;
				if (type is not null)
				{
					type.DangerousAddRef(ref typeAddRefed);
					typeLocal = (BSTR)type.DangerousGetHandle();
				}
				else
				{
					// A MIME type is required here, so null throws before the native call.
					throw new ArgumentNullException(nameof(type));
				}
				@this.CanPlayType(typeLocal, pPAnswer);
				
			}
		}
		finally
		{
			if (typeAddRefed)
			{
				type!.DangerousRelease();
			}
		}
	}

	/// <summary>
	/// Retrieves the size of the media file in its native resolution.
	/// </summary>
	/// <param name="cx">Receives the size of the video frame, in pixels.</param>
	/// <param name="cy">Receives the size of the video frame, in pixels.</param>
	// HRESULT GetNativeVideoSize([out, optional] DWORD *cx, [out, optional] DWORD *cy);
	public static unsafe void GetNativeVideoSize(this IMFMediaEngine @this, out uint cx, out uint cy)
	{
		fixed (uint* pPCy = &cy)
		fixed (uint* pPCx = &cx)
		{
			@this.GetNativeVideoSize(pPCx, pPCy);
		}
	}
	public static unsafe void GetNativeVideoSize(this IMFMediaEngine @this)
	{
		// Passing null for both pointers discards the results and only makes the native call.
		@this.GetNativeVideoSize(null, null);
	}

	/// <summary>
	/// Retrieves the aspect ratio for the current video.
	/// </summary>
	/// <param name="cx">Receives the numerator of the aspect ratio (the width portion of the ratio).</param>
	/// <param name="cy">Receives the denominator of the aspect ratio (the height portion of the ratio).</param>
	// HRESULT GetVideoAspectRatio([out, optional] DWORD *cx, [out, optional] DWORD *cy);
	public static unsafe void GetVideoAspectRatio(this IMFMediaEngine @this, out uint cx, out uint cy)
	{
		fixed (uint* pPCy = &cy)
		fixed (uint* pPCx = &cx)
		{
			@this.GetVideoAspectRatio(pPCx, pPCy);
		}
	}
	public static unsafe void GetVideoAspectRatio(this IMFMediaEngine @this)
	{
		// Passing null for both pointers discards the results and only makes the native call.
		@this.GetVideoAspectRatio(null, null);
	}
}
