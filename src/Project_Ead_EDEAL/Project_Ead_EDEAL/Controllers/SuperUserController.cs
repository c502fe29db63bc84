/*
 * Handles registration, login and logout for site users through the injected user service. AddUser
 * saves new accounts with Status "offline". ValidateUser turns the service's result code into a
 * session login, the Invalid page or the Blocked page. Logout tells the service the user left,
 * then clears the session. CheckUser returns JSON true or false for an email.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Project_Ead_EDEAL.Models;

namespace Project_Ead_EDEAL.Controllers
{
    public class SuperUserController : Controller
    {
        // GET: /SuperUser/
        private IsuperUser iSuper;
        public SuperUserController(IsuperUser o)
        {
            iSuper = o;
        }
        public ActionResult Login()
        {
            return View();
        }


        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult AddUser(SuperUser su)
        {
            int count = 0;
            // New accounts start as "offline", one of the Status values that UserRecordsController
            // filters and sets.
            su.Status = "offline";
            count = iSuper.AddUser(su);
            if (count > 0)
            {
                return RedirectToAction("Success");
            }
            return RedirectToAction("Failure");
        }

        public ActionResult Success()
        {
            return View();
        }


        public ActionResult Failure()
        {
            return View();
        }

        public ActionResult Logout()
        {
            string un = (string)Session["un"];
            // The service is told about the logout only when a user is in the session, but the
            // session is cleared in both cases.
            if (un != null)
            {
                iSuper.Logout(un);
            }
            Session.Clear();
            return RedirectToAction("Index", "Home");
        }

        [HttpPost]
        public ActionResult ValidateUser(SuperUser su)
        {
            int result = iSuper.ValidateUser(su);
            // A result of 1 logs the user in and 0 means wrong credentials; any other value is
            // treated as blocked.
            if (result==1)
            {
                // Session["uName"] holds the name returned for the email, and Session["un"] holds
                // the email, which other controllers read.
                Session["uName"] = iSuper.UserName(su.Email);
                Session["un"] = su.Email;
                return RedirectToAction("Index", "Home");
            }
            else if (result==0)
            {
                return RedirectToAction("Invalid");
            }
            else
            {
                return RedirectToAction("Blocked");
            }

        }

        public ActionResult Invalid()
        {
            return View();
        }

        public ActionResult Blocked()
        {
            return View();
        }

        public JsonResult CheckUser(string email)
        {
            bool check = iSuper.CheckUser(email);
            return Json(check, JsonRequestBehavior.AllowGet);

        }
    }
}
