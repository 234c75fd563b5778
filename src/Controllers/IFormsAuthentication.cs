/*
 * Abstracts forms-authentication sign-in and sign-out so callers can substitute another
 * implementation.
 */
using System.Web.Security;

namespace Dalrovio.Controllers
{
    public interface IFormsAuthentication
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }
}
