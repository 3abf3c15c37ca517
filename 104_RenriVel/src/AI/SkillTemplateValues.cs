/*
 * Holds a case-insensitive table of template names and values and replaces `${NAME}` tags in text
 * with those values. ForCurrentProfile fills the table from the running profile, and both add
 * methods keep the first value stored for a key. ExpandingSkillsSource wraps every skill from an
 * inner source in an ExpandingSkill. Each ExpandingSkill runs its content through Expand on every
 * read, and takes its frontmatter, resources and scripts straight from the inner skill. All
 * wrappers share one table, so keys added after wrapping show up in later reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Agents.AI;

namespace RenriVel.AI;

/// <summary>
/// Provides the skill-template values accepted by the <c>${NAME}</c> markup.
/// Keys are case-insensitively unique and unresolved names are preserved.
/// </summary>
internal sealed class SkillTemplateValues
{
	/// <summary>
	/// Keys compare ordinally ignoring case, so "Foo" and "FOO" share one entry, and the first
	/// write wins because both add methods use TryAdd.
	/// </summary>
	readonly Dictionary<string, string> values = new(
		StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Creates the values for the current profile.
	/// </summary>
	public static SkillTemplateValues ForCurrentProfile()
	{
		SkillTemplateValues templateValues = new();
		templateValues.AddExplicit("ZALTAVIK_VERSION", BrandingUtils.ShortVersion);
		templateValues.AddExplicit("ZALTAVIK_PROFILE_DIRECTORY", Program.DataStore.Location);
		templateValues.AddExplicit(
			"ZALTAVIK_USER_SKILLS_DIRECTORY",
			Path.Combine(Program.DataStore.Location, "Skills"));
		templateValues.AddExplicit("ZALTAVIK_WEB_HELP_URL", BrandingUtils.WebHelpUrl);
		return templateValues;
	}

	/// <summary>
	/// Adds an explicitly computed value; an existing value for the key is kept.
	/// </summary>
	public void AddExplicit(string key, string value)
	{
		ValidateKey(key);
		ArgumentNullException.ThrowIfNull(value);
		// Unlike TryAddAutomatic, the TryAdd result is discarded here, so the caller cannot tell
		// whether the value was stored.
		values.TryAdd(key, value);
	}

	/// <summary>
	/// Adds an automatic value only when the key is not already defined.
	/// </summary>
	public bool TryAddAutomatic(string key, string value)
	{
		ValidateKey(key);
		ArgumentNullException.ThrowIfNull(value);
		return values.TryAdd(key, value);
	}

	/// <summary>
	/// Expands every valid case-insensitive <c>${NAME}</c> tag in one pass.
	/// Unknown well-formed tags and malformed markup remain unchanged.
	/// </summary>
	public string Expand(string text)
	{
		ArgumentNullException.ThrowIfNull(text);

		// Text with no "${" is returned as the same instance and no builder is allocated.
		int start = text.IndexOf("${", StringComparison.Ordinal);
		if (start < 0)
			return text;

		StringBuilder expanded = new(text.Length);
		int copyStart = 0;

		while (start >= 0) {
			expanded.Append(text, copyStart, start - copyStart);
			int nameStart = start + 2;
			// A tag ends at the first '}' after "${", so in "${A${B}" the name is "A${B". That
			// name fails validation and the whole tag is copied unchanged.
			int end = text.IndexOf('}', nameStart);
			if (end < 0) {
				// With no closing brace the rest of the text is copied as it stands, "${"
				// included.
				expanded.Append(text.AsSpan(start));
				return expanded.ToString();
			}

			string name = text[nameStart..end];
			// Names must follow the key rules, so "${}" and "${ A }" stay literal. The lookup
			// ignores case, so "${zaltavik_version}" matches the ZALTAVIK_VERSION key.
			if (IsValidKey(name) && values.TryGetValue(name, out string? replacement)) {
				expanded.Append(replacement);
			} else {
				expanded.Append(text, start, (end - start) + 1);
			}

			// Scanning resumes after the brace, never inside the inserted value. A value
			// containing "${X}" is therefore inserted literally and not expanded again.
			copyStart = end + 1;
			start = text.IndexOf("${", copyStart, StringComparison.Ordinal);
		}

		// Copies whatever follows the last handled tag.
		expanded.Append(text, copyStart, text.Length - copyStart);
		return expanded.ToString();
	}

	static void ValidateKey(string key)
	{
		// Null, empty and whitespace keys fail here with the standard argument exceptions, before
		// the character rules run.
		ArgumentException.ThrowIfNullOrWhiteSpace(key);
		if (!IsValidKey(key))
			throw new ArgumentException(
				"Skill template keys must start with a letter or underscore and contain only letters, digits, and underscores.",
				nameof(key));
	}

	static bool IsValidKey(string key)
	{
		// char.IsLetter and IsLetterOrDigit accept any Unicode letter or digit, not only ASCII.
		if (key.Length == 0 || (!char.IsLetter(key[0]) && key[0] != '_'))
			return false;

		for (int i = 1; i < key.Length; ++i) {
			if (!char.IsLetterOrDigit(key[i]) && key[i] != '_')
				return false;
		}

		return true;
	}

	/// <summary>
	/// Expands the text of every skill while passing each skill resource and
	/// script through unchanged.
	/// </summary>
	internal sealed class ExpandingSkillsSource : DelegatingAgentSkillsSource
	{
		readonly SkillTemplateValues templateValues;

		public ExpandingSkillsSource(
			AgentSkillsSource innerSource,
			SkillTemplateValues templateValues) : base(innerSource)
		{
			this.templateValues = templateValues;
		}

		public override async System.Threading.Tasks.Task<IList<AgentSkill>> GetSkillsAsync(
			AgentSkillsSourceContext context,
			System.Threading.CancellationToken cancellationToken)
		{
			IList<AgentSkill> innerSkills = await InnerSource
				.GetSkillsAsync(context, cancellationToken)
				.ConfigureAwait(false);

			// Each skill is wrapped on every call; the inner list itself is not modified.
			List<AgentSkill> result = new(innerSkills.Count);
			foreach (AgentSkill skill in innerSkills)
				result.Add(new ExpandingSkill(skill, templateValues));
			return result;
		}
	}

	sealed class ExpandingSkill : AgentSkill
	{
		readonly AgentSkill innerSkill;
		readonly SkillTemplateValues templateValues;

		public ExpandingSkill(
			AgentSkill innerSkill,
			SkillTemplateValues templateValues)
		{
			this.innerSkill = innerSkill;
			this.templateValues = templateValues;
		}

		public override AgentSkillFrontmatter Frontmatter =>
			innerSkill.Frontmatter;

		public override async System.Threading.Tasks.ValueTask<string> GetContentAsync(
			System.Threading.CancellationToken cancellationToken)
		{
			// Expansion runs on every read and the result is not cached.
			string content = await innerSkill.GetContentAsync(cancellationToken)
				.ConfigureAwait(false);
			return templateValues.Expand(content);
		}

		public override async System.Threading.Tasks.ValueTask<AgentSkillResource?>
			GetResourceAsync(
				string name,
				System.Threading.CancellationToken cancellationToken) =>
			await innerSkill.GetResourceAsync(name, cancellationToken)
				.ConfigureAwait(false);

		public override async System.Threading.Tasks.ValueTask<AgentSkillScript?>
			GetScriptAsync(
				string name,
				System.Threading.CancellationToken cancellationToken) =>
			await innerSkill.GetScriptAsync(name, cancellationToken)
				.ConfigureAwait(false);
	}
}
