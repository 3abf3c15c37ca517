using System.Linq;
using Microsoft.Agents.AI;

namespace RenriVel.AI;

/// <summary>
/// Creates the <see cref="AgentSkillsProvider"/> used by all chatbot types: the
/// built-in skills followed by the user's own skills found in the data store.
/// </summary>
static class UserSkillsProviderFactory
{
    /// <summary>
    /// When a user skill and a built-in skill share a name, the user's skill is renamed
    /// using the <see cref="UserSkillPrefix"/> to keep skill names unique (and the name is
    /// limited to <see cref="MaxSkillNameLength"/> characters).
    /// </summary>
    const int MaxSkillNameLength = 64;
    /// <summary>
    /// With a 64 limit and the five-character prefix, at most 59 characters of the original name
    /// survive, fewer once a suffix is added.
    /// </summary>
    const string UserSkillPrefix = "user-";

    /// <summary>
    /// Creates an <see cref="AgentSkillsProvider"/> that exposes the built-in skills
    /// together with the skills the user has defined in the "Skills" directory of the data store.
    /// The skill descriptions and instructions are expanded with the current <paramref name="templateValues"/>
    /// (e.g. the user-specific global context and memory content).
    /// </summary>
    /// <param name="builtInSkills">The built-in skills, exposed as-is under their original names.</param>
    /// <param name="templateValues">The values substituted into the skill descriptions and instructions.</param>
    public static AgentSkillsProvider Create(IReadOnlyList<AgentSkill> builtInSkills, SkillTemplateValues templateValues)
    {
        ArgumentNullException.ThrowIfNull(builtInSkills);
        ArgumentNullException.ThrowIfNull(templateValues);

        // The built-in source comes first, so built-in skills keep their names and user skills are
        // the ones renamed.
        var sources = new List<AgentSkillsSource>
        {
            new AgentInMemorySkillsSource(builtInSkills)
        };

        // The folder is checked on every call, so a missing Skills folder just yields the built-in
        // skills alone.
        string skillsDirectory = Path.Combine(Program.DataStore.Location, "Skills");
        if (Directory.Exists(skillsDirectory))
        {
            // No script runner and an empty extension list, so user skill folders are read for
            // content only and their scripts are not run.
            var fileSource = new AgentFileSkillsSource(
                skillsDirectory,
                scriptRunner: null,
                new AgentFileSkillsSourceOptions { AllowedScriptExtensions = [] });

            // Only the file source is wrapped, so the renaming never applies to built-in skills.
            sources.Add(new UserSkillsWithUniqueNamesSource(fileSource, builtInSkills));
        }

        AgentSkillsSource aggregateSource = new AggregatingAgentSkillsSource(sources);
        // Expansion sits outside the aggregate so built-in and user skills get the same template
        // values, and caching wraps it so expansion is not repeated on every lookup.
        AgentSkillsSource expandingSource = new SkillTemplateValues.ExpandingSkillsSource(aggregateSource, templateValues);

        AgentSkillsSource cachingSource = new CachingAgentSkillsSource(expandingSource);
        return new AgentSkillsProvider(cachingSource, new AgentSkillsProviderOptions
        {
            DisableLoadSkillApproval = true
        });
    }

    /// <summary>
    /// Decorates a skills source so that user skills which share a name with other skills
    /// are renamed to keep every skill name unique.
    /// </summary>
    sealed class UserSkillsWithUniqueNamesSource : DelegatingAgentSkillsSource
    {
        /// <summary>
        /// Names that must not be reused by user skills: the built-in skill names.
        /// </summary>
        readonly HashSet<string> reservedNames;

        public UserSkillsWithUniqueNamesSource(AgentSkillsSource innerSource, IEnumerable<AgentSkill> builtInSkills)
            : base(innerSource)
        {
            // Case-insensitive, so a user skill that differs from a built-in only by letter case
            // still counts as a clash.
            reservedNames = new HashSet<string>(builtInSkills.Select(static skill => skill.Frontmatter.Name), StringComparer.OrdinalIgnoreCase);
        }

        public override async Task<IList<AgentSkill>> GetSkillsAsync(AgentSkillsSourceContext context, CancellationToken cancellationToken)
        {
            IList<AgentSkill> innerSkills = await InnerSource.GetSkillsAsync(context, cancellationToken).ConfigureAwait(false);

            // Process user skills (file-based skills) in a deterministic order,
            // and reserve the built-in skill names so user skills cannot take them.
            var usedNames = new HashSet<string>(reservedNames, StringComparer.OrdinalIgnoreCase);
            var resultSkills = new List<AgentSkill>(innerSkills.Count);

            // Skills with no file path sort under the empty string, ahead of file skills, so among
            // equal names the first one met keeps its name and later ones are renamed in the same
            // order each run.
            foreach (AgentSkill skill in innerSkills
                .OrderBy(static skill => (skill as AgentFileSkill)?.Path ?? string.Empty, StringComparer.OrdinalIgnoreCase)
                .ThenBy(static skill => skill.Frontmatter.Name, StringComparer.OrdinalIgnoreCase))
            {
                string name = skill.Frontmatter.Name;
                if (usedNames.Add(name))
                {
                    resultSkills.Add(skill);
                    continue;
                }

                // A clash can be with a built-in or with an earlier user skill of the same name.
                string newName = CreateUniqueName(name, usedNames);

                // The new name is reserved too, so a later skill cannot be given it.
                usedNames.Add(newName);
                resultSkills.Add(new RenamedSkill(skill, newName));
            }

            return resultSkills;
        }

        /// <summary>
        /// Creates a unique name for a renamed skill by prepending <see cref="UserSkillPrefix"/>, and
        /// keeping it to at most <see cref="MaxSkillNameLength"/> characters. The original name is
        /// truncated if needed, and a numeric suffix ("-2", "-3", ...) is appended
        /// if the result still collides with an existing name.
        /// </summary>
        static string CreateUniqueName(string originalName, HashSet<string> usedNames)
        {
            int suffix = 1;
            while (true)
            {
                // The first try has no suffix; numbering starts at "-2" so the unsuffixed name
                // counts as the first.
                string suffixPart = suffix == 1 ? string.Empty : $"-{suffix}";

                // For example, a 70-character name with suffix "-2" keeps 64 - 5 - 2 = 57
                // characters, giving a 64-character result.
                int maxOriginalLength = MaxSkillNameLength - UserSkillPrefix.Length - suffixPart.Length;
                // Trailing hyphens are removed so the cut-off name never ends in "--" before the
                // suffix or just after the prefix.
                string truncatedName = originalName[..Math.Min(originalName.Length, maxOriginalLength)].TrimEnd('-');

                if (truncatedName.Length == 0)
                {
                    // A name made only of hyphens would otherwise leave just the prefix, so
                    // "skill" stands in for it.
                    truncatedName = "skill";
                }

                string candidate = UserSkillPrefix + truncatedName + suffixPart;
                if (!usedNames.Contains(candidate))
                {
                    return candidate;
                }

                suffix++;
            }
        }
    }

    /// <summary>
    /// Exposes an existing skill under a different name, while keeping the original description.
    /// </summary>
    sealed class RenamedSkill : AgentSkill
    {
        readonly AgentSkill innerSkill;

        public RenamedSkill(AgentSkill innerSkill, string name)
        {
            this.innerSkill = innerSkill;

            AgentSkillFrontmatter original = innerSkill.Frontmatter;
            // The frontmatter carries no instructions: content comes from the inner skill via
            // GetContentAsync, rewritten below.
            Frontmatter = new AgentSkillFrontmatter(name, original.Description, compatibility: null)
            {
                License = original.License,
                Compatibility = original.Compatibility,
                AllowedTools = original.AllowedTools,
                Metadata = original.Metadata
            };
        }

        public override AgentSkillFrontmatter Frontmatter { get; }

        public override async ValueTask<string> GetContentAsync(CancellationToken cancellationToken = default)
        {
            string content = await innerSkill.GetContentAsync(cancellationToken).ConfigureAwait(false);

            // Keep the frontmatter name in sync with the (possibly renamed) skill.
            string[] lines = content.Split('\n');
            // Content that does not begin with a "---" line has no frontmatter to rewrite and is
            // returned unchanged.
            if (lines.Length == 0 || lines[0].TrimEnd('\r') != "---")
            {
                return content;
            }

            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.TrimEnd('\r') == "---")
                {
                    break; // end of the frontmatter
                }

                string trimmedLine = line.TrimStart(' ', '\t');
                if (!trimmedLine.StartsWith("name:", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The original indentation and any '\r' are kept so CRLF files keep their line
                // endings.
                string indent = line[..(line.Length - trimmedLine.Length)];
                lines[i] = indent + "name: " + Frontmatter.Name + (line.EndsWith('\r') ? "\r" : string.Empty);
                // Only the first name line within the frontmatter is replaced; if none is found
                // the content is returned unchanged.
                return string.Join('\n', lines);
            }

            return content;
        }

        public override async ValueTask<AgentSkillResource?> GetResourceAsync(
            string name,
            CancellationToken cancellationToken = default)
        {
            return await innerSkill.GetResourceAsync(name, cancellationToken).ConfigureAwait(false);
        }

        public override async ValueTask<AgentSkillScript?> GetScriptAsync(
            string name,
            CancellationToken cancellationToken = default)
        {
            return await innerSkill.GetScriptAsync(name, cancellationToken).ConfigureAwait(false);
        }
    }
}
