/*
 * AJAX endpoints for adding and deleting comments on article segments and for listing comment
 * types. Add and Delete read the UserAuth stored in ViewData under "UserAuth", change the comment
 * and the poster's points through one CommentRepository, then Save once. They reply with a
 * ControllerStatus JSON whose Status is 1 on success and 0 otherwise, with the reason in Message.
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
    public class CommentsController : Controller
    {
        private CommentRepository commentRep = new CommentRepository();


        [AcceptVerbs(HttpVerbs.Post)]
        public JsonResult Add(int id, string type, string content)
        {
            ControllerStatus status = new ControllerStatus(0, "");

            UserAuth UserAuth = (UserAuth)ViewData["UserAuth"];

            if (UserAuth.Authenticated)
            {
                ArticleSegment Parent = commentRep.GetParent(id);

                if (Parent != null)
                {
                    Comment comment = new Comment();
                    // The client sends the type by name; it is mapped to the type's RecId here.
                    comment.TypeId = commentRep.GetTypeByName(type).RecId;
                    comment.PostedBy = UserAuth.UserName;
                    comment.PostedDate = DateTime.Now;
                    comment.Content = content;

                    // Adding to the parent's collection attaches the comment; the points change
                    // and the comment are committed together by the single Save below.
                    Parent.Comments.Add(comment);
                    commentRep.AddPoints(comment);
                    commentRep.Save();

                    if (UserAuth.IsFacebookUser)
                    {
                        // Publishing runs after Save, so the stored comment is what gets posted;
                        // its bool result is ignored, so a failed post never changes the response.
                        new FBPublisher().PublishNewCommentFeed(UserAuth, comment);
                    }

                    status.Status = 1;
                    // Packs the new id and a header for the client, e.g. "42-<name> wrote at
                    // <short date and time>", with the time formatted by {0:g} in the server's
                    // culture.
                    status.Message = comment.RecId + "-" + UserAuth.FormattedUserName
                        + " wrote at " + String.Format("{0:g}", comment.PostedDate);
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

            Comment comment = commentRep.GetById(id);

            if (comment != null)
            {
                UserAuth UserAuth = (UserAuth)ViewData["UserAuth"];

                // Only the original poster may delete; anonymous users fail first, and the name
                // match is case-sensitive under the invariant culture.
                if (
                    UserAuth.Authenticated &&
                    comment.PostedBy.Equals(UserAuth.UserName, StringComparison.InvariantCulture)
                    )
                {
                    commentRep.Delete(comment);
                    // Points are removed alongside the delete, and both take effect together at
                    // Save.
                    commentRep.DelPoints(comment);
                    commentRep.Save();

                    status.Status = 1;
                    status.Message = "success";
                }
                else
                    status.Message = "Access Denied";
            }
            else
                status.Message = "Comment (" + id + ") not found";

            return Json(status);
        }


        public JsonResult Types()
        {
            // AllowGet is required because MVC refuses to return JSON to a GET request by default.
            return Json(commentRep.GetTypes(), JsonRequestBehavior.AllowGet);
        }
    }
}
