/*
 * Loads an IM account's privacy lists from the repository and wraps each stored record in a
 * PrivacyList. It caches these wrappers in a list matched by Oid, so later lookups of the same
 * record return the same object. GetPrivacyLists and GetPrivacyList both check the cache before
 * creating a wrapper. If no list matches the requested name, GetPrivacyList creates one with
 * default flags and caches it. AddPrivacyList only writes to the repository. Nothing in this class
 * removes entries from the cache.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenriVel.Collections;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.PrivacyList
{
	/// <summary>
	/// Defines properties and methods for working with a list of filters.
	/// </summary>
    public class PrivacyListManager
	{
        IPrivacyListRepository privacyListRepository;

        private List<PrivacyList> listCachedPrivacyLists;

        internal PrivacyListManager()
        {
            privacyListRepository = RepositoryFactory.PrivacyListRepository;
            listCachedPrivacyLists = new List<PrivacyList>();
        }

        public void AddPrivacyList(PrivacyList privacyList)
        {
            // A null account is stored under an empty configuration id. The new record is not
            // cached, so a later lookup wraps it in a fresh PrivacyList.
            privacyListRepository.Add(new PrivacyListRepositoryItem(privacyList.Account != null ? privacyList.Account.Configuration.ConfigurationUID : "", privacyList.Name, privacyList.Flags));
        }

        public IEnumerable<PrivacyList> GetPrivacyLists(IIMAccount account)
        {
            // This is an iterator, so the repository query only runs when the caller enumerates.
            // Records not yet wrapped are added to the cache as they are yielded.
            foreach (var storageItem in privacyListRepository.Find(new QueryDefinition(new FieldQuery("account", account.Configuration.ConfigurationUID))))
            {
                var tempList = findPrivacyListInCache(storageItem);
                if (tempList == null)
                {
                    tempList = new PrivacyList(storageItem);
                    listCachedPrivacyLists.Add(tempList);

                }

                yield return tempList;
            }
        }

        /// <summary>
        /// Linear scan comparing repository Oids, so cost grows with the number of cached lists.
        /// Returns null when nothing matches.
        /// </summary>
        private PrivacyList findPrivacyListInCache(IPrivacyListRepositoryItem storageItem)
        {
            foreach (var privacyList in listCachedPrivacyLists)
            {
                if (privacyList.privacyListRepositoryItem.Oid == storageItem.Oid)
                {
                    return privacyList;
                }

            }
            return null;
        }

        public PrivacyList GetPrivacyList(IIMAccount account, string name)
        {
            // Queries on both the account id and the list name. Only the first result is used.
            foreach (var storageItem in privacyListRepository.Find(new QueryDefinition(new BooleanQuery(true, new FieldQuery("account", account.Configuration.ConfigurationUID), new FieldQuery("name", name)))))
            {

                var tempList = findPrivacyListInCache(storageItem);
                if (tempList == null)
                {
                    tempList = new PrivacyList(storageItem);
                    listCachedPrivacyLists.Add(tempList);
                    
                }
                

                return tempList;
            }

            IM.PrivacyListFlags defaultFlags;
            // Only a list named "invisibility" gets DenyPresenceOut as its default. Every other
            // new list allows incoming presence, outgoing presence and messages.
            if(name == "invisibility")
            {
                defaultFlags = IM.PrivacyListFlags.AllowPresenceInAsDefaultAction | IM.PrivacyListFlags.DenyPresenceOutAsDefaultAction | IM.PrivacyListFlags.AllowMessagesAsDefaultAction;
            }
            else
            {
                defaultFlags = IM.PrivacyListFlags.AllowPresenceInAsDefaultAction | IM.PrivacyListFlags.AllowPresenceOutAsDefaultAction | IM.PrivacyListFlags.AllowMessagesAsDefaultAction;
            }
            

            // Add yields the stored records. The first one is wrapped, cached and returned.
            foreach (var storageItem in privacyListRepository.Add(new PrivacyListRepositoryItem(account != null ? account.Configuration.ConfigurationUID : "", name, defaultFlags)))
            {
                var listItem = new PrivacyList(storageItem);
                
                listCachedPrivacyLists.Add(listItem);
                return listItem;
            }

            // Reached only when Add yields no record.
            return null;
        }
    }
}
