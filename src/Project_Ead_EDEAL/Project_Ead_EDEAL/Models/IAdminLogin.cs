/*
 * Contract with a single check that takes an Admin and returns a bool.
 */
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public interface IAdminLogin
    {
        bool Validate(Admin au);
    }
}
