using System;
using System.Collections.Generic;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.Licensing.MicrosoftStore;

/// <summary>
/// The Microsoft Store licence as the store last reported it, with the restrictions in force and
/// the dates that time the subscription advertisement. Kept as JSON in the settings.
/// </summary>
public class LicenseInfo
{
	/// <summary>Whether the store reports a licence for the application at all.</summary>
	public bool IsActive { get; set; }

	public bool IsSubscriptionActive { get; set; }

	public List<Restriction> Restrictions { get; set; } = new List<Restriction>();

	/// <summary>When the subscription was last seen to end.</summary>
	public DateTime LostSubscription { get; set; }

	/// <summary>When the user chose to go on with the free version; null until then.</summary>
	public DateTime? ConfirmedFreeVersion { get; set; }

	/// <summary>When the subscription advertisement was last shown.</summary>
	public DateTime BoxLastShown { get; set; }

	/// <summary>
	/// The restrictions of the free version: every restrictable feature is restricted. A new list
	/// on every call, so one licence's changes never reach another.
	/// </summary>
	public static List<Restriction> NonSubscriptionRestrictions
	{
		get
		{
			var allFeatures = (FeatureRestriction.RestrictedFeature)0;
			foreach (FeatureRestriction.RestrictedFeature feature in Enum.GetValues(typeof(FeatureRestriction.RestrictedFeature)))
			{
				allFeatures |= feature;
			}
			return new List<Restriction> { new FeatureRestriction { AllRestrictedFeatures = allFeatures } };
		}
	}

	/// <summary>The licence before the store has answered: neither licensed nor subscribed.</summary>
	public static LicenseInfo GetDefaultLicense()
	{
		return new LicenseInfo
		{
			IsActive = false,
			IsSubscriptionActive = false,
			Restrictions = NonSubscriptionRestrictions
		};
	}
}
