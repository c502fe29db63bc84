/*
 * Contract for producing UserStatistics; UserRecordsManipulator implements it by counting user
 * statuses.
 */
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public interface IUserRecords
    {
        UserStatistics Check();
    }
}
