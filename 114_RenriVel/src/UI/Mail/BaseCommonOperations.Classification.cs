using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.UI.Mail;

public partial class BaseCommonOperations
{
    /// <summary>
    /// Items go to the repository in batches of this size; progress and cancellation are checked
    /// between batches.
    /// </summary>
    private const int ClassifyBatchSize = 100;

    /// <summary>
    /// Classifies the items with the repository's classifier and stores the result, reporting the
    /// number of items done after each batch.
    /// </summary>
    public static void Classify(IMailRepository repository, IEnumerable<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken)
    {
        ClassifyInBatches(items, progress, cancellationToken, batch => repository.Classify(batch));
    }

    /// <summary>
    /// Stores the given classification on the items, overriding any they had, reporting the number
    /// of items done after each batch.
    /// </summary>
    public static void Classify(IMailRepository repository, IEnumerable<IMailRepositoryItem> items, MailClassification classification, IProgress<int>? progress, CancellationToken cancellationToken)
    {
        ClassifyInBatches(items, progress, cancellationToken, batch => repository.Classify(batch, classification));
    }

    // The custom tab configuration of Gmail accounts, of other accounts and of the global folders,
    // stored as JSON in the settings; with none stored (or an unreadable one) the default is the
    // Gmail style for Gmail accounts and the Outlook style for the others.
    public static MailClassificationConfiguration GetDefaultCustomMailClassificationConfigurationGmail(RenriVel.Settings.Settings settings)
        => ReadConfiguration(settings.DefaultCustomMailClassificationTabsGmail, RenriVel.UI.Mail.Classification.CommonOperations.defaultTabs);

    public static MailClassificationConfiguration GetDefaultCustomMailClassificationConfigurationNonGmail(RenriVel.Settings.Settings settings)
        => ReadConfiguration(settings.DefaultCustomMailClassificationTabsNonGmail, RenriVel.UI.Mail.Classification.CommonOperations.defaultOutlookTabs);

    public static MailClassificationConfiguration GetDefaultCustomMailClassificationConfigurationGlobalFolders(RenriVel.Settings.Settings settings)
        => ReadConfiguration(settings.DefaultCustomMailClassificationTabsGlobalFolders, RenriVel.UI.Mail.Classification.CommonOperations.defaultOutlookTabs);

    /// <summary>A null configuration clears the stored one.</summary>
    public static void SetDefaultCustomMailClassificationConfigurationGmail(RenriVel.Settings.Settings settings, MailClassificationConfiguration? configuration)
        => settings.DefaultCustomMailClassificationTabsGmail = WriteConfiguration(configuration);

    public static void SetDefaultCustomMailClassificationConfigurationNonGmail(RenriVel.Settings.Settings settings, MailClassificationConfiguration? configuration)
        => settings.DefaultCustomMailClassificationTabsNonGmail = WriteConfiguration(configuration);

    public static void SetDefaultCustomMailClassificationConfigurationGlobalFolders(RenriVel.Settings.Settings settings, MailClassificationConfiguration? configuration)
        => settings.DefaultCustomMailClassificationTabsGlobalFolders = WriteConfiguration(configuration);

    private static MailClassificationConfiguration ReadConfiguration(string? json, IEnumerable<string> defaultVisibleTabs)
    {
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                var stored = System.Text.Json.JsonSerializer.Deserialize<MailClassificationConfiguration>(json!);
                if (stored?.VisibleTabs != null && stored.OtherTabs != null)
                    return stored;
            }
            catch (System.Text.Json.JsonException)
            {
                // An unreadable stored configuration gives the default.
            }
        }

        return new MailClassificationConfiguration
        {
            VisibleTabs = System.Collections.Immutable.ImmutableHashSet.CreateRange(defaultVisibleTabs),
            OtherTabs = System.Collections.Immutable.ImmutableHashSet<string>.Empty,
            Default = true,
        };
    }

    private static string? WriteConfiguration(MailClassificationConfiguration? configuration)
        => configuration == null ? null : System.Text.Json.JsonSerializer.Serialize(configuration);

    private static void ClassifyInBatches(IEnumerable<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken, Action<List<IMailRepositoryItem>> classify)
    {
        var batch = new List<IMailRepositoryItem>(ClassifyBatchSize);
        foreach (var item in items)
        {
            cancellationToken.ThrowIfCancellationRequested();
            batch.Add(item);
            if (batch.Count == ClassifyBatchSize)
            {
                classify(batch);
                progress?.Report(batch.Count);
                batch = new List<IMailRepositoryItem>(ClassifyBatchSize);
            }
        }

        if (batch.Count > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            classify(batch);
            progress?.Report(batch.Count);
        }
    }
}
