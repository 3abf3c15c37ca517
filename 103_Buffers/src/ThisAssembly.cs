using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;


[ExcludeFromCodeCoverage]
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
internal static class ThisAssembly
{
    /// <summary>
    /// The version number for all Nerdbank.GitVersioning.Tasks-stamped assemblies.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The version number for this assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>
    /// The informational version for this assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>
    /// The full standardized name of the assembly, given the options specified by Directory.Build.props.
    /// </summary>
    /// <remarks>
    /// This typically looks something like: <c>outputassemblyname (targetframework, buildconfiguration)</c>,
    /// such as: <c>MyLibrary (net46, Release)</c>
    /// </remarks>
    internal const string AssemblyTitle = "RenriVel.Utils.Buffers";

    /// <summary>
    /// The configuration that this assembly was built in.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Utils.Buffers";

    /// <summary>
    /// The root namespace of the assembly.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Utils.Buffers";

    /// <summary>
    /// The date of the commit that the assembly was built from, as a UTC date.
    /// (If the original commit was GPG signed, the signature might have been stripped out by GitHub.)
    /// </summary>
    /// <seealso href="https://docs.microsoft.com/dotnet/standard/datetime/persisting-dates#never-use-new-datetime2232455696-datetimekindutc"/>
    internal static readonly DateTime GitCommitAuthorDate = DateTime.ParseExact("20261016-15.49.05.000000", "yyyyMMdd-HH.mm.ss.ffffff", null, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

    /// <summary>
    /// The date of the commit that the assembly was built from, as a UTC date.
    /// (If the original commit was GPG signed, the signature might have been stripped out by GitHub.)
    /// </summary>
    /// <seealso href="https://docs.microsoft.com/dotnet/standard/datetime/persisting-dates#never-use-new-datetime2232455696-datetimekindutc"/>
    internal static readonly DateTime GitCommitDate = DateTime.ParseExact("20261016-15.49.05.000000", "yyyyMMdd-HH.mm.ss.ffffff", null, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
    /// <summary>
    /// The full 40-character commit hash of the commit that the assembly was built from.
    /// </summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
}
