/*
 * Pairs a quota root name with the resource quotas that apply to it, both read-only.
 */
namespace RenriVel.Accounts.Quota;

public class QuotaInformation
{
    public QuotaInformation(string quotaRoot, ResourceQuota[] resourceQuotas)
    {
        QuotaRoot = quotaRoot;
        ResourceQuotas = resourceQuotas;
    }

    public string QuotaRoot { get; }

    public ResourceQuota[] ResourceQuotas { get; }
}
