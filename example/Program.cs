/*
 * Saves one display-settings row titled by the first argument. For each later argument, read as a
 * client IP, it also saves one download row and one request row, all stamped with one shared time.
 * It then prints the three tables in time order from a second context.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using MsSqlModel;
using MsSqlModel.Stubs;

namespace Example
{
    /// <summary>
    /// dotnet run --project example -- "screen title" clientIP...
    /// </summary>
    public static class Program
    {
        public static void Main(String[] args)
        {
            // Must run before the first EbContext, since EF fixes its configuration on first use.
            DbConfiguration.SetConfiguration(new SqlServerStandIn());
            using (var db = new EbContext())
            {
                var now = DateTime.Now;
                // With no arguments, args[0] throws before anything is saved.
                db.ScreenDisplaySets.Add(new ScreenDisplaySet { Id = Guid.NewGuid().ToString(), Title = args[0], CreateTime = now, ModifyTime = now });
                foreach (var ip in args.Skip(1))
                {
                    db.ScreenDowns.Add(new ScreenDown { Id = Guid.NewGuid().ToString(), ClientIP = ip, requesttime = now });
                    db.ScreenRequests.Add(new ScreenRequest { Id = Guid.NewGuid().ToString(), IpAddress = ip, ComputerName = Environment.MachineName, requesttime = now });
                }
                try
                {
                    db.SaveChanges();
                }
                catch (DbEntityValidationException e)
                {
                    // Validation fails before any SQL is sent, so nothing from this batch is
                    // stored; only the messages are printed.
                    Console.WriteLine(String.Join("\n", e.EntityValidationErrors.SelectMany(r => r.ValidationErrors).Select(v => v.ErrorMessage)));
                }
            }
            using (var db = new EbContext())
            {
                db.ScreenDisplaySets.OrderBy(s => s.CreateTime).ToList().ForEach(s => Console.WriteLine("settings: " + s.Title));
                db.ScreenDowns.OrderBy(d => d.requesttime).ToList().ForEach(d => Console.WriteLine("download: " + d.ClientIP + " " + d.requesttime));
                db.ScreenRequests.OrderBy(r => r.requesttime).ToList().ForEach(r => Console.WriteLine("request: " + r.IpAddress + " " + r.ComputerName + " " + r.requesttime));
            }
        }
    }
}
