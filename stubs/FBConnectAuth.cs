// Stand-in for the FBConnectAuth library: checks the Facebook Connect cookies that Facebook's
// script sets for the application. <key>_user, <key>_session_key, <key>_expires and <key>_ss,
// named without the prefix, sorted and joined as name=value, followed by the application
// secret, must have the MD5 hex digest held in the cookie <key>.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace FBConnectAuth
{
    public enum ValidationState { Valid, NoCookies, InvalidSignature }

    public class FBConnectSession
    {
        public string UserID { get; internal set; }
        public string SessionKey { get; internal set; }
    }

    public class FBConnectAuthentication
    {
        private static readonly string[] Names = { "expires", "session_key", "ss", "user" };
        private readonly string apiKey;
        private readonly string secret;

        public FBConnectAuthentication(string apiKey, string secret)
        {
            this.apiKey = apiKey;
            this.secret = secret;
        }

        private string Cookie(string name)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            return cookie == null ? null : cookie.Value;
        }

        public ValidationState Validate()
        {
            string signature = Cookie(apiKey);
            if (signature == null || Names.Any(n => Cookie(apiKey + "_" + n) == null))
                return ValidationState.NoCookies;

            string payload = string.Concat(Names.Select(n => n + "=" + Cookie(apiKey + "_" + n))) + secret;
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(payload));
            string expected = string.Concat(hash.Select(b => b.ToString("x2")));
            return expected == signature.ToLowerInvariant() ? ValidationState.Valid : ValidationState.InvalidSignature;
        }

        public FBConnectSession GetSession()
        {
            return new FBConnectSession { UserID = Cookie(apiKey + "_user"), SessionKey = Cookie(apiKey + "_session_key") };
        }
    }
}
