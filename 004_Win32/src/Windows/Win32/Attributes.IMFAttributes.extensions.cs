using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Windows.Win32.Foundation;
using Windows.Win32.Media.MediaFoundation;
using Windows.Win32.System.Com.StructuredStorage;
using Windows.Win32.System.Ole;

namespace Windows.Win32;

/// <summary>
/// These helpers wrap IMFAttributes. Each pins the key GUID, and any out value, for the duration of
/// a single native call.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Media_MediaFoundation_IMFAttributes_Extensions
{
	/// <summary>
	/// Retrieves the value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pValue">A PROPVARIANT that receives the returned value. Call PropVariantClear to free the returned value.</param>
	/// <returns>If successful, S_OK if the item exists or MF_E_ATTRIBUTENOTFOUND if it does not.</returns>
	// HRESULT GetItem([in] REFGUID guidKey, [out, optional] PROPVARIANT *pValue);
	public static unsafe void GetItem(this IMFAttributes @this, in Guid guidKey, ref PROPVARIANT_unmanaged pValue)
	{
		// The caller's PROPVARIANT is passed by reference, so any value it already holds is
		// overwritten. The caller owns the returned value and must free it.
		fixed (PROPVARIANT_unmanaged* pPValue = &pValue)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetItem(pGuid, pPValue);
		}
	}

	/// <summary>
	/// Retrieves the value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <returns>If successful, S_OK if the item exists or MF_E_ATTRIBUTENOTFOUND if it does not.</returns>
	// HRESULT GetItem([in] REFGUID guidKey, [out, optional] PROPVARIANT *pValue);
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void GetItem(this IMFAttributes @this, in Guid guidKey)
	{
		// A null value pointer asks only whether the key exists. No value is copied out, so there
		// is nothing to free.
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetItem(pGuid, null);
		}
	}

	/// <summary>
	/// Retrieves the data type of the value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the attribute.</param>
	/// <param name="pType">Receives a <see cref="MF_ATTRIBUTE_TYPE"/> enumeration value. This parameter is passed uninitialized.</param>
	/// <returns>Returns an HRESULT. Possible values include the following.</returns>
	// HRESULT GetItemType([in] REFGUID guidKey, [out] MF_ATTRIBUTE_TYPE *pType);
	public static unsafe void GetItemType(this IMFAttributes @this, in Guid guidKey, out MF_ATTRIBUTE_TYPE pType)
	{
		fixed (MF_ATTRIBUTE_TYPE* pPType = &pType)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetItemType(pGuid, pPType);
		}
	}

	/// <summary>
	/// Compares an item in this attribute store against a PROPVARIANT value.
	/// </summary>
	/// <param name="pbResult">Receives the result of the comparison.</param>
	/// <param name="guidKey">Unique key that identifies the attribute. If this method succeeds, it returns S_OK.</param>
	/// <param name="Value">
	/// A PROPVARIANT that contains the value to compare. If the items match, the method succeeds and returns S_OK. If the items do not match, the method fails and returns MF_E_ATTRIBUTENOTFOUND.
	/// </param>
	// HRESULT CompareItem([in] REFGUID guidKey, [in] REFPROPVARIANT Value, [out] BOOL *pbResult);
	public static unsafe void CompareItem(this IMFAttributes @this, in Guid guidKey, in PROPVARIANT Value, out BOOL pbResult)
	{
		fixed (BOOL* pPbResult = &pbResult)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.CompareItem(pGuid, Value, pPbResult);
		}
	}

	/// <summary>
	/// Compares the attributes on this object with the attributes on another object.
	/// </summary>
	/// <param name="pTheirs">Pointer to the <see cref="IMFAttributes"/> interface of another attribute store (the "theirs" attribute store).</param>
	/// <param name="MatchType">
	/// Member of the <see cref="MF_ATTRIBUTES_MATCH_TYPE"/> enumeration that specifies how to perform the comparison.
	/// </param>
	/// <param name="pbResult">Receives the result of the comparison.</param>
	// HRESULT Compare([in, optional] IMFAttributes *pTheirs, [in] MF_ATTRIBUTES_MATCH_TYPE MatchType, [out] BOOL *pbResult);
	public static unsafe void Compare(this IMFAttributes @this, [Optional] IMFAttributes? pTheirs, MF_ATTRIBUTES_MATCH_TYPE MatchType, out BOOL pbResult)
	{
		fixed (BOOL* pPbResult = &pbResult)
		{
			@this.Compare(pTheirs, MatchType, pPbResult);
		}
	}

	/// <summary>
	/// Retrieves a 32-bit unsigned integer associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="punValue">Receives the value.</param>
	// HRESULT GetUINT32([in] REFGUID guidKey, [out] UINT32 *punValue);
	public static unsafe void GetUINT32(this IMFAttributes @this, in Guid guidKey, out uint punValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetUINT32(pGuid, out punValue);
		}
	}

	/// <summary>
	/// Retrieves a 64-bit unsigned integer associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="punValue">Receives the value.</param>
	// HRESULT GetUINT64([in] REFGUID guidKey, [out] UINT64 *punValue);
	public static unsafe void GetUINT64(this IMFAttributes @this, in Guid guidKey, out ulong punValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetUINT64(pGuid, out punValue);
		}
	}

	/// <summary>
	/// Retrieves a double-precision floating-point value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pfValue">Receives the value.</param>
	// HRESULT GetDouble([in] REFGUID guidKey, [out] double *pfValue);
	public static unsafe void GetDouble(this IMFAttributes @this, in Guid guidKey, out double pfValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetDouble(pGuid, out pfValue);
		}
	}

	/// <summary>
	/// Retrieves a GUID value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pguidValue">Receives the value.</param>
	// HRESULT GetGUID([in] REFGUID guidKey, [out] GUID *pguidValue);
	public static unsafe void GetGUID(this IMFAttributes @this, in Guid guidKey, out Guid pguidValue)
	{
		// The out Guid is pinned so the native call writes straight into the caller's variable.
		fixed (Guid* pPguidValue = &pguidValue)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetGUID(pGuid, pPguidValue);
		}
	}

	/// <summary>
	/// Retrieves the length of a wide-character string associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pcchLength">Receives the length of the string, in wide characters, not including the terminating null character.</param>
	// HRESULT GetStringLength([in] REFGUID guidKey, [out] UINT32 *pcchLength);
	public static unsafe void GetStringLength(this IMFAttributes @this, in Guid guidKey, out uint pcchLength)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetStringLength(pGuid, out pcchLength);
		}
	}

	/// <summary>
	/// Copies a wide-character string associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pwszValue">Caller-allocated array that receives the string.</param>
	/// <param name="pcchLength">
	/// Receives the length of the string, in wide characters, not including the terminating null character.
	/// </param>
	// HRESULT GetString([in] REFGUID guidKey, [out, size_is(cchBufSize)] LPWSTR pwszValue, [in] UINT32 cchBufSize, [out, optional] UINT32 *pcchLength);
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void GetString(this IMFAttributes @this, in Guid guidKey, Span<char> pwszValue, ref uint pcchLength)
	{
		// The buffer size passed is the span length in characters. It must leave room for the
		// terminating null, so a string of length n needs at least n + 1 characters.
		fixed (uint* pPcchLength = &pcchLength)
		fixed (char* pPwszValue = &pwszValue.GetPinnableReference())
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetString(pGuid, pPwszValue, (uint)pwszValue.Length, pPcchLength);
		}
	}

	/// <summary>
	/// Copies a wide-character string associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pwszValue">Caller-allocated array that receives the string.</param>
	// HRESULT GetString([in] REFGUID guidKey, [out, size_is(cchBufSize)] LPWSTR pwszValue, [in] UINT32 cchBufSize, [out, optional] UINT32 *pcchLength);
	public static unsafe void GetString(this IMFAttributes @this, in Guid guidKey, Span<char> pwszValue)
	{
		fixed (char* pPwszValue = &pwszValue.GetPinnableReference())
		fixed (Guid* pGuid = &guidKey)
		{
			// Passing null for the length pointer skips reporting the length. The string is still
			// null-terminated inside the buffer.
			@this.GetString(pGuid, pPwszValue, (uint)pwszValue.Length, null);
		}
	}

	/// <summary>
	/// Retrieves a copy of a wide-character string that is associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="ppwszValue">Receives a pointer to the string. The caller must release the memory by calling CoTaskMemFree.</param>
	/// <param name="pcchLength">
	/// Receives the length of the string, in wide characters, not including the terminating null character.
	/// </param>
	// HRESULT GetAllocatedString([in] REFGUID guidKey, [out, size_is(,*pcchLength+1)] LPWSTR *ppwszValue, [out] UINT32 *pcchLength);
	public static unsafe void GetAllocatedString(this IMFAttributes @this, in Guid guidKey, out PWSTR ppwszValue, out uint pcchLength)
	{
		// The caller receives ownership of the returned string and must free it with
		// CoTaskMemFree.
		fixed (PWSTR* pPpwszValue = &ppwszValue)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetAllocatedString(pGuid, pPpwszValue, out pcchLength);
		}
	}

	/// <summary>
	/// Retrieves the size of a binary large object (BLOB) value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pcbBlobSize">Receives the size of the BLOB, in bytes.</param>
	// HRESULT GetBlobSize([in] REFGUID guidKey, [out] UINT32 *pcbBlobSize);
	public static unsafe void GetBlobSize(this IMFAttributes @this, in Guid guidKey, out uint pcbBlobSize)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetBlobSize(pGuid, out pcbBlobSize);
		}
	}

	/// <summary>
	/// Copies a binary large object (BLOB) associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pBuf">Caller-allocated array that receives the BLOB.</param>
	/// <param name="pcbBlobSize">Receives the size of the BLOB, in bytes.</param>
	// HRESULT GetBlob([in] REFGUID guidKey, [out, size_is(cbBufSize)] UINT8 *pBuf, [in] UINT32 cbBufSize, [out, optional] UINT32 *pcbBlobSize);
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void GetBlob(this IMFAttributes @this, in Guid guidKey, byte[] pBuf, ref uint pcbBlobSize)
	{
		fixed (uint* pPcbBlobSize = &pcbBlobSize)
		fixed (Guid* pGuid = &guidKey)
		{
			// A null buffer is passed with a size of 0. The native call then fails rather than
			// this wrapper throwing.
			@this.GetBlob(pGuid, pBuf, (uint)(pBuf?.Length ?? 0), pPcbBlobSize);
		}
	}

	/// <summary>
	/// Copies a binary large object (BLOB) associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to retrieve.</param>
	/// <param name="pBuf">Caller-allocated array that receives the BLOB.</param>
	// HRESULT GetBlob([in] REFGUID guidKey, [out, size_is(cbBufSize)] UINT8 *pBuf, [in] UINT32 cbBufSize, [out, optional] UINT32 *pcbBlobSize);
	public static unsafe void GetBlob(this IMFAttributes @this, in Guid guidKey, byte[] pBuf)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetBlob(pGuid, pBuf, (uint)(pBuf?.Length ?? 0), null);
		}
	}
	/// <summary>
	/// ppBuf receives a buffer that the native side allocates. Freeing it is the caller's
	/// responsibility.
	/// </summary>
	public static unsafe void GetAllocatedBlob(this IMFAttributes @this, in Guid guidKey, byte** ppBuf, out uint pcbSize)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.GetAllocatedBlob(pGuid, ppBuf, out pcbSize);
		}
	}
	/// <summary>
	/// The interface ID requested is the GUID of T. T must therefore be a COM interface type that
	/// carries a GUID, or the query asks for the wrong interface.
	/// </summary>
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void GetUnknown<T>(this IMFAttributes @this, in Guid guidKey, out T ppv) where T : class
	{
		fixed (Guid* pGuid = &guidKey)
		{
			Guid guid_T = typeof(T).GUID;
			@this.GetUnknown(pGuid, &guid_T, out object o);
			// The cast throws InvalidCastException if the returned object does not implement T.
			ppv = (T)o;
		}
	}

	/// <summary>
	/// Sets the value associated with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the attribute.</param>
	/// <param name="Value">A PROPVARIANT that contains the value. The key can be associated with any valid PROPVARIANT type.</param>
	// HRESULT SetItem([in] REFGUID guidKey, [in] REFPROPVARIANT Value);
	public static unsafe void SetItem(this IMFAttributes @this, in Guid guidKey, in PROPVARIANT Value)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetItem(pGuid, Value);
		}
	}

	/// <summary>
	/// Removes a key and its associated value from the object's list of attributes.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item to delete.</param>
	// HRESULT DeleteItem([in] REFGUID guidKey);
	public static unsafe void DeleteItem(this IMFAttributes @this, in Guid guidKey)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.DeleteItem(pGuid);
		}
	}

	/// <summary>
	/// Associates a 32-bit unsigned integer with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="unValue">Value to associate with the key.</param>
	// HRESULT SetUINT32([in] REFGUID guidKey, [in] UINT32 unValue);
	public static unsafe void SetUINT32(this IMFAttributes @this, in Guid guidKey, uint unValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetUINT32(pGuid, unValue);
		}
	}

	/// <summary>
	/// Associates a 64-bit unsigned integer with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="unValue">Value to associate with the key.</param>
	// HRESULT SetUINT64([in] REFGUID guidKey, [in] UINT64 unValue);
	public static unsafe void SetUINT64(this IMFAttributes @this, in Guid guidKey, ulong unValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetUINT64(pGuid, unValue);
		}
	}

	/// <summary>
	/// Associates a double-precision floating-point value with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="fValue">Value to associate with the key.</param>
	// HRESULT SetDouble([in] REFGUID guidKey, [in] double fValue);
	public static unsafe void SetDouble(this IMFAttributes @this, in Guid guidKey, double fValue)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetDouble(pGuid, fValue);
		}
	}

	/// <summary>
	/// Associates a GUID value with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="guidValue">Value to associate with the key.</param>
	// HRESULT SetGUID([in] REFGUID guidKey, [in] REFGUID guidValue);
	public static unsafe void SetGUID(this IMFAttributes @this, in Guid guidKey, in Guid guidValue)
	{
		fixed (Guid* pGuidValue = &guidValue)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetGUID(pGuid, pGuidValue);
		}
	}

	/// <summary>
	/// Associates a null-terminated wide-character string with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="wszValue">Pointer to a null-terminated wide-character string. The method copies the string.</param>
	// HRESULT SetString([in] REFGUID guidKey, [in, string] LPCWSTR wszValue);
	public static unsafe void SetString(this IMFAttributes @this, in Guid guidKey, string? wszValue)
	{
		// A null string pins to a null pointer. A non-null string is passed null-terminated.
		fixed (char* pWszValue = wszValue)
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetString(pGuid, pWszValue);
		}
	}

	/// <summary>
	/// Associates a binary large object (BLOB) with a key.
	/// </summary>
	/// <param name="guidKey">Unique key that identifies the item. If this key exists, the method replaces the value.</param>
	/// <param name="pBuf">Pointer to a buffer that contains the BLOB.</param>
	// HRESULT SetBlob([in] REFGUID guidKey, [out, size_is(cbBufSize)] const UINT8 *pBuf, [in] UINT32 cbBufSize);
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void SetBlob(this IMFAttributes @this, in Guid guidKey, byte[] pBuf)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			// The BLOB size is always the array length. A null array is sent as null with a size
			// of 0.
			@this.SetBlob(pGuid, pBuf, (uint)(pBuf?.Length ?? 0));
		}
	}
	public static unsafe void SetUnknown(this IMFAttributes @this, in Guid guidKey, object? pUnknown)
	{
		fixed (Guid* pGuid = &guidKey)
		{
			@this.SetUnknown(pGuid, pUnknown);
		}
	}

	/// <summary>
	/// Retrieves an attribute value by specifying the attribute index.
	/// </summary>
	/// <param name="unIndex">Attribute index. Use the GetCount method to get a count of the attributes.</param>
	/// <param name="pguidKey">Receives the GUID for the attribute at position nIndex. This parameter can be NULL.</param>
	/// <param name="pValue">
	/// A PROPVARIANT that receives the attribute value at position nIndex. The caller must initialize the PROPVARIANT and should call PropVariantClear to free the value when no longer needed.
	/// This parameter can be NULL.
	/// </param>
	// HRESULT GetItemByIndex([in] UINT32 unIndex, [out] GUID *pguidKey, [out, optional] PROPVARIANT *pValue);
	public static unsafe void GetItemByIndex(this IMFAttributes @this, uint unIndex, out Guid pguidKey, ref PROPVARIANT_unmanaged pValue)
	{
		// The caller must initialize the PROPVARIANT before the call and free it after.
		fixed (PROPVARIANT_unmanaged* pPValue = &pValue)
		fixed (Guid* pPguidKey = &pguidKey)
		{
			@this.GetItemByIndex(unIndex, pPguidKey, pPValue);
		}
	}
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void GetItemByIndex(this IMFAttributes @this, uint unIndex, out Guid pguidKey)
	{
		fixed (Guid* pPguidKey = &pguidKey)
		{
			// A null value pointer retrieves only the key at the index.
			@this.GetItemByIndex(unIndex, pPguidKey, null);
		}
	}
}
