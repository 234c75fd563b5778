/*
 * AJAX endpoints for adding and deleting replies to comments. Both read the UserAuth stored in
 * ViewData under "UserAuth", check authentication and either the parent comment or reply
 * ownership, then change the reply and the poster's points through one ReplyRepository and Save
 * once. Each returns a ControllerStatus JSON with Status 1 on success, 0 otherwise, and the reason
 * in Message.
 */
using System;
using System.Web.Mvc;

using Dalrovio.Controllers.Filters;
using Dalrovio.Helpers;
using Dalrovio.Models;
using Dalrovio.Models.Repository;


namespace Dalrovio.Controllers
{
    [BasePreControllerActionFilter]
    public class RepliesController : Controller
    {
        private ReplyRepository replyRep = new ReplyRepository();


        [AcceptVerbs(HttpVerbs.Post)]
        public JsonResult Add(int id, string content)
        {
            ControllerStatus status = new ControllerStatus(0, "");

            UserAuth UserAuth = (UserAuth)ViewData["UserAuth"];

            if (UserAuth.Authenticated)
            {
                // Here id names the comment being replied to, not a reply.
                Comment Parent = replyRep.GetParent(id);

                if (Parent != null)
                {
                    Reply reply = new Reply();
                    reply.PostedBy = UserAuth.UserName;
                    reply.PostedDate = DateTime.Now;
                    reply.Content = content;

                    // Attaching through the parent's Replies collection links the reply; reply and
                    // points are committed together by the single Save.
                    Parent.Replies.Add(reply);
                    replyRep.AddPoints(reply);
                    replyRep.Save();

                    if (UserAuth.IsFacebookUser)
                    {
                        // Posted only after Save; the returned success flag is ignored, so a
                        // failed post never changes the response.
                        new FBPublisher().PublishNewReplyFeed(UserAuth, reply);
                    }

                    status.Status = 1;
                    // E.g. "17-<name> wrote at <short date and time>"; the new id comes before the
                    // first hyphen for the client to read.
                    status.Message = reply.RecId + "-" + UserAuth.FormattedUserName
                        + " wrote at " + String.Format("{0:g}", reply.PostedDate);
                }
                else
                    status.Message = "Parent (" + id + ") not found";

            }
            else
                status.Message = "User not logged in";

            return Json(status);
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public JsonResult Delete(int id)
        {
            ControllerStatus status = new ControllerStatus(0, "");

            Reply reply = replyRep.GetById(id);

            if (reply != null)
            {
                UserAuth UserAuth = (UserAuth)ViewData["UserAuth"];

                // Only the author may delete; anonymous users fail first, and the name match is
                // case-sensitive under the invariant culture.
                if (
                    UserAuth.Authenticated &&
                    reply.PostedBy.Equals(UserAuth.UserName, StringComparison.InvariantCulture)
                    )
                {
                    replyRep.Delete(reply);
                    // Points are taken back in the same unit of work as the delete and land
                    // together at Save.
                    replyRep.DelPoints(reply);
                    replyRep.Save();

                    status.Status = 1;
                    status.Message = "success";
                }
                else
                    status.Message = "Access Denied";
            }
            else
                status.Message = "Reply (" + id + ") not found";

            return Json(status);
        }
    }
}
