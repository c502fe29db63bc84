/*
 * Runs the read-side ad queries. Each method opens its own EDealDBEntities5 context, filters Items
 * by category, title text, owner name or id, and rewrites each result's Image to a single display
 * path. Image holds space-separated file paths: the first becomes the thumbnail, and a null Image
 * becomes the placeholder in noImg. No SaveChanges follows these rewrites and the context is
 * disposed at the end of each using block, so the stored Image and Price values stay as they were.
 * ViewAd is the only method that writes, and it may insert a comment before reading the ad and its
 * comments.
 */
using Project_Ead_EDEAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    class BuyerManipulator : Ibuyer
    {

        /// <summary>
        /// Placeholder path returned in place of an ad that has no image.
        /// </summary>
        private string noImg = "/FilesUpload/noimg.png";

        /// <summary>
        /// Returns every Item whose Category equals type, each with Image reduced to one display
        /// path.
        /// </summary>
        public List<Item> BuyItem(string type) {
            using (var dbe = new EDealDBEntities5())
            {
                // ToList runs the query now, while dbe is still open, so the loop below works on
                // materialized entities.
                List<Item> li = (from x in dbe.Items
                                 where x.Category.Equals(type)
                                 select x).ToList();
                foreach (Item i in li) {
                    if (i.Image != null)
                    {
                        // Paths are separated by single spaces; for "a.png b.png" the first entry
                        // "a.png" is kept. An empty Image splits into one empty entry, so it stays
                        // empty rather than becoming noImg.
                        String[] images = i.Image.Split(' ');
                        if (images.Length > 0)
                        {
                            if (images[0] == null)
                            {
                                i.Image = noImg;
                            }
                            else
                            {
                                i.Image = images[0];
                            }
                        }
                    }
                    else
                    {
                        // Ads saved without images get the placeholder.
                        i.Image = noImg;
                    }
                }
                // The Image changes exist only on these returned objects; nothing is written back
                // to the database.
                return li;
            }
        }

        /// <summary>
        /// Like SearchResults, but Category must also equal c; both conditions must hold.
        /// </summary>
        public List<Item> SearchAd(string c, string item)
        {
            using (var dbe = new EDealDBEntities5())
            {
                List<Item> l = (from x in dbe.Items where x.Title.Contains(item) && x.Category.Equals(c) select x).ToList();

                foreach (Item i in l)
                {
                    if (i.Image != null)
                    {
                        String[] images = i.Image.Split(' ');
                        if (images.Length > 0)
                        {
                            if (images[0] == null)
                            {
                                i.Image = noImg;
                            }
                            else
                            {
                                i.Image = images[0];
                            }
                        }
                    }
                    else
                    {
                        i.Image = noImg;
                    }
                }
                return l;
            }
        }

        /// <summary>
        /// Returns every Item whose Title contains st as a substring, in any category.
        /// </summary>
        public List<Item> SearchResults(string st) {

            using (var dbe = new EDealDBEntities5()) {

                List<Item> l = (from x in dbe.Items
                                where x.Title.Contains(st)
                                select x).ToList();

                foreach (Item i in l)
                {
                    if (i.Image != null)
                    {
                        String[] images = i.Image.Split(' ');
                        if (images.Length > 0)
                        {
                            if (images[0] == null)
                            {
                                i.Image = noImg;
                            }
                            else
                            {
                                i.Image = images[0];
                            }
                        }
                    }
                    else
                    {
                        i.Image = noImg;
                    }
                }
                return l;
            }

        }

        /// <summary>
        /// Returns the Items whose Name column equals em, with the same Image reduction as the
        /// other queries.
        /// </summary>
        public List<Item> YourAds(string em) {

            using (var dbe = new EDealDBEntities5()) {
                List<Item> li = (from x in dbe.Items
                                 where x.Name.Equals(em)
                                 select x).ToList();
                foreach (Item i in li)
                {
                    if (i.Image != null)
                    {
                        String[] images = i.Image.Split(' ');
                        if (images.Length > 0)
                        {
                            if (images[0] == null)
                            {
                                i.Image = noImg;
                            }
                            else
                            {
                                i.Image = images[0];
                            }
                        }
                    }
                    else
                    {
                        i.Image = noImg;
                    }
                }
                return li;              
            }

        }
        
        /// <summary>
        /// Builds the detail view for ad Id. It can first store a new comment from the user with
        /// email em, then copies the ad's fields and all comments on that ad into an
        /// ItemAndComments. When no Item has that Id, the result keeps its defaults, with Id 0 and
        /// Comments null.
        /// </summary>
        public ItemAndComments ViewAd(int Id, string cmt, string em)
        {
            ItemAndComments iac = new ItemAndComments();
            List<Comment> cList = new List<Comment>();

            using (var dbe = new EDealDBEntities5()) {

                // A null or empty cmt means view only, and nothing is inserted.
                if (cmt != null && cmt.Length > 0)
                {
                    // First throws InvalidOperationException when no SuperUser has this email, so
                    // posting a comment needs a known user.
                    SuperUser su = dbe.SuperUsers.Where(x => x.Email.Equals(em)).First();
                    Comment c = new Comment();
                    c.Ad_Id = Id;
                    c.CommentText = cmt;
                    c.UserName = su.Name;
                    dbe.Comments.Add(c);
                    // Saving before the queries below puts the new comment in li2, so it appears
                    // in the returned list.
                    dbe.SaveChanges();

                    cmt = null;
                }

                List<Item> li = (from x in dbe.Items
                                 where x.Id == Id
                                 select x).ToList();

                // Reads all comments for the ad in one query; they are copied into cList for the
                // result.
                List<Comment> li2 = (from w in dbe.Comments
                                     where w.Ad_Id == Id
                                     select w).ToList();

            // Only the first matching Item is used; the break at the end of the body stops the
            // loop after one pass.
            foreach (Item i in li)
            {
                if (i.Image != null)
                {
                    String[] images = i.Image.Split(' ');
                    if (images.Length > 0)
                    {
                        if (images[0] == null)
                        {
                            i.Image = noImg;
                        }
                        else
                        {
                            i.Image = images[0];
                        }
                    }
                }
                else
                {
                    i.Image = noImg;
                }

                foreach (Comment cm in li2){

                    cList.Add(cm);
                }

                iac.Id = i.Id;
                iac.Name = i.Name;
                iac.Title = i.Title;
                iac.Description = i.Description;
                iac.CellNo = i.CellNo;
                iac.City = i.City;
                iac.Company = i.Company;
                iac.Category = i.Category;
                iac.Image = i.Image;
                // A null Price is reported as 0 because ItemAndComments.Price is a non-nullable
                // double.
                if (i.Price == null)
                    i.Price = 0;
                iac.Price = (double)i.Price;
                iac.Comments = cList;

                break;
            }
            return iac;
            }

        }

    }
}
