namespace RenriVel.Resources {
	// Plain strings: the first commit has no .resx for this resource class.
	public class Licensing_base {
		internal Licensing_base() {
		}

		public static string DemoWillExpire => "Your trial will expire in {0} days";

		public static string DramezaFailedToLoadLicensingDll => "The licensing library could not be loaded. The accounts stay offline.";

		public static string DramezaInvalidLicensingDll => "The licensing library is not valid. The accounts stay offline.";

		public static string DramezaLicenseActivated => "Your license was activated. It is valid until {0}.";

		public static string DramezaLicenseActivationFailed => "The license could not be activated on this computer (computer ID: {0}). {1}";

		public static string DramezaLicenseDeactivated => "Your license was deactivated on this computer.";

		public static string DramezaLicenseDeactivationFailed => "The license could not be deactivated.";

		public static string DramezaLicenseError => "There is a problem with the license of this computer (computer ID: {0}). {1}";

		public static string DramezaLicenseNotFound => "No valid license was found for this computer.";

		public static string DramezaLicenseNotFoundDialogActivateButton => "Activate license";

		public static string DramezaLicenseNotFoundDialogCloseButton => "Close";

		public static string DramezaLicenseUnableToContactServerWarning => "{0} could not contact the license server: {1}";

		public static string DramezaOfficeIsNotInstalled => "Microsoft Office is not installed on this computer.";

		public static string DramezaTrialExpired => "Your trial has expired.";

		public static string DramezaTrialStarted => "Your trial has started. It is valid until {0}.";

		public static string MicrosoftStoreCannotEnableStartup => "Starting with Windows is turned off for this app in the Windows settings.";

		public static string OXCannotVerifySupport => "{0} cannot verify that your server supports it.";

		public static string OXDoesntHave1 => "Your server does not have a license for {0}.";

		public static string OXNotSupported => "{0} is not supported by your server.";

		public static string OXThisVersion => "This version of {0} can only be used with its server.";

		public static string YourVersionOfProductIsNotDedicatedForIceWarp => "Your version of {0} is not meant for IceWarp servers.";

		public static string YourVersionOfProductIsNotDedicatedForZaltaVex => "Your version of {0} is not meant for ZaltaVex servers.";

		public static string ZaltavexActivationKey => "A license key was found in your ZaltaVex account. Do you want to activate it?";

		public static string ZaltavexCannotLoadProductLicense => "The product license could not be loaded. {0}";

		public static string ZaltavexEvaluationWillExpire => "Your evaluation will expire in {0} days.";

		public static string ZaltavexLicenseDeactivated => "Your license was deactivated.";

		public static string ZaltavexLicenseDeactivationFailed => "The license could not be deactivated. {0}";

		public static string ZaltavexLicenseDeactivationFailedOnServer => "The license server refused to deactivate the license.";

		public static string ZaltavexLicenseDoesNotCorrespond => "The license does not belong to this computer. The accounts stay offline.";

		public static string ZaltavexLicenseNotFound => "No valid license was found. The accounts stay offline.";

		public static string ZaltavexProductNotFound => "The product was not found on the license server.";

		public static string ZaltavexThereIsNoValid => "There is no valid license.";

		public static string ZaltavexTrialExpired => "Trial expired";

		public static string ZaltavexUnableToContactBlock => "{0} could not verify its license for {1} days ({2}). The accounts stay offline until the license server is reached.";

		public static string ZaltavexUnableToContactWarning => "{0} could not verify its license for {1} days ({2}). Please connect to the internet.";

		public static string ZaltavexYourLicenseIsValid => "Your license is valid until {0}.";

		public static string ZaltavexYourTrial => "Your trial has expired. The accounts stay offline until a license is activated.";

		public static string ZaltavexYourTrialWill => "Your trial will expire in {0} days.";

		public static string zaltaVikAIFeatureRestrictedDescription => "The AI features are not included in your license.";

		public static string zaltaVikAIFeatureRestrictedTitle => "AI features not available";

		public static string zaltaVikBuyMSStoreSubscription => "Buy subscription";

		public static string zaltaVikBuyProLicense => "Buy Pro license";

		public static string zaltaVikLicenseActivated => "Your license was activated. It is valid until {0}.";

		public static string zaltaVikLicenseActivationFailed => "The license could not be activated ({0}).";

		public static string zaltaVikLicenseDeactivated => "Your license was deactivated on this computer.";

		public static string zaltaVikLicenseDeactivationFailed => "The license could not be deactivated ({0}).";

		public static string zaltaVikLicenseDialogV9TrialValidUntilDate => "(trial valid until {0})";

		public static string zaltaVikRestrictionsStoredInDatabase => "The restrictions stored in the database are not valid.";

		public static string zaltaVikRetrievedLicenseIsInvalid => "The license retrieved from the license server is not valid: {0}";

		public static string zaltaVikSubscriptionValidUntilDate => "{0} valid until {1}";

		public static string zaltaVikTaskDialogAIButtonBuyAIAddOn => "Buy AI add-on";

		public static string zaltaVikTaskDialogAIButtonBuyAICancel => "Cancel";

		public static string zaltaVikTaskDialogAIButtonBuyExtraCredits => "Buy extra credits";

		public static string zaltaVikTaskDialogAIButtonBuyLicense => "Buy license";

		public static string zaltaVikTaskDialogAIButtonContinueTrial => "Continue trial";

		public static string zaltaVikTaskDialogAIRestrictedMissingAddonDescription => "Your license does not include the AI add-on.";

		public static string zaltaVikTaskDialogAIRestrictedMissingAddonTitle => "AI add-on missing";

		public static string zaltaVikTaskDialogAIRestrictedOutOfTokensDescription => "You have used all your AI credits. They are refreshed on {0}.";

		public static string zaltaVikTaskDialogAIRestrictedOutOfTokensTitle => "Out of AI credits";

		public static string zaltaVikTaskDialogAIRestrictedTrialOutOfTokensDescription => "You have used all the AI credits of your trial.";

		public static string zaltaVikTaskDialogAIRestrictedTrialOutOfTokensTitle => "Out of trial AI credits";

		public static string zaltaVikTaskDialogAccountCountRestrictionDescriptionLine => "You have reached the number of accounts your license allows.";

		public static string zaltaVikTaskDialogAccountCountRestrictionMoreInformationWithBrandNameAndCount => "Your license of {0} allows {1} accounts.";

		public static string zaltaVikTaskDialogAddAccountCountRestrictionMoreInformationWithBrandNameAndCount => "Your license of {0} allows {1} accounts. Upgrade it to add more.";

		public static string zaltaVikTaskDialogChatRestrictionMoreInformationWithBrandNameAndAccountTyp => "Your license of {0} does not include {1} chat accounts.";

		public static string zaltaVikTaskDialogChatRestrictionTitle => "This chat service is not included in your license.";

		public static string zaltaVikTaskDialogFeatureRestrictedDescriptionLineWithFeature => "{0} is not included in your license.";

		public static string zaltaVikTaskDialogFeatureRestrictedMoreInformation => "Upgrade your license to use this feature.";

		public static string zaltaVikTaskDialogFeatureRestrictedTitle => "Feature not available";

		public static string zaltaVikTaskDialogNoLicenseMoreInformationWithBrandName => "{0} has no valid license.";

		public static string zaltaVikUnableToContact1 => "{0} could not contact the license server ({1}). Please connect to the internet.";

		public static string zaltaVikUnableToContact2 => "{0} could not contact the license server for a long time ({1}). The accounts stay offline until it is reached.";
	}
}
