/*
 * Counts of users by status, filled by UserRecordsManipulator.Check; Total is the sum of the other
 * three.
 */
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public class UserStatistics
    {
        public int Online { get; set; }
        public int Total { get; set; }
        public int Offline { get; set; }
        public int Blocked { get; set; }
       
    }
}
