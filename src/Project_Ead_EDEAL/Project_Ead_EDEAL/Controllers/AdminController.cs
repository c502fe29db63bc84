/*
 * Handles admin login, logout and the dashboard through the two injected services. Validate stores
 * the admin's email in Session["admin"], and Index requires that key before it loads user
 * statistics. Failed logins, logouts and dashboard requests without the key all go back to Login.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Project_Ead_EDEAL.Models;

namespace Project_Ead_EDEAL.Controllers
{
    public class AdminController : Controller
    {
        private IAdminLogin il;
        private IUserRecords iu;

        public AdminController(IAdminLogin i,IUserRecords iiu)
        {
            il = i;
            iu = iiu;
        }
        // GET: /Admin/

        public ActionResult Index()
        {
            // Session["admin"] is the only admin marker; Validate sets it and Logout removes it.
            if (Session["admin"] != null)
            {
                UserStatistics u = iu.Check();
                return View(u);
            }
            return RedirectToAction("Login");
        }


        public ActionResult Login()
        {
            return View();
        }


        public ActionResult Logout()
        {
            // Clear drops every session key, including a user login in Session["un"], not just the
            // admin marker.
            Session.Clear();
            return RedirectToAction("Login");
        }

        public ActionResult Validate(Admin aa)
        {
            if (il.Validate(aa))
            {
                Session["admin"] = aa.Email;
                return RedirectToAction("Index");
            }
            return RedirectToAction("Login");
        }

    }
}
