/*
 * Resolves the current visitor, first through a Facebook Connect session and otherwise through
 * ASP.NET Membership, and exposes the result through read-only properties. A valid Facebook
 * session makes sure a FacebookUser row exists, inserting one at once if needed, then fills the
 * properties from that row. If neither source yields a user, every property keeps its default and
 * Authenticated stays false. LoadFBApi depends on FBSession, which only a valid Facebook
 * validation sets.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Web.Security;

using System.Configuration;
using FBConnectAuth;
using facebook;

namespace Dalrovio.Models
{
    public class UserAuth
    {
        private string _userId;
        public string UserID { get { return _userId; } private set { _userId = value; } }
        private string _userName;
        public string UserName { get { return _userName; } private set { _userName = value; } }
        private string _formattedUserName;
        public string FormattedUserName { get { return _formattedUserName; } private set { _formattedUserName = value; } }
        private bool _authenticated;
        public bool Authenticated { get { return _authenticated; } private set { _authenticated = value; } }
        private bool _isFacebook;
        public bool IsFacebookUser { get { return _isFacebook; } private set { _isFacebook = value; } }
        private bool _isNewFB;
        public bool IsNewFacebookUser { get { return _isNewFB; } private set { _isNewFB = value; } }
        private FBConnectSession _session;
        public FBConnectSession FBSession { get { return _session; } private set { _session = value; } }

        private DalrovioDataContext dc = new DalrovioDataContext();


        public void Authenticate()
        {
            string Key = ConfigurationManager.AppSettings["FBApiKey"];
            string Secret = ConfigurationManager.AppSettings["FBSecretKey"];
            string Ident = ConfigurationManager.AppSettings["FBIdent"];

            FBConnectAuthentication fba = new FBConnectAuthentication(Key, Secret);
            if (fba.Validate() == ValidationState.Valid)
            {
                FBSession = fba.GetSession();
                // Runs before the lookup so that the row for a first-time user already exists
                // there.
                FBAddUser(FBSession);

                FacebookUser currentUser = dc.FacebookUsers.SingleOrDefault(u => u.UserId == FBSession.UserID);

                UserID = currentUser.UserId;
                // Stores the ID, the configured marker and the name together; FormatUserName later
                // strips everything up to the first marker for display.
                UserName = currentUser.UserId + Ident + currentUser.UserName;
                FormattedUserName = currentUser.UserName;

                IsFacebookUser = true;
                Authenticated = true;
            }
            else
            {
                // Null when no one is signed in, which leaves Authenticated false.
                MembershipUser currentUser = Membership.GetUser();

                if (currentUser != null)
                {
                    UserID = currentUser.ProviderUserKey.ToString();
                    UserName = currentUser.UserName;
                    FormattedUserName = currentUser.UserName;

                    Authenticated = true;
                }
            }
        }


        /// <summary>
        /// Only a Facebook ID with no stored row is inserted, and its name comes from the Facebook
        /// API's first and last name. The row is submitted immediately, and IsNewFacebookUser
        /// becomes true only here.
        /// </summary>
        private void FBAddUser(FBConnectSession fbSession)
        {
            string fbUserId = fbSession.UserID;

            string username = string.Empty;

            if (dc.FacebookUsers.Where(u => u.UserId == fbUserId).Count() == 0)
            {
                API api = LoadFBApi();

                if (api != null)
                {
                    facebook.Schema.user myUser = api.users.getInfo();
                    username = myUser.first_name + " " + myUser.last_name;
                }

                FacebookUser fbUser = new FacebookUser();
                fbUser.UserId = fbUserId;
                fbUser.UserName = username;
                fbUser.PermissionStatus = "";

                IsNewFacebookUser = true;

                dc.FacebookUsers.InsertOnSubmit(fbUser);
                dc.SubmitChanges();
            }
        }


        /// <summary>
        /// Builds the Facebook API client from the configured key and secret and the current
        /// session; FBSession must be set first, and the user ID has to parse as a long.
        /// </summary>
        public API LoadFBApi()
        {
            return new API()
            {
                ApplicationKey = ConfigurationManager.AppSettings["FBApiKey"],
                Secret = ConfigurationManager.AppSettings["FBSecretKey"],
                SessionKey = FBSession.SessionKey,
                uid = long.Parse(FBSession.UserID)
            };
        }
    }
}
