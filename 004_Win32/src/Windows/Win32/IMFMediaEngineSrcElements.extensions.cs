using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Media.MediaFoundation;

namespace Windows.Win32;

/// <summary>
/// These helpers wrap IMFMediaEngineSrcElements. Strings returned as BSTRs are placed in handles
/// that free them, and BSTRs passed in are borrowed from SafeHandles.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Media_MediaFoundation_IMFMediaEngineSrcElements_Extensions
{
	public static unsafe void GetURL(this IMFMediaEngineSrcElements @this, uint index, out SysFreeStringSafeHandle pURL)
	{
		// The handle is created empty and owning before the call. If the call throws, the out
		// value is an empty handle that has nothing to free.
		pURL = new SysFreeStringSafeHandle(0, true);
		BSTR tempPURL;
		@this.GetURL(index, &tempPURL);
		// The handle takes ownership of the returned BSTR only after the call succeeds, so the
		// string is freed when the handle is disposed. A null BSTR produces an empty handle.
		Marshal.InitHandle(pURL, (nint)tempPURL);
	}

	/// <summary>
	/// Retrieves the type of a resource.
	/// </summary>
	/// <param name="index">Zero-based index of the resource.</param>
	/// <param name="pType">Receives the MIME type of the resource, or NULL if no type was specified.</param>
	// HRESULT GetType([in] UINT32 index, [out] BSTR *pType);
	public static unsafe void GetType(this IMFMediaEngineSrcElements @this, uint index, out SysFreeStringSafeHandle pType)
	{
		pType = new SysFreeStringSafeHandle(0, true);
		BSTR tempPType;
		@this.GetType(index, &tempPType);
		Marshal.InitHandle(pType, (nint)tempPType);
	}

	/// <summary>
	/// Retrieves media characteristics for the resource that the audio or video element points to.
	/// </summary>
	/// <param name="index">Zero-based index of the resource.</param>
	/// <param name="pMedia">
	/// Receives a string that specifies the intended media type of the resource, or NULL if no type was specified.
	/// </param>
	// HRESULT GetMedia([in] UINT32 index, [out] BSTR *pMedia);
	public static unsafe void GetMedia(this IMFMediaEngineSrcElements @this, uint index, out SysFreeStringSafeHandle pMedia)
	{
		pMedia = new SysFreeStringSafeHandle(0, true);
		BSTR tempPMedia;
		@this.GetMedia(index, &tempPMedia);
		Marshal.InitHandle(pMedia, (nint)tempPMedia);
	}

	/// <summary>
	/// Adds an audio or video resource to the list.
	/// </summary>
	/// <param name="pURL">URL of the resource. This parameter can be NULL.</param>
	/// <param name="pType">
	/// The MIME type of the resource. If the caller does not know the MIME type, this value can be an empty string or NULL.
	/// </param>
	/// <param name="pMedia">The intended media type of the resource. If the caller does not have this information, it can be NULL.</param>
	// HRESULT AddElement([in] BSTR pURL, [in] BSTR pType, [in] BSTR pMedia);
	public static void AddElement(this IMFMediaEngineSrcElements @this, [Optional] SafeHandle? pURL, [Optional] SafeHandle? pType, [Optional] SafeHandle? pMedia)
	{
		// Each flag records whether AddRef succeeded, so that the finally block releases only the
		// handles that were actually referenced.
		bool pURLAddRefed = false;
		bool pTypeAddRefed = false;
		bool pMediaAddRefed = false;
		try
		{
			BSTR pURLLocal;
			if (pURL is not null)
			{
				pURL.DangerousAddRef(ref pURLAddRefed);
				pURLLocal = (BSTR)pURL.DangerousGetHandle();
			}
			else
			{
				// A null argument is sent as a null BSTR, which the native call accepts for all
				// three parameters.
				pURLLocal = new BSTR();
			}
			BSTR pTypeLocal;
			if (pType is not null)
			{
				pType.DangerousAddRef(ref pTypeAddRefed);
				pTypeLocal = (BSTR)pType.DangerousGetHandle();
			}
			else
			{
				pTypeLocal = new BSTR();
			}
			BSTR pMediaLocal;
			if (pMedia is not null)
			{
				pMedia.DangerousAddRef(ref pMediaAddRefed);
				pMediaLocal = (BSTR)pMedia.DangerousGetHandle();
			}
			else
			{
				pMediaLocal = new BSTR();
			}
			// The AddRef calls keep each handle from being closed, and its BSTR from being freed,
			// while the native call uses it.
			@this.AddElement(pURLLocal, pTypeLocal, pMediaLocal);
		}
		finally
		{
			if (pURLAddRefed)
			{
				pURL!.DangerousRelease();
			}
			if (pTypeAddRefed)
			{
				pType!.DangerousRelease();
			}
			if (pMediaAddRefed)
			{
				pMedia!.DangerousRelease();
			}
		}
	}
}
