/*
 * Creates, edits and deletes ads through the injected seller service. PostAd and ConfirmEdit share
 * one upload path. The optional file field "uf" is checked against Pictures and given a generated
 * name. It is then saved under ~/FilesUpload, and its site-relative URL goes into Item.Image. Edit
 * and delete confirm ownership by comparing the stored ad's Name with the email in Session["un"].
 * Each service call returns a count: a positive count redirects to Success, and anything else to
 * Failure.
 */
using System.Web;
using System.Web.Mvc;
using Project_Ead_EDEAL.Models;
using System.IO;
using System.Linq;

namespace Project_Ead_EDEAL.Controllers
{
    public class SellerController : Controller
    {
        // GET: /Seller/
        private ISeller iSell;
        /// <summary>
        /// Allowed extensions are lower-case with the dot, matching the output of Path.GetExtension
        /// after ToLower.
        /// </summary>
        private static readonly string[] Pictures = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        public ActionResult SellItem()
        {
            return View();
        }


        public ActionResult EditAd(int Id)
        {
            Item i = iSell.GetAd(Id);
            return View(i);
        }


        public ActionResult DeleteAd(int Id)
        {
            Item i = iSell.GetAd(Id);
            return View(i);
        }




        public SellerController(ISeller i)
        {
            iSell = i;
        }
        [HttpPost]
        public ActionResult PostAd(Item i)
        {
            int count = 0;
            HttpPostedFileBase fileIn = Request.Files["uf"];

            // A file part of zero length means no picture was chosen, so the ad gets the
            // placeholder image.
            if (fileIn.ContentLength == 0)
            {
                i.Image = "/FilesUpload/noimg.png";
            }

            else
            {
                string exten = System.IO.Path.GetExtension(fileIn.FileName);
                // Example: "Photo.JPG" gives ".JPG", which becomes ".jpg" and is accepted. A name
                // without an extension gives "" and is rejected before anything is saved.
                if (!Pictures.Contains(exten.ToLower()))
                {
                    return RedirectToAction("Failure");
                }
                string serverfile = Server.MapPath("~//FilesUpload//names.txt");
                // FIleNameGenerator receives the physical path of names.txt and returns a base
                // name; the uploaded file's own extension is appended.
                string fileName = FIleNameGenerator.GenerateFileName(serverfile) + exten;
                //upload the file to the webserver
                fileIn.SaveAs(Server.MapPath("~//FilesUpload//" + fileName));

                // The stored value is the site-relative URL, not the physical path from MapPath.
                i.Image = "/FilesUpload/" + fileName;


            }

            // A count of zero or less, meaning nothing was stored, falls through to Failure.
            count = iSell.PostAd(i);
            if (count > 0)
            {
                return RedirectToAction("Success");
            }
            return RedirectToAction("Failure");

        }


        public ActionResult ConfirmEdit(Item i)
        {
            int count = 0;
            // The stored ad is loaded first, so the owner check uses its Name rather than any
            // value in the posted form.
            Item i2 = iSell.GetAd(i.Id);
            // A missing login or a different owner leads to Failure before any file is written.
            if (Session["un"] == null || i2.Name != (string)Session["un"])
            {
                return RedirectToAction("Failure");
            }

            //upload image
            HttpPostedFileBase fileIn = Request.Files["uf"];


            // With no new file, the stored image is kept instead of the posted Image value.
            if (fileIn.ContentLength == 0)
            {
                //no file was submitted

                //so the image name remains the same
                i.Image = i2.Image;
            }
            else
            {
                string exten = System.IO.Path.GetExtension(fileIn.FileName);
                if (!Pictures.Contains(exten.ToLower()))
                {
                    return RedirectToAction("Failure");
                }
                string serverfile = Server.MapPath("~//FilesUpload//names.txt");
                string fileName = FIleNameGenerator.GenerateFileName(serverfile) + exten;
                //upload the file to the webserver
                fileIn.SaveAs(Server.MapPath("~//FilesUpload//" + fileName));

                i.Image = "/FilesUpload/" + fileName;

            }


            //fill in the details
            i2.Title = i.Title;
            i2.Description = i.Description;
            i2.CellNo = i.CellNo;
            i2.Category = i.Category;
            i2.City = i.City;
            i2.Company = i.Company;
            i2.Price = i.Price;
            i2.Image = i.Image;

            // I2 keeps its stored Id and Name, with only the edited fields and image replaced, so
            // an edit cannot move the ad to another owner.
            count = iSell.ConfirmEdit(i2);
            if (count > 0)
            {
                return RedirectToAction("Success");
            }
            return RedirectToAction("Failure");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult ConfirmDelete(int Id)
        {
            int count = 0;
            // The ad is loaded before ConfirmDelete so that only the session user whose email
            // matches its Name can delete it.
            if (Session["un"] == null || iSell.GetAd(Id).Name != (string)Session["un"])
            {
                return RedirectToAction("Failure");
            }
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
            return View();

        }





    }
}
