/*
 * Checks admin credentials by looking in Admins for a row with the same email and password.
 */
using System.Linq;
using System.Web;
namespace Project_Ead_EDEAL.Models
{
    public class AdminLoginManipulator:IAdminLogin
    {
        public bool Validate(Admin su)
        {
            using (EDealDBEntities5 e = new EDealDBEntities5())
            {
                int count = 0;
                IQueryable<Admin> c1 = e.Admins.Where(x => x.Email == su.Email && x.Password == su.Password);
                // The loop stops at the first match, so one or more matching rows return true and
                // none returns false.
                foreach (Admin c in c1)
                {
                    count++;
                    break;
                }
                if (count > 0)
                    return true;
                return false;
            }
        }
    }
}
