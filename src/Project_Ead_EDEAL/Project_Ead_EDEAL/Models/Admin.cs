/*
 * Admin account record whose Email and Password are matched at login.
 */
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class Admin
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }

    }
}
