/*
 * Exposes assembly build metadata, including configuration, assembly and file versions, name, root
 * namespace, commit identifier and commit dates, as internal constants and read-only fields for
 * use inside this assembly. Compiler warnings are turned off for the class and restored after it,
 * and the class is excluded from code coverage.
 */
#pragma warning disable
using System;

[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.10.94.57001")]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.1560.64504";
    internal const string AssemblyInformationalVersion = "1.0.1560+fbf8bfe281";
    internal const string AssemblyName = "RenriVel.Push.Api.Client";
    internal const string AssemblyTitle = "RenriVel.Push.Api.Client";
    internal const string AssemblyVersion = "1.0.0.0";
    internal const string GitCommitId = "fbf8bfe28146056ed99fae3a6d9bbab0d75d6ba5";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Push.Api.Client";
    /// <summary>
    /// Both commit dates are built from UTC tick counts.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);
}
#pragma warning restore
