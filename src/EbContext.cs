using System.Data.Entity;
using MsSqlModel.Migrations;

namespace MsSqlModel
{
    /// <summary>
    /// The display screen's database, from the connection string named EbContext in the program's
    /// config. The first use of a context migrates the database to the latest version.
    /// </summary>
    public class EbContext : DbContext
    {
        static EbContext()
        {
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<EbContext, Configuration>());
        }

        public EbContext() : base("name=EbContext")
        {
        }

        public DbSet<ScreenDisplaySet> ScreenDisplaySets { get; set; }

        public DbSet<ScreenDown> ScreenDowns { get; set; }

        public DbSet<ScreenRequest> ScreenRequests { get; set; }
    }
}
