/*
 * Defines the remotable OAR type, a MarshalByRefObject, so remoting clients get a proxy. Its
 * methods here return an empty string, null or nothing, and OARConnector only needs HelloWorld to
 * return without a remoting error.
 */
using System;
using OutlookAccountInterfaces;
using System.Collections.Generic;

namespace OutlookAccountRetriever
{
    public class OAR : MarshalByRefObject
    {
        public OAR() { }
        public string GetHello()
        {
            return ( string.Empty );
        }
        public IList<IProfileData> GetProfiles()
        {
            return null;
        }

        public IList<IAccountData> GetAccounts(string mapiprofilename)
        {
            return null;
        }

        public void Close()
        {
        }
        
        public string HelloWorld()
        {
            return ( null );
        }
    }
}
