/*
 * Entity for a comment on an ad. Ad_Id links it to Item.Id, and BuyerManipulator.ViewAd fills
 * Ad_Id, UserName and CommentText.
 */
namespace Project_Ead_EDEAL.Models
{
    using System;
    
    public class Comment
    {
        public int Id { get; set; }
        public Nullable<int> Ad_Id { get; set; }
        public string UserName { get; set; }
        public string CommentText { get; set; }
        public string Image { get; set; }
    
        public virtual Item Item { get; set; }
    }
}
