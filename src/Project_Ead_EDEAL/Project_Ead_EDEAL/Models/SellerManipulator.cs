/*
 * Writes ads through one EDealDBEntities5 context that lives as long as the instance. Entities
 * fetched by GetAd stay tracked, and later SaveChanges calls on the same instance persist edits
 * made to them.
 */
using Project_Ead_EDEAL.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class SellerManipulator : ISeller
    {
        EDealDBEntities5 ent = new EDealDBEntities5();

        public int PostAd(Item i) 
        {

            ent.Items.Add(i);
            return ent.SaveChanges();
        }

        public Item GetAd(int Id) 
        {
            // First throws InvalidOperationException if no ad has this Id.
            return ent.Items.Where(x => x.Id == Id).First();
        }

        public int ConfirmEdit(Item i) 
        {
            ent.Items.Where(x => x.Id == i.Id).First();
            // Saves every change ent is tracking and returns the number of rows written.
            return ent.SaveChanges();
        }

        public int ConfirmDelete(int Id)
        {
            // An unknown Id throws here, before anything is removed.
            Item i = ent.Items.Where(x => x.Id == Id).First();
            ent.Items.Remove(i);
            return ent.SaveChanges();
        }
    }
}
