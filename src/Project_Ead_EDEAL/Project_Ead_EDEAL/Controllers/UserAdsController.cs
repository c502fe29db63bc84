/*
 * The admin's view of the buyer pages. It offers the same category lists, text search, ad view and
 * JSON search as BuyerController, plus removal of any ad through the injected seller service. Most
 * actions first require Session["admin"], which AdminController.Validate sets, and redirect to
 * Admin/Login without it. ConfirmDelete here does no ownership comparison, so an admin session can
 * remove any listing by id.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Project_Ead_EDEAL.Models;

namespace Project_Ead_EDEAL.Controllers
{
    public class UserAdsController : Controller
    {
       
        // GET: /UserAds/

        private Ibuyer iBuy;
        private ISeller iSell;
        public UserAdsController(Ibuyer i,ISeller ise)
        {
            iBuy = i;
            iSell = ise;
        }
        public ActionResult BuyAT()
        {
            // Each guarded action checks Session["admin"] before it calls any service, so a
            // request without it reaches no data.
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            return View();
        }

        public ActionResult BuyMobiles()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            // These are the same fixed category strings that BuyerController passes to BuyItem.
            List<Item> li = iBuy.BuyItem("Mobiles");
            return View(li);
        }



        public ActionResult BuyElectronics()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<Item> li = iBuy.BuyItem("Electronics");
            return View(li);
        }


        public ActionResult SearchResult()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            string s = Request["St"];
            List<Item> li = iBuy.SearchResults(s);
            return View(li);

        }

        public ActionResult BuyCars()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<Item> li = iBuy.BuyItem("Cars");
            return View(li);
        }


        public ActionResult BuyComputers()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<Item> li = iBuy.BuyItem("Computers");
            return View(li);
        }

        public ActionResult BuyLaptops()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            List<Item> li = iBuy.BuyItem("Laptops");
            return View(li);
        }

        public ActionResult ViewAd(int Id)
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            string comment = Request["comment"];
            // Session["un"] is a user login, not the admin marker, so an admin who is not also
            // logged in as a user passes null here.
            string un = (string)Session["un"];
            ItemAndComments i = iBuy.ViewAd(Id, comment, un);
            return View(i);
        }


        public ActionResult YourAds()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            // YourAds lists ads for Session["un"] as well, which is null unless a user login
            // exists in the same session.
            string un = (string)Session["un"];
            List<Item> li = iBuy.YourAds(un);
            return View(li);
        }


        public ActionResult DeleteAd(int Id)
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            // Loads the ad for the confirmation view; the removal itself happens in the posted
            // ConfirmDelete.
            Item i = iSell.GetAd(Id);
            return View(i);
        }

        public JsonResult SearchAt(string cat, string items)
        {
            List<Item> li1 = new List<Item>();
            List<Item> li = iBuy.SearchAd(cat, items);

            // Uses the same nine-field copy as BuyerController, so other Item fields keep their
            // defaults in the JSON.
            foreach (Item i1 in li)
            {
                Item i2 = new Item();
                i2.Name = i1.Name;
                i2.Title = i1.Title;
                i2.Image = i1.Image;
                i2.Price = i1.Price;
                i2.Id = i1.Id;
                i2.CellNo = i1.CellNo;
                i2.Description = i1.Description;
                i2.Category = i1.Category;
                i2.City = i1.City;
                li1.Add(i2);

            }
            return Json(li1, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ConfirmDelete(int Id)
        {
            // An admin session is enough to delete; unlike SellerController.ConfirmDelete, the
            // ad's Name is not compared with anyone.
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            int count = 0;
            // A count of zero or less redirects to Failure, which also requires the admin session.
            count = iSell.ConfirmDelete(Id);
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
            if (Session["admin"] == null)
            {
                return RedirectToAction("Login", "Admin");
            }
            return View();

        }

    }
}
