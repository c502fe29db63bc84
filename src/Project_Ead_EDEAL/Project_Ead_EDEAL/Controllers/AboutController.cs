/*
 * Returns the About view, with no model and no session check.
 */
using System.Web;
using System.Web.Mvc;

namespace Project_Ead_EDEAL.Controllers
{
    public class AboutController : Controller
    {
        // GET: /About/

        public ActionResult About()
        {
            return View();
        }

    }
}
