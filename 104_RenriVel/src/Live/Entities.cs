/*
 * Plain data holders for Live service responses. TokenInfo carries the OAuth token fields (access
 * and refresh token, lifetime, token type and scope), and User carries basic profile fields.
 * Property names follow the underscore-separated keys, and no field is validated or derived.
 */
namespace RenriVel.Live
{
    public class TokenInfo
    {
        public string Access_Token
        {
            get;
            set;
        }

        public string Refresh_Token
        {
            get;
            set;
        }

        public int Expires_In
        {
            get;
            set;
        }

        public string Token_Type
        {
            get;
            set;
        }

        public string Scope
        {
            get;
            set;
        }
    }

    public class User
    {
        public string ID
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }

        public string First_Name
        {
            get;
            set;
        }

        public string Last_Name
        {
            get;
            set;
        }

        public string Gender
        {
            get;
            set;
        }
    }
}
