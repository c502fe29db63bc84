/*
 * Entity for an ad posted by a user; Image holds space-separated file paths and Price may be null.
 */
namespace Project_Ead_EDEAL.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Item
    {
        /// <summary>
        /// Comments starts as an empty set, so a new item can take comments without a null check.
        /// </summary>
        public Item()
        {
            this.Comments = new HashSet<Comment>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string CellNo { get; set; }
        public string Description { get; set; }
        public Nullable<double> Price { get; set; }
        public string Category { get; set; }
        public string Company { get; set; }
        public string Image { get; set; }
        public string City { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework can lazy-load an ad's comments.
        /// </summary>
        public virtual ICollection<Comment> Comments { get; set; }
    }
}
