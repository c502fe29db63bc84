/*
 * Contract for user accounts, implemented by SuperUserManipulator: registration, login check,
 * email lookup, name lookup and logout.
 */
using System;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public interface IsuperUser
    {
        int AddUser(SuperUser su);
        int ValidateUser(SuperUser su);
        Boolean CheckUser(string email);
        string UserName(string em);
        Boolean Logout(string em);
    }
}
