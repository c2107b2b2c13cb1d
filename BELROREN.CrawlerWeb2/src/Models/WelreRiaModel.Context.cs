/*
 * Entity Framework DbContext over the membership tables and the service tables. The constructor
 * passes its connection string straight to DbContext. Each DbSet exposes one table. The entity
 * classes link users, roles, memberships and service mappings through their navigation properties.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace BELROREN.CrawlerWeb2.Models
{
    /// <summary>
    /// The web database (model Models.WelreRiaModel: csdl, ssdl and msl embedded), opened with
    /// ConfigHelper.EntityConnectionString.
    /// </summary>
    public  class Entities : DbContext
    {
        public Entities(string connectionString)
            : base(connectionString)
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Entity Framework from building a model by convention. The
            // mapping must therefore come from the model metadata that the connection string
            // names.
            throw new UnintentionalCodeFirstException();
        }
    
        public  DbSet<aspnet_Applications> aspnet_Applications { get; set; }
        public  DbSet<aspnet_Membership> aspnet_Membership { get; set; }
        public  DbSet<aspnet_Paths> aspnet_Paths { get; set; }
        public  DbSet<aspnet_Profile> aspnet_Profile { get; set; }
        public  DbSet<aspnet_Roles> aspnet_Roles { get; set; }
        public  DbSet<aspnet_Users> aspnet_Users { get; set; }
        public  DbSet<ServiceApis> ServiceApis { get; set; }
        public  DbSet<SiteDefaults> SiteDefaults { get; set; }
        public  DbSet<UserToServiceMapping> UserToServiceMapping { get; set; }
    }
}
