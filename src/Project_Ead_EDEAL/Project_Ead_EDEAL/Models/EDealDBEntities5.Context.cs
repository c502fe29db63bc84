/*
 * Entity Framework context that reads its connection and model from the config entry
 * EDealDBEntities5, with sets for comments, items, users and admins.
 */
namespace Project_Ead_EDEAL.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class EDealDBEntities5 : DbContext
    {
        public EDealDBEntities5()
            : base("name=EDealDBEntities5")
        {
        }
    
        /// <summary>
        /// Throwing here stops Code First model building, so the model must come from the mapping
        /// named in the connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Comment> Comments { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<SuperUser> SuperUsers { get; set; }
        public DbSet<Admin> Admins { get; set; }
    }
}
