/*
 * Counts users by Status in one pass over SuperUsers and returns the tallies as UserStatistics.
 */
using Project_Ead_EDEAL.Models;
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class UserRecordsManipulator : IUserRecords
    {     
        public UserStatistics Check() 
        {
            int online = 0;
            int offline = 0;
            int blocked = 0;

            using (var ent = new EDealDBEntities5()) {
                var res = ent.SuperUsers;

                // Any other Status value, including null, is not counted anywhere.
                foreach (var i in res)
                {
                    if (i.Status == "online")
                    {
                        online++;                      
                    }
                    if (i.Status == "offline")
                    {
                        offline++;
                    }
                    if (i.Status == "blocked")
                    {
                        blocked++;
                    }
                }
                // Total sums only the three tallies: 3 online, 2 offline, 1 blocked and 1 null
                // status give Total 6 out of 7 rows.
                UserStatistics us = new UserStatistics 
                {
                    Online = online,
                    Offline = offline,
                    Blocked = blocked,
                    Total = online + offline + blocked
                };

                return us;
            }
        }        
    }
}
