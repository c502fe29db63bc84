/*
 * Admin pages for viewing and changing user accounts. They query the EDealDBEntities5 context
 * directly instead of going through an injected service. Block and UnBlock set a user's Status to
 * "blocked" or back to "offline" and return to TrackUser. The Get actions list users filtered by
 * Status, and Results matches a search text against name or email. Every action requires
 * Session["admin"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project_Ead_EDEAL.Models;

namespace Project_Ead_EDEAL.Controllers
{
    public class UserRecordsController : Controller
    {
        // GET: /UserRecords/
        private EDealDBEntities5 ent;
        public ActionResult TrackUser()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Block(int Id)
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            ent = new EDealDBEntities5();
            // First throws InvalidOperationException when no user has this Id, so an unknown id
            // ends the request with an error instead of a redirect.
            SuperUser user = ent.SuperUsers.First(z => z.Id == Id);
            user.Status = "blocked";
            // Only Status changes on the tracked entity, and SaveChanges writes that single
            // change.
            ent.SaveChanges();
            return RedirectToAction("TrackUser");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UnBlock(int Id)
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            ent = new EDealDBEntities5();
            SuperUser user = ent.SuperUsers.First(y => y.Id == Id);
            // Unblocking sets the user to "offline", not back to whatever status they had before
            // the block.
            user.Status = "offline";
            ent.SaveChanges();
            return RedirectToAction("TrackUser");
        }

        public ActionResult Results()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            string sText = Request["st"];
            ent = new EDealDBEntities5();
            // Matches a substring in either column; for example, st=ali returns users whose name
            // or email contains "ali".
            List<SuperUser> users = ent.SuperUsers.Where(x => x.Name.Contains(sText) || x.Email.Contains(sText)).ToList();

            return View(users);
        }

        public ActionResult GetAllUsers()
        {
            // The context is created before the admin check here, but nothing is queried until the
            // check passes.
            ent = new EDealDBEntities5();
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<SuperUser> users = ent.SuperUsers.Select(x => x).ToList();
            return View(users);
        }

        public ActionResult GetOnline()
        {
            ent = new EDealDBEntities5();
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            // Status is compared as an exact string; this controller and SuperUserController write
            // "offline" and "blocked".
            List<SuperUser> users = ent.SuperUsers.Where(x => x.Status == "online").ToList();
            return View(users);
        }

        public ActionResult GetOffline()
        {
            ent = new EDealDBEntities5();
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<SuperUser> users = ent.SuperUsers.Where(x => x.Status == "offline").ToList();
            return View(users);
        }

        public ActionResult GetBlocked()
        {
            ent = new EDealDBEntities5();
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<SuperUser> users = ent.SuperUsers.Where(x => x.Status == "blocked").ToList();
            return View(users);
        }
    }
}
