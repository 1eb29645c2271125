/*
 * Configures Entity Framework migrations for EbContext, enabling automatic migrations and seeding
 * nothing.
 */
namespace MsSqlModel.Migrations
{
    using System.Data.Entity.Migrations;
    
    internal sealed class Configuration : DbMigrationsConfiguration<EbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
            // Entries in the migration history table are tagged with this key.
            this.ContextKey = "ContextData";
        }

        protected override void Seed(EbContext context) {}
    }
}
