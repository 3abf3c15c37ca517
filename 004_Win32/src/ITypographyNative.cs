/*
 * Exposes a managed IDWriteTypography implementation to native code. Each ABI_ entry point
 * resolves the managed object from the dispatch pointer, forwards the call, and converts any
 * exception to an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.DirectWrite;
using static System.Runtime.InteropServices.ComWrappers;

/// <summary>Represents a group of typographic features to be applied during text shaping. Typographic features are specified as part of a fontface selection process. Each typographic feature is an OpenType font feature, consisting of a feature tag and a parameter value.</summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface ITypographyNative : IDWriteTypography
{
	/// <summary>
	/// Fixed-address storage, so a raw pointer to this table stays valid in native code.
	/// </summary>
	[FixedAddressValueType]
	public static readonly TypographyVtable Vtable;

	/// <summary>
	/// Adds one feature by value; a thrown exception becomes the HRESULT returned to the caller.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_AddFontFeature(ComInterfaceDispatch* __this_native, DWRITE_FONT_FEATURE fontFeature)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTypography>(__this_native);
			__this.AddFontFeature(fontFeature);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static uint ABI_GetFontFeatureCount(ComInterfaceDispatch* __this_native)
	{
		uint __result = default;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTypography>(__this_native);
			__result = __this.GetFontFeatureCount();
		}
		catch (global::System.Exception __exception__)
		{
			// On exception the HRESULT is returned as a uint, which reads as a very large count.
			__result = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// The caller owns the fontFeature pointer, and the managed method writes the feature at
	/// fontFeatureIndex through it.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_GetFontFeature(ComInterfaceDispatch* __this_native, uint fontFeatureIndex, DWRITE_FONT_FEATURE* fontFeature)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTypography>(__this_native);
			__this.GetFontFeature(fontFeatureIndex, fontFeature);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}
}

/// <summary>
/// Provides the interface ID and a stable vtable address that ComWrappers needs to expose this
/// interface.
/// </summary>
internal unsafe class TypographyMarshaller : IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ITextLayoutDispatch.Vtable);

	/// <summary>
	/// The 16 bytes are read in Guid's byte layout to form the interface ID.
	/// </summary>
	public static System.Guid Iid { get; } = new System.Guid((ReadOnlySpan<byte>)[55, 112, 115, 83, 20, 109, 11, 65, 155, 254, 11, 24, 43, 183, 9, 97]);
}
