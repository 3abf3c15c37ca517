using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenriVel.AI.Chat;

/// <summary>
/// Works out which API an endpoint at its base URL serves. The address is compared with the
/// known hosts, and a rejected request decides the next step through the status code and the
/// names in the response.
/// </summary>
internal static class AIProviderDetection
{
	private static readonly HashSet<string> chatCompletionsHosts = new (StringComparer.OrdinalIgnoreCase)
	{
		"generativelanguage.googleapis.com",
		"api.deepseek.com",
		"api.mistral.ai",
		"api.together.xyz",
		"api.groq.com"
	};

	/// <summary>
	/// This is the upper bound on detection requests. The chain of three APIs plus the feature
	/// steps fits within it, and a null-status retry cannot loop past it.
	/// </summary>
	public const int MaxAttempts = 8;

	/// <summary>Gets the profile to begin the detection with.</summary>
	public static AIProviderProfile GetSeed(Uri baseUri, AIProviderProfile profileOfAnotherModel,
		string? model = null)
	{
		return GetSeedWithReason(baseUri, profileOfAnotherModel, model).Profile;
	}

	/// <summary>
	/// Gets the profile to begin the detection with and states why.
	/// </summary>
	public static AIProviderSeed GetSeedWithReason(Uri baseUri, AIProviderProfile? profileOfAnotherModel,
		string? model = null)
	{
		// The seed is chosen before the endpoint features are added, so a profile taken over from
		// another model of the same endpoint also gets web search switched on where the gateway
		// needs it.
		var seed = GetSeedWithoutEndpointFeatures(baseUri, profileOfAnotherModel, model);
		return seed with { Profile = WithEndpointFeatures(seed.Profile, baseUri) };
	}

	/// <summary>
	/// Describes what is part of the serving API itself instead of a feature the user turns on.
	/// </summary>
	public static AIProviderProfile WithEndpointFeatures(AIProviderProfile profile, Uri baseUri)
	{
		// Applying the policy to a Chat Completions profile here would adapt it and present the
		// result as detected. The policy still adapts any profile before a request is sent.
		var requiresGateway = AIChatGatewayWebSearchPolicy.GetTool(baseUri) != null &&
			profile.Api is AIProviderApi.Responses or AIProviderApi.Messages;
		return requiresGateway
			? profile with { HostedWebSearch = true }
			: profile;
	}

	private static AIProviderSeed GetSeedWithoutEndpointFeatures(Uri baseUri,
		AIProviderProfile? profileOfAnotherModel, string? model)
	{
		// Requesty is checked before the host list because it serves both APIs, and the model
		// prefix decides which one applies.
		if (AIChatRequestyResponsesStreamPolicy.IsRequesty(baseUri))
		{
			return GetRequestySeed(baseUri.IdnHost, model);
		}

		var seed = GetHostSeed(baseUri);
		// A profile detected for another model of the same endpoint wins over the host guess only
		// when its API differs. It is replaced by the fresh default profile for that API, so the
		// other model's switched-off features are not carried over.
		if (profileOfAnotherModel == null || profileOfAnotherModel.Api == seed.Profile.Api)
		{
			return seed;
		}

		return profileOfAnotherModel.Api switch
		{
			AIProviderApi.ChatCompletions => new AIProviderSeed(AIProviderProfile.ChatCompletions,
				"another model of this endpoint was detected with Chat Completions"),
			AIProviderApi.Messages => new AIProviderSeed(AIProviderProfile.AnthropicMessages,
				"another model of this endpoint was detected with the Anthropic Messages API"),
			_ => new AIProviderSeed(AIProviderProfile.StatelessResponses,
				"another model of this endpoint was detected with the Responses API")
		};
	}

	private static AIProviderSeed GetHostSeed(Uri baseUri)
	{
		var host = baseUri.IdnHost;
		// The host is compared in its IDN (punycode) form. The Azure suffixes include the leading
		// dot, so a host such as "xopenai.azure.com" does not match.
		if (host.Equals("api.openai.com", StringComparison.OrdinalIgnoreCase) ||
			host.EndsWith(".openai.azure.com", StringComparison.OrdinalIgnoreCase) ||
			host.EndsWith(".services.ai.azure.com", StringComparison.OrdinalIgnoreCase))
		{
			return new AIProviderSeed(AIProviderProfile.OpenAIResponses,
				$"OpenAI host {host}: full Responses profile");
		}

		// A Foundry Anthropic endpoint is its own resource host. Deciding this from the path
		// alone would call any host serving a path ending in /anthropic an Anthropic endpoint.
		if (AIChatAnthropic.IsAnthropicHost(baseUri) ||
			baseUri.AbsolutePath.TrimEnd('/').EndsWith("/anthropic", StringComparison.OrdinalIgnoreCase))
		{
			return new AIProviderSeed(AIProviderProfile.AnthropicMessages,
				$"Anthropic endpoint {baseUri}: Anthropic Messages API");
		}

		// The lookup ignores case, and only exact host names match, so a subdomain of a listed
		// host falls through to the unknown-host profile.
		if (chatCompletionsHosts.Contains(host))
		{
			return new AIProviderSeed(AIProviderProfile.ChatCompletions,
				$"host {host} is known to support only Chat Completions");
		}

		return new AIProviderSeed(AIProviderProfile.StatelessResponses,
			$"unknown host {host}: Responses without stored responses and hosted tools");
	}

	private static AIProviderSeed GetRequestySeed(string host, string? model)
	{
		return model != null && (model.StartsWith("openai/", StringComparison.OrdinalIgnoreCase) ||
			model.StartsWith("openai-responses/", StringComparison.OrdinalIgnoreCase))
			? new AIProviderSeed(AIProviderProfile.StatelessResponses,
				$"Requesty host {host}, OpenAI model {model}: Responses without stored responses")
			: new AIProviderSeed(AIProviderProfile.ChatCompletions,
				$"Requesty host {host}: Chat Completions, its main API");
	}

	/// <summary>
	/// The order of the checks matters: stopping causes come before named features, named features
	/// before a missing model, and the unspecific fallbacks last. A null status without
	/// confirmation means the response could not be processed, and a null profile in the returned
	/// step means no profile is left to try.
	/// </summary>
	public static AIProviderDetectionStep GetNextStep(AIProviderProfile current, int? statusCode,
		string? responseBody, string? model, bool confirmed = false)
	{
		if (statusCode == null && confirmed)
		{
			// A confirmed profile stays. The request can still fail for other reasons, but a
			// rejection of the profile that was just verified would only confuse the user.
			return AIProviderDetectionStep.Stop("the response could not be processed; the confirmed profile is kept");
		}

		if (statusCode == null)
		{
			// The response could not be processed, for example because a gateway did not keep the
			// streaming API's format. Move to the next API instead of blaming the settings. The
			// detection is limited to MaxAttempts, so a difference between detecting and sending
			// does not loop.
			return AIProviderDetectionStep.Retry(GetNextApi(current),
				"the response could not be processed; switching to the next API");
		}

		// A rate limit, an invalid key, a timeout or a server error is not caused by a setting.
		if (statusCode is 401 or 403 or 408 or 429 or (>= 500 and not 501))
		{
			return AIProviderDetectionStep.Stop($"HTTP {statusCode} is an authentication, quota, timeout or server error");
		}

		// Matching below is by lowercase substrings, so every literal compared against text must
		// itself be lowercase. A null body becomes empty and matches nothing, so it falls through
		// to the unspecific steps.
		var text = responseBody?.ToLowerInvariant() ?? string.Empty;
		if (statusCode is 404 or 405 or 501)
		{
			// ollama reports "404 page not found" for a path it does not serve even under
			// /v1, so the named model's own not-found response is the only
			// thing that says the model really is missing.
			if (!IsModelNotFound(text, model))
			{
				return AIProviderDetectionStep.Retry(GetNextApi(current),
					$"HTTP {statusCode}: the {current.Api} endpoint is not implemented; switching to the next API");
			}
			return AIProviderDetectionStep.Stop($"HTTP {statusCode}: the model was not found");
		}

		// OpenAI answers with 400, Anthropic with 422.
		if (statusCode is not (400 or 422))
		{
			return AIProviderDetectionStep.Stop($"HTTP {statusCode} is not caused by the API or a feature");
		}

		if (IsAccountLimit(text))
		{
			return AIProviderDetectionStep.Stop($"HTTP {statusCode}: an account usage, quota, billing or rate limit");
		}

		// Nothing about the API can fix content the service will not read. Trying every API
		// only adds rejections that say the same thing, and misses the native API a gateway
		// such as Bifrost routes attachments to. The user has to remove the attachment.
		if (AIChatServiceError.IsUnsupportedAttachmentFormat(text, null))
		{
			return AIProviderDetectionStep.Stop($"HTTP {statusCode}: an attachment format the service cannot read");
		}

		// One message naming a feature or a capability is the answer itself, no matter how many
		// capabilities are still enabled.
		var named = DisableNamedFeature(current, text);
		if (named != null)
		{
			return AIProviderDetectionStep.Retry(named.Value.Profile,
				$"HTTP {statusCode} names a feature: {named.Value.Reason}");
		}

		// A message that names the model as not found means the API, the features and the
		// settings were all accepted, and continuing would only repeat the question. This has
		// to be checked before the features are switched off, because switching one off reruns
		// the request against the same missing model.
		if (IsModelNotFound(text, model))
		{
			return AIProviderDetectionStep.Stop($"HTTP {statusCode}: the model was not found");
		}

		// Only the configured values are proven to work. Switching one off turns a 400 that
		// names nothing into an answer between an error that persists with the same settings
		// and an empty response that depends on the model. Detecting again and writing the
		// result are the options that can be accepted deliberately.
		if (confirmed)
		{
			return AIProviderDetectionStep.Stop($"unspecific HTTP {statusCode}: the confirmed profile is kept");
		}

		// A 400 that names nothing can be the hosted tools or deferred tool loading being
		// rejected together with a configuration the API does accept. All of them are off
		// before the API is changed.
		var withoutHostedTools = WithoutHostedTools(current);
		if (withoutHostedTools != null)
		{
			return AIProviderDetectionStep.Retry(withoutHostedTools,
				$"unspecific HTTP {statusCode}: switching off the hosted tools and deferred tool loading");
		}

		// The API chain runs Responses, then Messages, then Chat Completions, and nothing follows.
		// The features are only switched off one at a time once Chat Completions is reached, so
		// every API gets tried first.
		var nextApi = GetNextApi(current);
		if (nextApi != null)
		{
			return AIProviderDetectionStep.Retry(nextApi,
				$"unspecific HTTP {statusCode}: switching to the next API");
		}

		var nextFeature = DisableNextFeature(current);
		if (nextFeature == null)
		{
			// A Retry with no profile means nothing is left to switch off. The caller has to
			// handle that case, and MaxAttempts still bounds the loop.
			return AIProviderDetectionStep.Retry(null,
				$"unspecific HTTP {statusCode} with all features switched off");
		}

		return AIProviderDetectionStep.Retry(nextFeature.Value.Profile,
			$"unspecific HTTP {statusCode}: {nextFeature.Value.Reason}");
	}

	/// <summary>
	/// Gets the setting a response names, or <see langword="null"/> when none is named.
	/// </summary>
	private static (AIProviderProfile Profile, string Reason)? DisableNamedFeature(AIProviderProfile current,
		string text)
	{
		// The first matching check wins, so the order matters. The generic "tool" and "function"
		// words are checked last, because they also occur in the names of the more specific
		// features above, such as "tool_search".
		if (IsPromptCachingRejected(current, text))
		{
			return (current with { PromptCaching = false }, "switching off automatic prompt caching");
		}

		if (IsDeferredToolLoadingRejected(current, text))
		{
			return (current with { DeferredToolLoading = false }, "switching off deferred tool loading");
		}

		// The tool_search check runs only after the deferred loading check, so a message naming
		// both switches off deferred loading first.
		if (current.HostedToolSearch && text.Contains("tool_search"))
		{
			return (current with { HostedToolSearch = false }, "switching off hosted tool search");
		}

		if (current.HostedCodeInterpreter && (text.Contains("code_interpreter") ||
			text.Contains("code interpreter")))
		{
			return (current with { HostedCodeInterpreter = false }, "switching off the hosted code interpreter");
		}

		if (current.HostedWebSearch && (text.Contains("web_search") || text.Contains("web search")))
		{
			return (current with { HostedWebSearch = false }, "switching off hosted web search");
		}

		// A stateless Responses profile already sends store as false. A message naming "store"
		// therefore leaves no setting to switch off, and the next API is tried. If there is no
		// next API, the remaining checks still run.
		if (current.Api == AIProviderApi.Responses && !current.ResponsesStateful &&
			text.Contains("store"))
		{
			var nextApi = GetNextApi(current);
			if (nextApi != null)
			{
				return (nextApi,
					"stored responses cannot be switched off differently; switching to the next API");
			}
		}

		// A summary can be rejected while its model accepts a reasoning effort of its own.
		if (current.Reasoning == AIProviderReasoning.EffortWithSummary && text.Contains("summary"))
		{
			return (current with { Reasoning = AIProviderReasoning.Effort },
				"switching off reasoning summaries");
		}

		// "thinking" covers the Anthropic wording, and "effort" the OpenAI reasoning parameter.
		// Any of these words drops all reasoning options at once, including a summary that the
		// check above did not catch.
		if (current.Reasoning != AIProviderReasoning.None && (text.Contains("reasoning") ||
			text.Contains("effort") || text.Contains("thinking")))
		{
			return (current with { Reasoning = AIProviderReasoning.None }, "switching off the reasoning options");
		}

		if (current.ParallelToolCallsParameter && text.Contains("parallel_tool_calls"))
		{
			return (current with { ParallelToolCallsParameter = false },
				"switching off the parallel tool calls parameter");
		}

		// This check also matches any message containing "function" or "tool", so it has to stay
		// after every check for a more specific tool feature.
		if (current.Tools && (text.Contains("tool") || text.Contains("function")))
		{
			return (current with { Tools = false }, "switching off function tools");
		}

		return null;
	}

	/// <summary>Gets whether a response rejects automatic prompt caching.</summary>
	public static bool IsPromptCachingRejected(AIProviderProfile? current, string? responseBody)
	{
		// Only the Messages API sends cache_control, so a mention of it under another API does not
		// turn caching off.
		return current is { Api: AIProviderApi.Messages, PromptCaching: true } &&
			(responseBody?.Contains("cache_control", StringComparison.OrdinalIgnoreCase) ?? false);
	}

	/// <summary>Gets whether a response rejects deferred tool loading.</summary>
	public static bool IsDeferredToolLoadingRejected(AIProviderProfile current, string? responseBody)
	{
		return current.DeferredToolLoading && responseBody != null &&
			(responseBody.Contains("defer_loading", StringComparison.OrdinalIgnoreCase) ||
			responseBody.Contains("tool_reference", StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>
	/// Switches off every hosted tool and deferred tool loading. A rejection that names none of
	/// them is caused by those settings together, and switching them off one at a time would
	/// retry the same rejection once per setting first.
	/// </summary>
	private static AIProviderProfile? WithoutHostedTools(AIProviderProfile current)
	{
		return current.HostedToolSearch || current.HostedCodeInterpreter || current.HostedWebSearch ||
			current.DeferredToolLoading
			? current with
			{
				HostedToolSearch = false,
				HostedCodeInterpreter = false,
				HostedWebSearch = false,
				DeferredToolLoading = false
			}
			: null;
	}

	/// <summary>
	/// Steps through the settings one at a time, for a rejection that names none of them and
	/// where the API itself was not rejected either.
	/// </summary>
	private static (AIProviderProfile Profile, string Reason)? DisableNextFeature(AIProviderProfile current)
	{
		// A summary can be rejected while its model accepts a reasoning effort of its own.
		if (current.Reasoning == AIProviderReasoning.EffortWithSummary)
		{
			return (current with { Reasoning = AIProviderReasoning.Effort }, "switching off reasoning summaries");
		}

		if (current.Reasoning == AIProviderReasoning.Effort)
		{
			return (current with { Reasoning = AIProviderReasoning.None }, "switching off the reasoning options");
		}

		if (current.ParallelToolCallsParameter)
		{
			return (current with { ParallelToolCallsParameter = false },
				"switching off the parallel tool calls parameter");
		}

		if (current.Tools)
		{
			return (current with { Tools = false }, "switching off function tools");
		}

		return null;
	}

	private static AIProviderProfile? GetNextApi(AIProviderProfile current)
	{
		return current.Api switch
		{
			AIProviderApi.Responses => AIProviderProfile.AnthropicMessages,
			AIProviderApi.Messages => AIProviderProfile.ChatCompletions,
			_ => null
		};
	}

	private static bool IsAccountLimit(string text)
	{
		return text.Contains("usage limit") || text.Contains("quota") ||
			text.Contains("credit balance") || text.Contains("billing") ||
			text.Contains("rate limit") || text.Contains("rate_limit") ||
			text.Contains("insufficient_quota") || text.Contains("insufficient funds");
	}

	private static bool IsModelNotFound(string text, string? model)
	{
		// Mistral narrates the rejection instead: "Unknown model: mistral-smal"
		// and "known models: [open-mistral-7b, ...]".
		if (text.Contains("model_not_found") || text.Contains("deploymentnotfound"))
		{
			return true;
		}

		// An empty model name would match every text, so the length check prevents every "not
		// found" from being read as a missing model.
		return model is { Length: > 0 } && text.Contains(model.ToLowerInvariant()) &&
			(text.Contains("not found") || text.Contains("not_found") ||
				text.Contains("does not exist") || text.Contains("unknown model") ||
				text.Contains("invalid model") || text.Contains("no such model"));
	}
}
