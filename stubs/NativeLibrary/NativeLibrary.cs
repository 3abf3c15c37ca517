// Stand-in for System.Runtime.InteropServices.NativeLibrary (.NET Core 3+), which net48 lacks.
// Load/Free use the platform loader (dlopen/dlclose; LoadLibrary/FreeLibrary on Windows).
// net48/Mono has no per-assembly DllImport resolver hook: SetDllImportResolver keeps the resolver
// (only one per assembly, a second call throws, as in .NET), but the runtime never calls it; under
// Mono the library name mapping is done by a <dllmap> in the assembly's .config instead.
using System.Collections.Generic;
using System.Reflection;

namespace System.Runtime.InteropServices
{
    public delegate IntPtr DllImportResolver(string libraryName, Assembly assembly, DllImportSearchPath? searchPath);

    public static class NativeLibrary
    {
        private static readonly Dictionary<Assembly, DllImportResolver> resolvers = new Dictionary<Assembly, DllImportResolver>();

        public static void SetDllImportResolver(Assembly assembly, DllImportResolver resolver)
        {
            if (assembly == null) throw new ArgumentNullException(nameof(assembly));
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            lock (resolvers)
            {
                if (resolvers.ContainsKey(assembly)) throw new InvalidOperationException("A resolver is already set for the assembly.");
                resolvers[assembly] = resolver;
            }
        }

        public static IntPtr Load(string libraryPath)
        {
            if (libraryPath == null) throw new ArgumentNullException(nameof(libraryPath));
            var handle = Environment.OSVersion.Platform == PlatformID.Win32NT ? LoadLibrary(libraryPath) : dlopen(libraryPath, RTLD_NOW);
            if (handle == IntPtr.Zero) throw new DllNotFoundException(libraryPath);
            return handle;
        }

        public static void Free(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) FreeLibrary(handle); else dlclose(handle);
        }

        private const int RTLD_NOW = 2;

        [DllImport("libdl")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl")]
        private static extern int dlclose(IntPtr handle);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr handle);
    }
}
