using System;
using System.Diagnostics;

namespace BugMe.Report
{
	/// <summary>
	/// Conatins information about a module.
	/// </summary>
	public class ModuleInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleInformation"/> class.
		/// </summary>
		/// <param name="module">The module.</param>
		public ModuleInformation(ProcessModule module)
		{
			// Copies the OS version resource of each loaded module; missing string fields become
			// empty strings.
			this.Name = module.ModuleName;
			// FileName is not defaulted, unlike the other strings, so it may carry whatever
			// FileVersionInfo reports.
			this.FileName = module.FileVersionInfo.FileName;
			this.InternalName = module.FileVersionInfo.InternalName ?? "";
			this.OriginalFileName = module.FileVersionInfo.OriginalFilename ?? ""; 
			this.FileVersion = module.FileVersionInfo.FileVersion ?? "";
			this.FileDescription = module.FileVersionInfo.FileDescription ?? "";
			this.ProductName = module.FileVersionInfo.ProductName ?? "";
			this.ProductVersion = module.FileVersionInfo.ProductVersion ?? "";
			this.IsDebug = module.FileVersionInfo.IsDebug;
			this.IsPatched = module.FileVersionInfo.IsPatched;
			this.IsPreRelease = module.FileVersionInfo.IsPreRelease;
			this.IsPrivateBuild = module.FileVersionInfo.IsPrivateBuild;
			this.IsSpecialBuild = module.FileVersionInfo.IsSpecialBuild;
			this.Language = module.FileVersionInfo.Language ?? "";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleInformation"/> class.
		/// </summary>
		/// <param name="name">The name of the module.</param>
		/// <param name="fileName">The full path and filename of the module.</param>
		/// <param name="internalName">The module's internal name.</param>
		/// <param name="originalFileName">The original name of the module file.</param>
		/// <param name="fileVersion">The file version of the module.</param>
		/// <param name="fileDescription">Description of the module.</param>
		/// <param name="productName">Name of the product the module is part of.</param>
		/// <param name="productVersion">Version of the product the module is part of.</param>
		/// <param name="isDebug">Indicates whether the file is flagged as a debug build.</param>
		/// <param name="isPatched">Indicates whether the file is flagged as patched.</param>
		/// <param name="isPreRelease">Indicates whether the file is flagged as pre-release.</param>
		/// <param name="isPrivateBuild">Indicates whether the file is flagged as a private build.</param>
		/// <param name="isSpecialBuild">Indicates whether the file is flagged as a special build.</param>
		/// <param name="language">The language of the release of the module.</param>
		public ModuleInformation(string name, string fileName, string internalName, string originalFileName,
			string fileVersion, string fileDescription, string productName, string productVersion,
			bool isDebug, bool isPatched, bool isPreRelease, bool isPrivateBuild, bool isSpecialBuild, string language)
		{
			// Values are stored as given with no null checks, so deserialized modules may carry
			// null strings.
			this.Name = name;
			this.FileName = fileName;
			this.InternalName = internalName;
			this.OriginalFileName = originalFileName;
			this.FileVersion = fileVersion;
			this.FileDescription = fileDescription;
			this.ProductName = productName;
			this.ProductVersion = productVersion;
			this.IsDebug = isDebug;
			this.IsPatched = isPatched;
			this.IsPreRelease = isPreRelease;
			this.IsPrivateBuild = isPrivateBuild;
			this.IsSpecialBuild = isSpecialBuild;
			this.Language = language;
		}

		/// <summary>
		/// Gets the name of the module, e.g. "app.exe".
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }
		
		/// <summary>
		/// Gets the full path and filename of the module, e.g. "C:\Program Files\App\app.exe".
		/// </summary>
		/// <value>Name of the file.</value>
		public string FileName { get; private set; }
		
		/// <summary>
		/// Gets the internal name of the module.
		/// </summary>
		/// <value>The name of the internal.</value>
		public string InternalName { get; private set; }
		
		/// <summary>
		/// Gets the original name of the module file at the time it was when built.
		/// </summary>
		/// <value>The name of the original file.</value>
		public string OriginalFileName { get; private set; }
		
		/// <summary>
		/// Gets the file version of the module.
		/// </summary>
		/// <value>The file version.</value>
		public string FileVersion { get; private set; }
		
		/// <summary>
		/// Gets the description of the module.
		/// </summary>
		/// <value>The file description.</value>
		public string FileDescription { get; private set; }
		
		/// <summary>
		/// Gets the name of the product the module is part of.
		/// </summary>
		/// <value>Name of the product.</value>
		public string ProductName { get; private set; }
		
		/// <summary>
		/// Gets the version of the product the module is part of.
		/// </summary>
		/// <value>Version of the product.</value>
		public string ProductVersion { get; private set; }

		/// <summary>
		/// Gets the indication whether the file is a debug build.
		/// </summary>
		/// <value><c>true</c> if debug; otherwise, <c>false</c>.</value>
		public bool IsDebug { get; private set; }

		/// <summary>
		/// Gets whether the file is flagged as patched.
		/// </summary>
		/// <value><c>true</c> if file is flagged as patched; otherwise, <c>false</c>.</value>
		public bool IsPatched { get; private set; }
		
		/// <summary>
		/// Gets whether the file is flagged as pre-release.
		/// </summary>
		/// <value><c>true</c> if file is flagged as pre-release; otherwise, <c>false</c>.</value>
		public bool IsPreRelease { get; private set; }
		
		/// <summary>
		/// Gets whether the file is flagged as private build.
		/// </summary>
		/// <value><c>true</c> if file is flagged as private build; otherwise, <c>false</c>.</value>
		public bool IsPrivateBuild { get; private set; }
	
		/// <summary>
		/// Gets whether the file is flagged as special build.
		/// </summary>
		/// <value><c>true</c> if file is flagged as special build; otherwise, <c>false</c>.</value>
		public bool IsSpecialBuild { get; private set; }
		
		/// <summary>
		/// Gets the language of the release.
		/// </summary>
		/// <value>The name of the language.</value>
		public string Language { get; private set; }
	}
}
