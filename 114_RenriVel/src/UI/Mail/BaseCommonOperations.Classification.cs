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
