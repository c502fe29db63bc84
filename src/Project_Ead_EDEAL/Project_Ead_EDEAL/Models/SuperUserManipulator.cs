/*
 * Runs account operations on one EDealDBEntities5 context kept for the instance's life, finding
 * users by Email. Registration stores a hashed password. Login verifies that hash and either marks
 * the user online or reports a block, and logout marks the user offline.
 */
using Project_Ead_EDEAL.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Helpers;


namespace Project_Ead_EDEAL.Models
{
    class SuperUserManipulator : IsuperUser
    {
        EDealDBEntities5 ent = new EDealDBEntities5();

        public int AddUser(SuperUser su){

            int i = 0;
            // A null password is hashed as the empty string, so HashPassword never gets null.
            su.Password = Crypto.HashPassword(su.Password ?? "");
            ent.SuperUsers.Add(su);
            try
            {
                // Any failure while saving is swallowed and the method returns 0; success returns
                // the number of rows written.
                i = ent.SaveChanges();
            }
            catch (Exception)
            {
            }
            return i;
        }

        public bool Logout(string em)
        {
            // First throws InvalidOperationException for an unknown email.
            SuperUser suu = ent.SuperUsers.Where(x => x.Email.Equals(em)).First();
            suu.Status = "offline";
            ent.SaveChanges();
            return true;
        }

        public bool CheckUser(string email) 
        {
            bool n = false;

            List<SuperUser> li = ent.SuperUsers.Where(x => x.Email.Equals(email)).ToList();
            foreach (var item in li)
            {
                n = true;
                break;
            }
            return n;
        }

        public int ValidateUser(SuperUser su) 
        {
            int result = 0;

            // Email is matched in the database. ToList then moves the password check into memory,
            // because VerifyHashedPassword cannot be translated to SQL.
            var res = ent.SuperUsers.Where(p => p.Email == su.Email).ToList().Where(p => Crypto.VerifyHashedPassword(p.Password, su.Password ?? ""));

            foreach (var item in res)
            {
                // Result codes: 0 means no user or a wrong password, 2 means blocked, and 1 means
                // success with Status set to online. Only the first match is considered.
                if (item.Status != null && item.Status.Equals("blocked"))
                {
                    result = 2;
                    break;
                }
                item.Status = "online";
                result = 1;
                break;
            }

            // Saves the online status; when nothing matched, nothing changed and no row is
            // written.
            ent.SaveChanges();

            return result;
        }

        public string UserName(string em) 
        {
            SuperUser su = ent.SuperUsers.Where(x => x.Email.Equals(em)).First();
            return su.Name;
        }
    }
}
