/*
 * Contract for the ad queries and the ad detail view; BuyerManipulator implements it, and its
 * ViewAd may also insert a comment.
 */
using System.Collections.Generic;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public interface Ibuyer
    {
        List<Item> BuyItem(string item);

        List<Item> SearchResults(string st);

        List<Item> YourAds(string em);

        List<Item> SearchAd(string c, string item);

        ItemAndComments ViewAd(int id, string cmt, string em);
    }
}
