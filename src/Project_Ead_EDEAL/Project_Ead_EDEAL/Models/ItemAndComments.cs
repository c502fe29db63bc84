/*
 * Flat view model for the ad detail page, holding a copy of an Item's fields plus the list of its
 * comments; BuyerManipulator.ViewAd fills it.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class ItemAndComments
    {
        private List<Comment> cList;
        public int Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string CellNo { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Non-nullable, unlike Item.Price; ViewAd maps a null price to 0.
        /// </summary>
        public Double Price { get; set; }
        public string Category { get; set; }
        public string Company { get; set; }
        public string Image { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Backed by cList, which stays null until set.
        /// </summary>
        public List<Comment> Comments { get { return cList; } set { cList = value; } }
    }
}
