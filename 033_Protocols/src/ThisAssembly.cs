#pragma warning disable CS1591

using System;
using System.Diagnostics.CodeAnalysis;


/// <summary>
/// Provides programmatic access to the assembly's version values.
/// </summary>
[ExcludeFromCodeCoverage]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
internal static class ThisAssembly
{
    /// <summary>
    /// The build configuration.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The file version of this assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1725.0";

    /// <summary>
    /// The version string from version.json.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1725+01bf35d52a";

    /// <summary>
    /// The name of this assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Protocols.ImageWay";

    /// <summary>
    /// The title of this assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Protocols.ImageWay";

    /// <summary>
    /// All assemblies built by this project should specify this value as their <see cref="System.Reflection.AssemblyName.Version"/>, via an assembly attribute.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The commit the assembly was built from.
    /// </summary>
    internal const string GitCommitId = "01bf35d52ad5d13400a049ec0c7940f019556dbe";

    /// <summary>
    /// A value indicating whether this is a prerelease build.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// A value indicating whether this is a public release build.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// The root namespace of this assembly.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Protocols.ImageWay";

    /// <summary>
    /// The author date of the commit the assembly was built from.
    /// </summary>
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639310538230000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// The date of the commit the assembly was built from.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639310538230000000L, System.DateTimeKind.Utc);
}
