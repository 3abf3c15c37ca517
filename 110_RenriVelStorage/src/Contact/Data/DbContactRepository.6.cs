/*
 * Builds usage statistics for stored contacts: GetStatistics pairs nine aggregate SQL queries, one
 * over ContactItems and one over each of eight child tables, with the column aliases each query
 * returns. It hands that dictionary and the caller's cancellation token to the inherited
 * GetStatisticsDictionary and returns that call's result unchanged. The dictionary is built anew
 * on every call, so no state is shared between calls. This part of the partial class also fixes
 * the highest supported version through a constant property.
 */
using RenriVel.Storage.Data;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Storage.Contact.Data
{
    public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem>
    {
        /// <summary>
        /// Builds the query table and delegates all execution to the base class. Every query
        /// aggregates a whole table with no WHERE or GROUP BY, so each yields exactly one row no
        /// matter how many rows the table holds. Only the SQL text decides what each statistic
        /// means; this method does no parsing or arithmetic itself.
        /// </summary>
        public override IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
        {
            // Declared nullable, but it is assigned a non-null dictionary in the next statement,
            // before any use.
            Dictionary<string, string>? toRet;

            // Each key lists, comma-separated and in SELECT order, every alias its query returns,
            // so any column added to or removed from a query must be mirrored in its key. Most
            // field counts use CASE WHEN LENGTH(col) > 0: LENGTH of NULL is NULL and the
            // comparison is then not true, so both NULL and empty strings fall to ELSE and are not
            // counted. SUM over an empty table gives NULL, which COALESCE turns into 0, while
            // COUNT already returns 0. The child-table pairs differ: the first counts matching
            // rows, and the ContactWith_ variant uses COUNT(DISTINCT ...) on parentId, which
            // ignores the NULLs from ELSE and so counts parents with at least one such row. For
            // example, with two addresses with a city under one contact and one under another,
            // cityCnt is 3 and ContactWith_cityCnt is 2.
            toRet = new Dictionary<string, string>()
            {
                 // Contact items
                {
                    "ContactItems_AllCnt,ContactItems_Gender_MaleCnt,ContactItems_Gender_FemaleCnt,ContactItems_Gender_UnknownCnt,ContactItems_salutationCnt,ContactItems_firstNameCnt,ContactItems_midleNameCnt,ContactItems_lastNameCnt,ContactItems_suffixCnt,ContactItems_displayNameCnt,ContactItems_nickNameCnt,ContactItems_initialsCnt,ContactItems_fileAsCnt,ContactItems_listSubscribeCnt,ContactItems_listUnsubscribeCnt,ContactItems_listHelpCnt,ContactItems_commentCnt,ContactItems_descriptionCnt,ContactItems_organizationCnt,ContactItems_titleCnt,ContactItems_prefixCnt,ContactItems_assistantsNameCnt,ContactItems_assistantsPhoneCnt,ContactItems_managersNameCnt,ContactItems_managersPhoneCnt,ContactItems_referredByCnt,ContactItems_spouseCnt,ContactItems_childrenCnt,ContactItems_anniversaryCnt,ContactItems_hobbiesCnt,ContactItems_departmentCnt,ContactItems_createdCnt,ContactItems_updatedCnt,ContactItems_professionCnt,ContactItems_officeCnt,ContactItems_bankAccountCnt,ContactItems_userPreferenceMessage,ContactItems_userPreferenceCall,ContactItems_userPreferenceVideo,ContactItems_userPreferenceMail,ContactItems_classCnt,ContactItems_avatarHashCnt,ContactItems_birthDayCnt,ContactItems_anniversaryDayCnt,ContactItems_sendCountCnt,ContactItems_lastSendCnt",
                    @"
					SELECT
						COUNT(*) AS ContactItems_AllCnt,

						COALESCE(SUM(CASE WHEN X.gender = 0 THEN 1 ELSE 0 END),0) AS ContactItems_Gender_MaleCnt,
						COALESCE(SUM(CASE WHEN X.gender = 1 THEN 1 ELSE 0 END),0) AS ContactItems_Gender_FemaleCnt,
						COALESCE(SUM(CASE WHEN X.gender = 2 THEN 1 ELSE 0 END),0) AS ContactItems_Gender_UnknownCnt,

						COALESCE(SUM(CASE WHEN LENGTH(X.salutation) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_salutationCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.firstName) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_firstNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.middleName) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_midleNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.lastName) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_lastNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.suffix) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_suffixCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.displayName) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_displayNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.nickName) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_nickNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.initials) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_initialsCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.fileAs) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_fileAsCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.listSubscribe) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_listSubscribeCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.listUnsubscribe) > 0	THEN 1 ELSE 0 END),0) AS ContactItems_listUnsubscribeCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.listHelp) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_listHelpCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.comment) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_commentCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_descriptionCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.organization) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_organizationCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.title) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_titleCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.prefix) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_prefixCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.assistantsName) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_assistantsNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.assistantsPhone) > 0	THEN 1 ELSE 0 END),0) AS ContactItems_assistantsPhoneCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.managersName) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_managersNameCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.managersPhone) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_managersPhoneCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.referredBy) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_referredByCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.spouse) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_spouseCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.children) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_childrenCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.anniversary) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_anniversaryCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.hobbies) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_hobbiesCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.department) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_departmentCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.created) > 0			THEN 0 ELSE 1 END),0) AS ContactItems_createdCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.updated) > 0			THEN 0 ELSE 1 END),0) AS ContactItems_updatedCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.profession) > 0			THEN 1 ELSE 0 END),0) AS ContactItems_professionCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.office) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_officeCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.bankAccount) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_bankAccountCnt,
						COALESCE(SUM(CASE WHEN LENGTH(X.userPreferenceMessage) > 0	THEN 1 ELSE 0 END),0) AS ContactItems_userPreferenceMessage,
						COALESCE(SUM(CASE WHEN LENGTH(X.userPreferenceCall) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_userPreferenceCall,
						COALESCE(SUM(CASE WHEN LENGTH(X.userPreferenceVideo) > 0	THEN 1 ELSE 0 END),0) AS ContactItems_userPreferenceVideo,
						COALESCE(SUM(CASE WHEN LENGTH(X.userPreferenceMail) > 0		THEN 1 ELSE 0 END),0) AS ContactItems_userPreferenceMail,
						COALESCE(SUM(CASE WHEN LENGTH(X.class) > 0				THEN 1 ELSE 0 END),0) AS ContactItems_classCnt,
						COALESCE(SUM(CASE WHEN X.avatarHash IS NOT NULL			THEN 1 ELSE 0 END),0) AS ContactItems_avatarHashCnt,
						COALESCE(SUM(CASE WHEN X.birthDay > 0					THEN 1 ELSE 0 END),0) AS ContactItems_birthDayCnt,
						COALESCE(SUM(CASE WHEN X.anniversaryDay > 0				THEN 1 ELSE 0 END),0) AS ContactItems_anniversaryDayCnt,
						COALESCE(SUM(CASE WHEN X.sendCount > 0					THEN 1 ELSE 0 END),0) AS ContactItems_sendCountCnt,
						COALESCE(SUM(CASE WHEN X.lastSend > 0					THEN 1 ELSE 0 END),0) AS ContactItems_lastSendCnt
						FROM ContactItems X"
                },

                 // Contact address
                {
                    "ContactAddresses_streetCnt,ContactAddresses_ContactWith_streetCnt,ContactAddresses_cityCnt,ContactAddresses_ContactWith_cityCnt,ContactAddresses_countyCnt,ContactAddresses_ContactWith_countyCnt,ContactAddresses_countryCnt,ContactAddresses_ContactWith_countryCnt,ContactAddresses_descriptionCnt,ContactAddresses_ContactWith_descriptionCnt,ContactAddresses_geoCnt,ContactAddresses_ContactWith_geoCnt,ContactAddresses_isPrimaryCnt,ContactAddresses_ContactWith_isPrimaryCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.street) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_streetCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.street) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_streetCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.city) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_cityCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.city) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_cityCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.county) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_countyCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.county) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_countyCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.country) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_countryCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.country) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_countryCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_descriptionCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.description) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_descriptionCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.geo) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_geoCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.geo) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_geoCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.isPrimary) > 0 THEN 1 ELSE 0 END),0) AS ContactAddresses_isPrimaryCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.isPrimary) > 0 THEN X.parentId ELSE NULL END) AS ContactAddresses_ContactWith_isPrimaryCnt
						FROM ContactAddresses X"
                },

                 // Contact category names
                {
                    "ContactCategoryNames_categoryNameCnt,ContactCategoryNames_ContactWith_categoryNameCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.categoryName) > 0 THEN 1 ELSE 0 END),0) AS ContactCategoryNames_categoryNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.categoryName) > 0 THEN X.id ELSE NULL END) AS ContactCategoryNames_ContactWith_categoryNameCnt
						FROM ContactCategoryNames X"
                },

                 // Contact email
                {
                    "ContactEmails_emailCnt,ContactEmails_ContactWith_emailCnt,ContactEmails_displayNameCnt,ContactEmails_ContactWith_displayNameCnt,ContactEmails_purposeCnt,ContactEmails_ContactWith_purposeCnt,ContactEmails_descriptionCnt,ContactEmails_ContactWith_descriptionCnt,ContactEmails_isPrimaryCnt,ContactEmails_ContactWith_isPrimaryCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.email) > 0 THEN 1 ELSE 0 END),0) AS ContactEmails_emailCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.email) > 0 THEN X.parentId ELSE NULL END) AS ContactEmails_ContactWith_emailCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.displayName) > 0 THEN 1 ELSE 0 END),0) AS ContactEmails_displayNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.displayName) > 0 THEN X.parentId ELSE NULL END) AS ContactEmails_ContactWith_displayNameCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.purpose) > 0 THEN 1 ELSE 0 END),0) AS ContactEmails_purposeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.purpose) > 0 THEN X.parentId ELSE NULL END) AS ContactEmails_ContactWith_purposeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS ContactEmails_descriptionCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.description) > 0 THEN X.parentId ELSE NULL END) AS ContactEmails_ContactWith_descriptionCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.isPrimary) > 0 THEN 1 ELSE 0 END),0) AS ContactEmails_isPrimaryCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.isPrimary) > 0 THEN X.parentId ELSE NULL END) AS ContactEmails_ContactWith_isPrimaryCnt
						FROM ContactEmails X"
                },

                 // Contact homepages
                {
                    "ContactHomepages_urlCnt,ContactHomepages_ContactWith_urlCnt,ContactHomepages_purposeCnt,ContactHomepages_ContactWith_purposeCnt,ContactHomepages_descriptionCnt,ContactHomepages_ContactWith_descriptionCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.url) > 0 THEN 1 ELSE 0 END),0) AS ContactHomepages_urlCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.url) > 0 THEN X.parentId ELSE NULL END) AS ContactHomepages_ContactWith_urlCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.purpose) > 0 THEN 1 ELSE 0 END),0) AS ContactHomepages_purposeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.purpose) > 0 THEN X.parentId ELSE NULL END) AS ContactHomepages_ContactWith_purposeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS ContactHomepages_descriptionCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.description) > 0 THEN X.parentId ELSE NULL END) AS ContactHomepages_ContactWith_descriptionCnt
						FROM ContactHomepages X"
                },

                 // Contact IM
                {
                    "ContactIM_displayNameCnt,ContactIM_ContactWith_displayNameCnt,ContactIM_imTypeCnt,ContactIM_ContactWith_imTypeCnt,ContactIM_uinCnt,ContactIM_ContactWith_uinCnt,ContactIM_uriCnt,ContactIM_ContactWith_uriCnt,ContactIM_specificUinCnt,ContactIM_ContactWith_specificUinCnt,ContactIM_purposeCnt,ContactIM_ContactWith_purposeCnt,ContactIM_descriptionCnt,ContactIM_ContactWith_descriptionCnt,ContactIM_groupCnt,ContactIM_ContactWith_groupCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.displayName) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_displayNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.displayName) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_displayNameCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.imType) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_imTypeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.imType) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_imTypeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.uin) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_uinCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.uin) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_uinCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.uri) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_uriCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.uri) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_uriCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.specificUin) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_specificUinCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.specificUin) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_specificUinCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.purpose) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_purposeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.purpose) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_purposeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_descriptionCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.description) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_descriptionCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.[group]) > 0 THEN 1 ELSE 0 END),0) AS ContactIM_groupCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.[group]) > 0 THEN X.parentId ELSE NULL END) AS ContactIM_ContactWith_groupCnt
						FROM ContactIM X"
                },


                 // Contact keys
                {
                    "ContactKeys_purposeCnt,ContactKeys_ContactWith_purposeCnt,ContactKeys_preferenceCnt,ContactKeys_ContactWith_preferenceCnt,ContactKeys_mediaTypeCnt,ContactKeys_ContactWith_mediaTypeCnt,ContactKeys_addressCnt,ContactKeys_ContactWith_addressCnt,ContactKeys_contentCnt,ContactKeys_ContactWith_contentCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.purpose) > 0 THEN 1 ELSE 0 END),0) AS ContactKeys_purposeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.purpose) > 0 THEN X.parentId ELSE NULL END) AS ContactKeys_ContactWith_purposeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.preference) > 0 THEN 1 ELSE 0 END),0) AS ContactKeys_preferenceCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.preference) > 0 THEN X.parentId ELSE NULL END) AS ContactKeys_ContactWith_preferenceCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.mediaType) > 0 THEN 1 ELSE 0 END),0) AS ContactKeys_mediaTypeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.mediaType) > 0 THEN X.parentId ELSE NULL END) AS ContactKeys_ContactWith_mediaTypeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.address) > 0 THEN 1 ELSE 0 END),0) AS ContactKeys_addressCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.address) > 0 THEN X.parentId ELSE NULL END) AS ContactKeys_ContactWith_addressCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.content) > 0 THEN 1 ELSE 0 END),0) AS ContactKeys_contentCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.content) > 0 THEN X.parentId ELSE NULL END) AS ContactKeys_ContactWith_contentCnt
						FROM ContactKeys X"
                },

                {
                    "ContactLanguages_languageNameCnt,ContactLanguages_ContactWith_languageNameCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.languageName) > 0 THEN 1 ELSE 0 END),0) AS ContactLanguages_languageNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.languageName) > 0 THEN X.parentId ELSE NULL END) AS ContactLanguages_ContactWith_languageNameCnt
						FROM ContactLanguages X;"
                },

                 // Contact telephones
                {
                    "ContactTelephones_prefixCnt,ContactTelephones_ContactWith_prefixCnt,ContactTelephones_telephoneCnt,ContactTelephones_ContactWith_telephoneCnt,ContactTelephones_suffixCnt,ContactTelephones_ContactWith_suffixCnt,ContactTelephones_purposeCnt,ContactTelephones_ContactWith_purposeCnt,ContactTelephones_descriptionCnt,ContactTelephones_ContactWith_descriptionCnt,ContactTelephones_isPrimaryCnt,ContactTelephones_ContactWith_isPrimaryCnt",
                    @"
						SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.prefix) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_prefixCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.prefix) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_prefixCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.telephone) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_telephoneCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.telephone) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_telephoneCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.suffix) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_suffixCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.suffix) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_suffixCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.purpose) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_purposeCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.purpose) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_purposeCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_descriptionCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.description) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_descriptionCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.isPrimary) > 0 THEN 1 ELSE 0 END),0) AS ContactTelephones_isPrimaryCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.isPrimary) > 0 THEN X.parentId ELSE NULL END) AS ContactTelephones_ContactWith_isPrimaryCnt
						FROM ContactTelephones X"
                },
            };

            // Passes the full query table and the token to the inherited method, so cancellation
            // can only take effect there; whatever dictionary it returns is what callers receive.
            return base.GetStatisticsDictionary(toRet, cancellationToken);
        }

        /// <summary>
        /// Returns the fixed value 18 on every read; the property has no setter or logic, so
        /// changing the value means editing this literal.
        /// </summary>
        public override int HighestSupportedVersion => 18;

    }
}
