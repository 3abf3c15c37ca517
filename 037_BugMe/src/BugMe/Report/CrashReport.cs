using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BugMe.Report
{
	/// <summary>
	/// Represents a crash reported by a remote client.
	/// </summary>
	public class CrashReport
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CrashReport"/> class.
		/// </summary>
		/// <param name="productName">The name of the application.</param>
		/// <param name="productVersion">The version of the application.</param>
		/// <param name="exception">The exception caused by the crash.</param>
		public CrashReport(string productName, Version productVersion, Exception exception)
			: this(productName, productVersion, exception, false)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CrashReport"/> class.
		/// </summary>
		/// <param name="productName">The name of the application.</param>
		/// <param name="productVersion">The version of the application.</param>
		/// <param name="exception">The exception caused by the crash.</param>
		/// <param name="silent">Flag if silent mode is on.</param>
		public CrashReport(string productName, Version productVersion, Exception exception, bool silent)
		{
			// Only these three arguments are checked; the silent flag has no invalid value.
			if (productName == null)
				throw new ArgumentNullException("productName");
			if (productVersion == null)
				throw new ArgumentNullException("productVersion");
			if (exception == null)
				throw new ArgumentNullException("exception");

			this.ProductName = productName;
			this.ProductVersion = productVersion;
			this.Silent = silent;
			// Environment and exception details are captured at construction, so the report
			// reflects the process state at the moment it is built.
			this.Environment = new EnvironmentInformation();
			this.Exception = new ExceptionInformation(exception);
			List<ModuleInformation> lstModule = new List<ModuleInformation>();
			// Records every module loaded into the current process, not only those on the failing
			// stack.
			foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
				lstModule.Add(new ModuleInformation(module));
			this.Modules = lstModule.ToArray();
			// Debug identifiers come only from modules that appear in the stack frames of the
			// exception and its inner exceptions.
			this.DebugImages = DebugImageInformation.FromException(exception);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CrashReport"/> class.
		/// </summary>
		/// <param name="productName">The name of the application.</param>
		/// <param name="productVersion">The version of the application.</param>
		/// <param name="silent">Flag if silent mode is on.</param>
		/// <param name="environment">Environment in which the crash occurred.</param>
		/// <param name="exception">Crash information.</param>
		/// <param name="modules">Modules loaded into the application at the time of the crash.</param>
		public CrashReport(string productName, Version productVersion, bool silent, EnvironmentInformation environment, ExceptionInformation exception, IEnumerable<ModuleInformation> modules)
			: this(productName, productVersion, silent, environment, exception, modules, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CrashReport"/> class.
		/// </summary>
		/// <param name="productName">The name of the application.</param>
		/// <param name="productVersion">The version of the application.</param>
		/// <param name="silent">Flag if silent mode is on.</param>
		/// <param name="environment">Environment in which the crash occurred.</param>
		/// <param name="exception">Crash information.</param>
		/// <param name="modules">Modules loaded into the application at the time of the crash.</param>
		/// <param name="debugImages">Code or debug identifiers for modules. May be <see langword="null"/>.</param>
		public CrashReport(string productName, Version productVersion, bool silent, EnvironmentInformation environment, ExceptionInformation exception, IEnumerable<ModuleInformation> modules, IEnumerable<DebugImageInformation>? debugImages)
		{
			// Modules and debug images are not checked here; passing null leaves those properties
			// as empty arrays.
			if (productName == null)
				throw new ArgumentNullException("productName");
			if (productVersion == null)
				throw new ArgumentNullException("productVersion");
			if (environment == null)
				throw new ArgumentNullException("environment");
			if (exception == null)
				throw new ArgumentNullException("exception");

			this.ProductName = productName;
			this.ProductVersion = productVersion;
			this.Silent = silent;
			this.Environment = environment;
			this.Exception = exception;
			
			// Copies the sequence so that later changes by the caller do not affect the report.
			if (modules != null)
			{
				var list = new List<ModuleInformation>(modules);
				this.Modules = list.ToArray();
			}

			// When null, DebugImages keeps its initializer, an empty array, so readers never see
			// null.
			if (debugImages != null)
			{
				var list = new List<DebugImageInformation>(debugImages);
				this.DebugImages = list.ToArray();
			}
		}

		/// <summary>
		/// Gets the name of the application.
		/// </summary>
        public string ProductName { get; } = String.Empty;

		/// <summary>
		/// Gets the version of the application.
		/// </summary>
        public Version ProductVersion { get; } = new Version(0, 0);

		/// <summary>
		/// Gets the flag if silent mode is on.
		/// </summary>
		public bool Silent { get; }
		
		/// <summary>
		/// Gets environment information.
		/// </summary>
		public EnvironmentInformation Environment { get; }

		/// <summary>
		/// Gets exception information.
		/// </summary>
		public ExceptionInformation Exception { get; }

		/// <summary>
		/// Gets modules loaded into the application at the time of the crash.
		/// </summary>
        public ModuleInformation[] Modules { get; } = Array.Empty<ModuleInformation>();

		/// <summary>
		/// Gets debugging identifiers for modules.
		/// </summary>
		/// <value>The debug images.</value>
        public DebugImageInformation[] DebugImages { get; } = Array.Empty<DebugImageInformation>();
	}
}
