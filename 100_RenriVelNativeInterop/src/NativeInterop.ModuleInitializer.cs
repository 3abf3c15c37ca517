using System;
using System.IO;
using System.Reflection;

namespace RenriVel.NativeInterop {
	public static class ModuleInitializer {
		public static void Run() {
			// Must run before any type from RenriVel.Interop is touched, or the runtime fails to
			// resolve it first.
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
			string assemblyFullName = new AssemblyName(args.Name).Name;
			if (assemblyFullName == "RenriVel.Interop") {
				// Always load the assembly from the same place as this assembly
				return Assembly.LoadFrom(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\RenriVel.Interop.dll");
			}
			// Returning null lets other handlers or default probing resolve every other assembly.
			return null;
		}
	}
}
