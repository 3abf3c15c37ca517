using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.Teams;

/// <summary>Provides programmatic access to property settings and environment metadata for this assembly, including Git source information and version data.</summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly {
    /// <summary>Gets the Git source information for this assembly.</summary>
    internal static readonly DateTime GitCommitDate = new DateTime(639295622000000000L, DateTimeKind.Utc);

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyFileVersion = "11.0.1577.0";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyTitle = "RenriVel.Protocols.Teams";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string RootNamespace = "RenriVel.Protocols.Teams";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyName = "RenriVel.Protocols.Teams";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639295622000000000L, DateTimeKind.Utc);

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const bool IsPublicRelease = true;

    /// <summary>The value of the MSBuild msdbuild property of the same name.</summary>
    internal const bool IsPrerelease = false;
}
