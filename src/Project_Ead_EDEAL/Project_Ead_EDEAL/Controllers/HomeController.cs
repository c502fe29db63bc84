/*
 * Returns the home page view, where login and logout redirect.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Project_Ead_EDEAL.Controllers
{
    public class HomeController : Controller
    {
        // GET: /Home/

        public ActionResult Index()
        {
            return View();
        }

    }
}
