/*
 * Entity for a registered user. Password holds a Crypto hash, and Status is compared against
 * online, offline and blocked.
 */
namespace Project_Ead_EDEAL.Models
{
    public class SuperUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Status { get; set; }
    }
}
