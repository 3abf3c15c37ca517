/*
 * Opens a registry subkey under a chosen 32- or 64-bit view. _openSubKey reads the parent key's
 * raw handle out of RegistryKey internals, then calls RegOpenKeyEx with read or write rights
 * combined with the view flag. It wraps the returned handle back into a RegistryKey through a
 * non-public constructor. On Mono it calls the managed OpenSubKey instead, and the view option is
 * not passed.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RenriVel.Utils
{
	internal class PRegistry
	{
		public enum RegistryRights
		{
			ReadKey = (int)(131097u),
			WriteKey = 131078
		}
		public enum RegWow64Options
		{
			None = 0x0,
			KEY_WOW64_64KEY = 0x0100,
			KEY_WOW64_32KEY = 0x0200
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		public static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int ulOptions, int samDesired, out int phkResult);

		public static RegistryKey _openSubKey(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
		{
			if (Type.GetType("Mono.Runtime") != null)
				return parentKey.OpenSubKey(subKeyName, writable);

			// Returns null when there is no parent or its handle is zero, and a nonzero
			// RegOpenKeyEx status also yields null rather than an exception.
			if (parentKey == null || (_getRegistryKeyHandle(parentKey) == System.IntPtr.Zero)) return null;
			int winAccess = (int)RegistryRights.ReadKey;
			if (writable) winAccess = (int)RegistryRights.WriteKey;
			int result;
			// The view flag is ORed into the access mask: WriteKey 131078 with KEY_WOW64_64KEY
			// 0x0100 gives 131334.
			if (RegOpenKeyEx(_getRegistryKeyHandle(parentKey), subKeyName, 0, winAccess | (int)options, out result) != 0) return null;
			return _pointerToRegistryKey((IntPtr)result, writable, false);
		}

		private static IntPtr _getRegistryKeyHandle(RegistryKey registryKey)
		{
			Type regType = typeof(RegistryKey);
			// Looks for the handle field under either private name, then falls back to a
			// non-public InternalHandle property.
			FieldInfo hkeyField = regType.GetField("hkey", BindingFlags.Instance | BindingFlags.NonPublic)
				?? regType.GetField("_hkey", BindingFlags.Instance | BindingFlags.NonPublic);

			if (hkeyField != null)
				return ((SafeHandle)hkeyField.GetValue(registryKey)).DangerousGetHandle();

			return (IntPtr)regType.GetProperty("InternalHandle",
									   BindingFlags.Instance | BindingFlags.NonPublic)
					.GetValue(registryKey, null);
		}

		private static RegistryKey _pointerToRegistryKey(IntPtr hKey, bool writable, bool ownsHandle)
		{
			var privateConstructors = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

			// ownsHandle comes from the caller, and _openSubKey passes false.
			object safeHandle = new SafeRegistryHandle(hKey, ownsHandle);
			var constructorTypes = new[] { typeof(SafeRegistryHandle), typeof(bool), typeof(RegistryView) };

			var constructorInfo = typeof(RegistryKey).GetConstructor(privateConstructors, null, constructorTypes, null);
			return (RegistryKey)constructorInfo.Invoke(new[] { safeHandle, writable, 0 });
		}
	}
}
