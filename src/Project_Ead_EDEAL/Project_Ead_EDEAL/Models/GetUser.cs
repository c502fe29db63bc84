/*
 * Returns the Name of the first SuperUser whose Email equals em; First throws
 * InvalidOperationException when no user matches.
 */
using System;
using System.Linq;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class GetUser
    {
        public static string GetUserInfo(string em) 
        {
            EDealDBEntities5 dbe = new EDealDBEntities5();
            SuperUser su = dbe.SuperUsers.Where(x => x.Email.Equals(em)).First();
            return su.Name;
        }
    }
}
