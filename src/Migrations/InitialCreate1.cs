/*
 * Declares a migration whose Up and Down steps change nothing in the schema.
 */
namespace MsSqlModel.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class InitialCreate1 : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
