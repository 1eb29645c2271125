/*
 * Checks the migration and the three tables through xUnit facts that share one database file,
 * after the static constructor swaps SQL Server for SQLite once, before any context exists. One
 * fact deletes screen.db and forces initialization, expecting empty tables and two history rows,
 * and no new rows on a second run. The others save in one context and read back in a fresh one, so
 * values come from the file. Rows from other facts and runs may remain, so reads go by fresh Guid
 * ids.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using MsSqlModel.Stubs;
using Xunit;

namespace MsSqlModel.Tests
{
    /// <summary>
    /// The four jobs, on the one database file that the config names.
    /// </summary>
    public class EbContextTests
    {
        static EbContextTests()
        {
            DbConfiguration.SetConfiguration(new SqlServerStandIn());
        }

        [Fact]
        public void NewDatabaseIsMigratedOnFirstUse()
        {
            File.Delete("screen.db");
            using (var db = new EbContext())
            {
                // Another test may have used EbContext first in this process.
                db.Database.Initialize(true);
                Assert.Equal(0, db.ScreenDisplaySets.Count() + db.ScreenDowns.Count() + db.ScreenRequests.Count());
                var history = "SELECT MigrationId || ' ' || ContextKey FROM __MigrationHistory ORDER BY MigrationId";
                var rows = db.Database.SqlQuery<String>(history).ToList();
                // Ordered by MigrationId, the named initial migration comes first and an automatic
                // migration second, both under context key ContextData.
                Assert.Equal("202111130643377_InitialCreate1 ContextData", rows[0]);
                Assert.EndsWith("_AutomaticMigration ContextData", rows[1]);
                // The database is already at the latest version, so forcing initialization again
                // must add no history row.
                db.Database.Initialize(true);
                Assert.Equal(rows, db.Database.SqlQuery<String>(history).ToList());
            }
        }

        [Fact]
        public void DisplaySettingsAreSavedAndReadWithLengthLimits()
        {
            var set = new ScreenDisplaySet { Id = Guid.NewGuid().ToString(), Img = new Byte[] { 0, 255 }, IsShowTitle = true, Title = "Lobby", CreateTime = DateTime.Today, ModifyTime = DateTime.Today };
            var tooLong = new ScreenDisplaySet { Id = Guid.NewGuid().ToString(), Title = new String('x', 21) };
            using (var db = new EbContext())
            {
                db.ScreenDisplaySets.Add(set);
                db.SaveChanges();
                db.ScreenDisplaySets.Add(tooLong);
                // The 21-character title fails validation before any write, so the second Find
                // below returns null.
                Assert.Throws<DbEntityValidationException>(() => db.SaveChanges());
            }
            using (var db = new EbContext())
            {
                var read = db.ScreenDisplaySets.Find(set.Id);
                Assert.Equal(set.Img, read.Img);
                // IsShowTime and requestcount were never set, so they read back as false and null.
                Assert.True(read.IsShowTitle && !read.IsShowTime);
                Assert.Equal("Lobby", read.Title);
                Assert.Equal(DateTime.Today, read.ModifyTime);
                Assert.Null(read.requestcount);
                Assert.Null(db.ScreenDisplaySets.Find(tooLong.Id));
            }
        }

        [Fact]
        public void DownloadsAreRecorded()
        {
            var id = Guid.NewGuid().ToString();
            using (var db = new EbContext())
            {
                db.ScreenDowns.Add(new ScreenDown { Id = id, ClientIP = "127.0.0.6", requesttime = DateTime.Now });
                db.SaveChanges();
            }
            using (var db = new EbContext())
            {
                // Contains is used rather than equality, because earlier runs may have stored rows
                // with the same IP.
                Assert.Contains(id, db.ScreenDowns.Where(d => d.ClientIP == "127.0.0.6").Select(d => d.Id).ToList());
            }
        }

        [Fact]
        public void MachineRequestsAreRecorded()
        {
            var request = new ScreenRequest { Id = Guid.NewGuid().ToString(), MacAddress = "00-15-5D-01-02-03", PhysicalMemory = "17179869184", requesttime = DateTime.Today };
            using (var db = new EbContext())
            {
                db.ScreenRequests.Add(request);
                db.SaveChanges();
            }
            using (var db = new EbContext())
            {
                var read = db.ScreenRequests.Find(request.Id);
                Assert.Equal(request.MacAddress + request.PhysicalMemory, read.MacAddress + read.PhysicalMemory);
                Assert.Equal(DateTime.Today, read.requesttime);
            }
        }
    }
}
