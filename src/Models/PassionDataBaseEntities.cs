/*
 * Entity Framework context over the User, Product, Fankar and Category tables; the null
 * initializer stops Entity Framework from creating or checking the schema.
 */
using System.Data.Entity;

namespace PasSionDvDsTorE.Models
{
    public class PassionDataBaseEntities : DbContext
    {
        static PassionDataBaseEntities()
        {
            Database.SetInitializer<PassionDataBaseEntities>(null);
        }

        public DbSet<User> Users { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<Fankar> Fankars { get; set; }
        public DbSet<Category> Categories { get; set; }
    }
}
