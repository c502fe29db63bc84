/*
 * Contract for writing ads: insert, edit, delete and fetch an Item by id.
 */
using System.Web;

namespace Project_Ead_EDEAL.Models
{
    public interface ISeller
    {
        int PostAd(Item i);
        int ConfirmEdit(Item i);
        int ConfirmDelete(int Id);
        Item GetAd(int Id);
    }
}
