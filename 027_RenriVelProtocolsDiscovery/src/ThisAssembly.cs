#pragma warning disable
#nullable disable

namespace RenriVel.Protocols.Discovery;

using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

/// <summary>
/// Provides programmatic access to the assembly's metadata as provided at the time of compilation.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The identifier of the git commit from which this assembly was built.
    /// </summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>
    /// The publicly visible version of the assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>
    /// The version of the assembly, content and format as defined in .NET <see cref="Version"/>.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The version of the assembly, content and format as defined in Win32 file version resource.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1577.0";

    /// <summary>
    /// Gets a value indicating whether this build is a public release build.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Gets a value indicating whether this build is a pre-release build.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Gets the date and time that this build was committed.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(639295622000000000, DateTimeKind.Utc);

    /// <summary>
    /// Gets the date and time that contents this build was authored.
    /// </summary>
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639295622000000000, DateTimeKind.Utc);

    /// <summary>
    /// The value of the MSBuild <c>Configuration</c> property for this build
    /// (typically "Debug" or "Release"), or <c>null</c> if it was not set.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// Gets the name of the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Protocols.Discovery";

    /// <summary>
    /// Gets the title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Protocols.Discovery";

    /// <summary>
    /// Gets the root namespace of the assembly.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Protocols.Discovery";
}
